/*
 * Represents one application for XML: its name, a structure flag and its tree of Comando entries;
 * XmlType makes XML refer to this type as Aplicacao.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Torravo.TB.Modelo.Dominio
{
    [XmlType("Aplicacao")]
    public class AplicacaoXML
    {
            public string Nome { get; set; }
            public bool estruturaCorrigida { get; set; }
            public List<Comando> Comandos { get; set; }
    }
}
