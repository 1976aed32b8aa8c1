/*
 * Loads and updates licence tracking data from the Parametros table. ListarPorId ignores id and
 * builds a Licenca from dsCaminhoLic, dt_UltimaVerificacaoLIC and DtExpiracao. Salvar writes back
 * only DataUltimaVerificacao and leaves the path and expiry untouched.
 */
using Torravo.TB.DominioAdmTB.Dominio;
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Negocio.Conexao;
using System;
using System.Collections.Generic;

namespace Torravo.TB.Negocio.Repositorio
{
    public class LicencaRepositorioADO : IRepositorio<Licenca>
    {
        private Contexto Conexao;

        public Licenca ListarPorId(string id)
        {
            using (Conexao = new Contexto())
            {
                Licenca lic = null;
                string q = "SELECT dsCaminhoLic, dt_UltimaVerificacaoLIC, DtExpiracao FROM Parametros";
                var reader = Conexao.ExecutaDr(q);

                // With several Parametros rows, the last row read wins. With none, lic stays null
                // and null is returned.
                while (reader.Read())
                {
                    DateTime ultimaVerificacao;
                    // A failed parse, including a NULL column that became an empty string, leaves
                    // DateTime.MinValue instead of throwing. DtExpiracao is handled the same way.
                    DateTime.TryParse(reader["dt_UltimaVerificacaoLIC"].ToString(), out ultimaVerificacao);

                    DateTime dataExp;
                    DateTime.TryParse(reader["DtExpiracao"].ToString(), out dataExp);

                    lic = new Licenca
                    {
                        Caminho = reader["dsCaminhoLic"].ToString(),
                        DataUltimaVerificacao = ultimaVerificacao,
                        DataExpiracao = dataExp
                    };
                }
                reader.Close();
                return lic;
            }
        }

        public void Salvar(Licenca lic)
        {
            using (Conexao = new Contexto())
            {
                // There is no WHERE clause, so every Parametros row is updated. HH is the 24-hour
                // clock, so 2:05:09 PM is written as 14:05:09. The '/' in the format is replaced
                // by the current culture's date separator.
                Conexao.Executa(string.Format("UPDATE Parametros SET dt_UltimaVerificacaoLIC = '{0}'", lic.DataUltimaVerificacao.ToString("yyyy/MM/dd HH:mm:ss")));
            }
        }

        #region Metodos [Sem Uso]
        public void Excluir(string Entidade)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Licenca> ListarTodos()
        {
            throw new NotImplementedException();
        }

        public string BuscarEstado()
        {
            throw new NotImplementedException();
        }

        public string BuscarGP()
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
