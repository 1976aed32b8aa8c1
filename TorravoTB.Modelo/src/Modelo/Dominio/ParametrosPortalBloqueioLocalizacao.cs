/*
 * Collects the blocked-localização entries, one per database.
 */
using System.Collections.Generic;

namespace Torravo.TB.Modelo.Dominio
{
    public class ParametrosPortalBloqueioLocalizacao
    {
        private List<OcorrenciaBaseLocalizacao> _OcorrenciaBaseLocalizacao;


        /// <summary>
        /// Created on first read and kept, so callers can add entries at once; assigning null only
        /// makes the next read create a fresh empty list.
        /// </summary>
        public List<OcorrenciaBaseLocalizacao> OcorrenciasBaseLocalizacao
        {
            get
            {
                if (_OcorrenciaBaseLocalizacao == null)
                {
                    _OcorrenciaBaseLocalizacao = new List<OcorrenciaBaseLocalizacao>();
                }
                return _OcorrenciaBaseLocalizacao;
            }
            set
            {
                _OcorrenciaBaseLocalizacao = value;
            }
        }
    }
}
