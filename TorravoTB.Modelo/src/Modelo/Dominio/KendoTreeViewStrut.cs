/*
 * Serializable node of a recursive tree. Each node holds an id, text, expansion and check state, a
 * CSS class and child items, plus flags for editing, insertion, update and quick access. The id
 * and items getters never return null, so a node built by the parameterless constructor can be
 * used at once.
 */
using System;
using System.Collections.Generic;

namespace   Torravo.TB.Modelo.Dominio
{
	[Serializable]
	public class KendoTreeViewStrut
	{
        public const string CSS_CLASS_COMANDO = "gridItem_comando";
        public const string CSS_CLASS_COMANDO_GENERIC = "gridItem_comandoGeneric";
        public const string CSS_CLASS_TELA = "gridItem_tela";

		private string	_id;
		private List<KendoTreeViewStrut>	_items;

		/// <summary>
		/// A null or empty id reads as an empty string, so ToString and comparisons never see null.
		/// </summary>
		public string id {
			get {
				if (string.IsNullOrEmpty(_id))
					_id = "";
				
				return _id;
			}
			set { _id = value; }
		}

		public string					text { get; set; }

		public bool						expanded { get; set; }

		public string					spriteCssClass { get; set; }

		/// <summary>
		/// The @ prefix lets the C# keyword checked be used as the property name; it holds a
		/// string, not a bool.
		/// </summary>
		public string					@checked { get; set; }

		public List<KendoTreeViewStrut>	items {
			get {
				if (_items == null)
					_items = new List<KendoTreeViewStrut>();

				return _items;
			}
			set { _items = value; }
		}

        public string linkGenerico { get; set; }
        public string infPai { get; set; }
        public int maximoRepet { get; set; }
        public bool atualizado { get; set; }
        public bool inserido { get; set; }
        public bool campoEditavel { get; set; }
        public bool editCampoAdic { get; set; }
        public bool editCampoAdicLinkGenerico { get; set; }
        public bool permitAcessoRapido { get; set; }
        public bool fazParteAcessoRapido { get; set; }
        public string jsonRep { get; set; }
        public string camposSelecionados { get; set; }

        /// <summary>
        /// Joins id and text with an arrow: id "4" and text "Home" give "4 -&gt; Home".
        /// </summary>
        override
        public string ToString()
        {
            return this.id+" -> "+this.text;
        }
        /// <summary>
        /// True only when spriteCssClass equals CSS_CLASS_COMANDO exactly (case-sensitive); null or
        /// any other class gives false.
        /// </summary>
        public bool permiteAdicionais
        {
            get
            {
                bool b = false;

                if (this.spriteCssClass != null)
                {
                    b = this.spriteCssClass.Equals(KendoTreeViewStrut.CSS_CLASS_COMANDO);
                }
            
                return b;
            }
        }

        public KendoTreeViewStrut (){}
    }
}
