/*
 * Groups the payroll portal settings: the discount verbas and the vínculo types, one entry per
 * database. Both lists are created on first read and kept, so callers and serializers can add
 * items without a null check; assigning null only makes the next read start a new empty list.
 */
using System.Collections.Generic;

namespace Torravo.TB.Modelo.Dominio
{
    public class ParametrosPortalFolha
    {
        private List<VerbasDesconto> _VerbasDescontos;
        
        private List<TipoVinculo> _TipoViculos;

        public List<VerbasDesconto> VerbasDescontos
        {
            get
            {
                if (_VerbasDescontos == null)
                {
                    _VerbasDescontos = new List<VerbasDesconto>();
                }
                return _VerbasDescontos;
            }
            set
            {
                _VerbasDescontos = value;
            }
        }

        public List<TipoVinculo> TipoViculos
        {
            get
            {
                if (_TipoViculos == null)
                {
                    _TipoViculos = new List<TipoVinculo>();
                }
                return _TipoViculos;
            }
            set
            {
                _TipoViculos = value;
            }
        }
    }
}
