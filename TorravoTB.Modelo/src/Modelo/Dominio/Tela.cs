/*
 * Node of a tree serialized by XmlSerializer with root element Tela. Each node has a code, title,
 * destination, repetition count, generic link and display flag, plus child nodes in SubTelas.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Torravo.TB.Modelo.Dominio
{
    [XmlRoot("Tela")]
    public class Tela
    {
        private string _codigo;
        private string _titulo;
        private string _Destino;
        private List<Tela> _subTelas;

        /// <summary>
        /// Codigo, Titulo and Destino never return null: a missing value reads as an empty string.
        /// </summary>
        public string Codigo
        {
            get
            {
                if (string.IsNullOrEmpty(_codigo))
                    _codigo = string.Empty;

                return _codigo;
            }
            set { _codigo = value; }
        }

        public string Titulo
        {
            get
            {
                if (string.IsNullOrEmpty(_titulo))
                    _titulo = "";

                return _titulo;
            }
            set { _titulo = value; }
        }

        public string Destino 
        {
            get 
            {
                if(_Destino == null)
                    _Destino = string.Empty; 

                return _Destino; 
            }
            set { _Destino = value; }
        }

        public int Repeticoes { get; set; }
        public string LinkGenerico { get; set; }
        [XmlElement("Exibir")]
        public bool Exibir { get; set; }

        /// <summary>
        /// Created on first read, so callers can add children straight to the list without a null
        /// check.
        /// </summary>
        public List<Tela> SubTelas
        {
            get
            {

                if (_subTelas == null)
                    _subTelas = new List<Tela>();

                return _subTelas;
            }
            set { _subTelas = value; }
        }
    }
}
