/*
 * Holds application settings: legal text, accounting message, address, a TelNet flag and the list
 * of unidades gestoras.
 */
using System.Collections.Generic;

namespace Torravo.TB.Modelo.Dominio
{
    public class ConfigAplicacaoXML
    {
        public string textoLegal { get; set; }
        public string msgContabil { get; set; }
        public string endereco { get; set; }
        public bool possuiTelNet { get; set; }
        public List<UnidadesGestora> unidades { get; set; }

        /// <summary>
        /// Recomputed on every read and has no setter: true as soon as one unit has a non-empty id,
        /// so units with ids "" and "3" give true at the second; a null or empty list gives false.
        /// </summary>
        public bool possuiUnidade {
            get {
                if (unidades == null) { return false; }
                foreach (UnidadesGestora un in unidades) {
                    if (!string.IsNullOrEmpty(un.id)) {
                        return true;
                    }
                }
                return false;
            } 
        }
    }

}
