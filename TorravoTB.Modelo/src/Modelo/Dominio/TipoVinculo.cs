/*
 * Holds per-database payroll settings for the vínculo types: database name and descriptions, a
 * company name, six Servidores values and five TipoAto values, all as strings. Each of those
 * eleven values reads "0" when unset or empty and the company name reads "", and the substitute is
 * written back to the backing field on that read. The eleven backing fields are public, so code
 * that touches them directly sees the raw value, null included.
 */
using System.ComponentModel;

namespace Torravo.TB.Modelo.Dominio
{
    public class TipoVinculo
    {
        private string _NomeEmpresa;

        /// <summary>
        /// NomeBanco, DescricaoBanco and DescricaoBancoOrigem are plain properties with no null
        /// handling, unlike the ones below.
        /// </summary>
        public string NomeBanco { get; set; }

        public string DescricaoBanco { get; set; }

        public string DescricaoBancoOrigem { get; set; }


        /// <summary>
        /// Null or empty reads as string.Empty, so the getter never returns null; after NomeEmpresa
        /// = null a read returns "" and stores it.
        /// </summary>
        public string NomeEmpresa
        {
            get
            {
                if (string.IsNullOrEmpty(_NomeEmpresa))
                {
                    _NomeEmpresa = string.Empty;
                }
                return _NomeEmpresa;
            }
            set
            {
                _NomeEmpresa = value;
            }
        }

        public string _ServidoresEfetivos;


        /// <summary>
        /// Null or empty reads as "0" and that "0" is stored, so setting "" and then reading gives
        /// "0"; the other five Servidores properties and all five TipoAto properties follow the
        /// same rule.
        /// </summary>
        public string ServidoresEfetivos
        {
            get
            {
                if (string.IsNullOrEmpty(_ServidoresEfetivos))
                {
                    _ServidoresEfetivos = "0";
                }
                return _ServidoresEfetivos;
            }
            set
            {
                _ServidoresEfetivos = value;
            }
        }

        public string _ServidoresComissionados;


        public string ServidoresComissionados
        {
            get
            {
                if (string.IsNullOrEmpty(_ServidoresComissionados))
                {
                    _ServidoresComissionados = "0";
                }
                return _ServidoresComissionados;
            }
            set
            {
                _ServidoresComissionados = value;
            }
        }

        public string _ServidoresEstagiarios;

        public string ServidoresEstagiarios
        {
            get
            {
                if (string.IsNullOrEmpty(_ServidoresEstagiarios))
                {
                    _ServidoresEstagiarios = "0";
                }
                return _ServidoresEstagiarios;
            }
            set
            {
                _ServidoresEstagiarios = value;
            }
        }

        public string _ServidoresTemporarios;

        public string ServidoresTemporarios
        {
            get
            {
                if (string.IsNullOrEmpty(_ServidoresTemporarios))
                {
                    _ServidoresTemporarios = "0";
                }
                return _ServidoresTemporarios;
            }
            set
            {
                _ServidoresTemporarios = value;
            }
        }

        public string _ServidoresAgentesPoliticos;

        public string ServidoresAgentesPoliticos
        {
            get
            {
                if (string.IsNullOrEmpty(_ServidoresAgentesPoliticos))
                {
                    _ServidoresAgentesPoliticos = "0";
                }
                return _ServidoresAgentesPoliticos;
            }
            set
            {
                _ServidoresAgentesPoliticos = value;
            }
        }

        public string _ServidoresMenoresAprendizes;

        public string ServidoresMenoresAprendizes
        {
            get
            {
                if (string.IsNullOrEmpty(_ServidoresMenoresAprendizes))
                {
                    _ServidoresMenoresAprendizes = "0";
                }
                return _ServidoresMenoresAprendizes;
            }
            set
            {
                _ServidoresMenoresAprendizes = value;
            }
        }

        public string _TipoAtoAdimissao;

        /// <summary>
        /// A stored null, an empty string and an explicit "0" all read back as "0", so this
        /// property cannot tell a caller whether an act type was ever chosen; the same goes for the
        /// other TipoAto values.
        /// </summary>
        public string TipoAtoAdimissao
        {
            get
            {
                if (string.IsNullOrEmpty(_TipoAtoAdimissao))
                {
                    _TipoAtoAdimissao = "0";
                }
                return _TipoAtoAdimissao;
            }
            set
            {
                _TipoAtoAdimissao = value;
            }
        }


        /// <summary>
        /// DefaultValue only annotates the field and assigns nothing; the "0" a reader sees comes
        /// from the getter below.
        /// </summary>
        [DefaultValue("0")]
        public string _TipoAtoNomeacao;

        public string TipoAtoNomeacao
        {
            get
            {
                if (string.IsNullOrEmpty(_TipoAtoNomeacao))
                {
                    _TipoAtoNomeacao = "0";
                }
                return _TipoAtoNomeacao;
            }
            set
            {
                _TipoAtoNomeacao = value;
            }
        }

        public string _TipoAtoExoneracao;

        public string TipoAtoExoneracao
        {
            get
            {
                if (string.IsNullOrEmpty(_TipoAtoExoneracao))
                {
                    _TipoAtoExoneracao = "0";
                }
                return _TipoAtoExoneracao;
            }
            set
            {
                _TipoAtoExoneracao = value;
            }
        }

        public string _TipoAtoDetalhamentoCargo;

        public string TipoAtoDetalhamentoCargo
        {
            get
            {
                if (string.IsNullOrEmpty(_TipoAtoDetalhamentoCargo))
                {
                    _TipoAtoDetalhamentoCargo = "0";
                }
                return _TipoAtoDetalhamentoCargo;
            }
            set
            {
                _TipoAtoDetalhamentoCargo = value;
            }
        }
        public string _TipoAtoCessao;

        public string TipoAtoCessao
        {
            get
            {
                if (string.IsNullOrEmpty(_TipoAtoCessao))
                {
                    _TipoAtoCessao = "0";
                }
                return _TipoAtoCessao;
            }
            set
            {
                _TipoAtoCessao = value;
            }
        }
    }
}
