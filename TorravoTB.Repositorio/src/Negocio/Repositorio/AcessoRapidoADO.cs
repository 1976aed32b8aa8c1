/*
 * Keeps the quick-access favorites as rows of cd_codigo in MENU_FAVORITOS_XML. ListarTodos gathers
 * every code into one AcessoRapidoSistema. Salvar deletes all rows, then inserts one row for each
 * entry in ComandosFavoritos, duplicates included, so a completed run leaves exactly the saved
 * list in the table. Each call opens its own Contexto in a using block.
 */
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Modelo.Dominio;
using Torravo.TB.Negocio.Conexao;
using System;
using System.Collections.Generic;

namespace Torravo.TB.Negocio.Repositorio
{
    public class AcessoRapidoADO : IRepositorio<AcessoRapidoSistema>
    {
        private Contexto Conexao;

        public IEnumerable<AcessoRapidoSistema> ListarTodos()
        {
            var q = @"SELECT cd_codigo FROM MENU_FAVORITOS_XML";

            using (Conexao = new Contexto())
            {
                var lista = new List<string>();
                var reader = Conexao.ExecutaDr(q);
                while (reader.Read())
                {
                    // Codes are trimmed, so a stored ' A1 ' comes back as 'A1'.
                    lista.Add(reader["cd_codigo"].ToString().Trim());
                }

                // Even with zero rows, one AcessoRapidoSistema with an empty ComandosFavoritos is
                // returned, so callers can take the first element without a count check.
                return new List<AcessoRapidoSistema>()
                             {
                                new AcessoRapidoSistema()
                                {
                                    ComandosFavoritos = lista
                                }
                             };
            }
        }

        public void Salvar(AcessoRapidoSistema Entidade)
        {
            var q = @"DELETE FROM MENU_FAVORITOS_XML";

            using (Conexao = new Contexto())
            {
                // Clearing first makes Salvar a full replace: an empty ComandosFavoritos leaves
                // the table empty.
                Conexao.Executa(q);
                q = "";
                foreach (var strFavoritos in Entidade.ComandosFavoritos)
                {
                    // A null entry is stored as an empty string, and each single quote is doubled,
                    // so O'K is written as 'O''K' inside the literal.
                    q = @" INSERT INTO MENU_FAVORITOS_XML(cd_codigo) VALUES ( '" + (strFavoritos ?? "").Replace("'", "''") + "' ) ";
                    Conexao.Executa(q);
                }
            }
        }

        #region Metodos [Sem Uso]
        public void Excluir(string id)
        {
            throw new NotImplementedException();
        }

        public AcessoRapidoSistema ListarPorId(string id)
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
