/*
 * Describes a unidade gestora by string id, name and a visibility flag; ConfigAplicacaoXML counts
 * a unit only when its id is non-empty.
 */
using System;

namespace Torravo.TB.Modelo.Dominio
{
    public class UnidadesGestora {
        public string id { get; set; }
        public string nome { get; set; }
        public Boolean visivel { get; set; }
    }
}
