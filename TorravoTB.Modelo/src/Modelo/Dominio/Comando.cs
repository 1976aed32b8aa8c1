/*
 * Describes a command node for XML: code, texts, link, child commands and a Tela. Codigo,
 * SubComandos and Tela are filled on first read, so callers and the XML serializer never get null
 * from them; the three flags marked XmlIgnore are never written to or read from XML.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Torravo.TB.Modelo.Dominio
{
    public class Comando
    {
        private string _codigo;
        private List<Comando> _subComandos;
        private Tela _tela;

        public string Codigo
        {
            // Null is replaced by string.Empty and stored, so a serialized command always writes a
            // Codigo element, empty when none was set.
            get 
            {
                if (string.IsNullOrEmpty(_codigo))
                {
                    _codigo = string.Empty;
                }
                return _codigo; 
            }
            set { _codigo = value; }
        }
        public string Descricao { get; set; }
        public string Titulo { get; set; }
        public bool Exibir { get; set; }
        public string Conteudo { get; set; }
        public string LinkGenerico { get; set; }
        public List<Comando> SubComandos 
        {
            // Created on first read and kept, so code can add sub-commands at once; assigning null
            // only makes the next read start a new empty list.
            get 
            {
                if (_subComandos == null)
                {
                    _subComandos = new List<Comando>();
                }

                return _subComandos; 
            }
            set { _subComandos = value; }
        }
        [XmlIgnore]
        public bool ComandoAcessoRapido { get; set; }
        public Tela Tela 
        {
            // Reading creates a Tela when none exists, so serializing a command always emits one.
            get
            {
                if (_tela == null)
                {
                    _tela = new Tela();
                }

                return _tela;
            }
            set { _tela = value; }
        }

        [XmlIgnore]
        public bool ComandoConfig { get; set; }

        [XmlIgnore]
        public bool HabilitaEdicaoAR { get; set; }
    }
}
