/*
 * Stores the application's XML settings through the ContextoAplicacaoXML singleton and the
 * PARAMETROS table. ListarTodos calls consultaDados and then returns the singleton's Aplicacao in
 * a one-item list. Salvar passes the object to saveValues, then writes the text from retornaXml
 * into ds_aplicacaoXML and resets ckAtualiza to 0. UpdateRecriaXML sets ckAtualiza to '1' on its
 * own.
 */
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Modelo.Dominio;
using Torravo.TB.Negocio.Conexao;
using System;
using System.Collections.Generic;

namespace Torravo.TB.Negocio.Repositorio
{
    public class ConfiguracaoesXmlADO : IRepositorio<AplicacaoXML>
    {
        private Contexto Conexao;

        public void Excluir(string id)
        {
        }

        /// <summary>
        /// Ignores id and returns a new AplicacaoXML without reading the database.
        /// </summary>
        public AplicacaoXML ListarPorId(string id)
        {
            return new Modelo.Dominio.AplicacaoXML();
        }

        public IEnumerable<AplicacaoXML> ListarTodos()
        {
            var lista = new List<AplicacaoXML>();
            // consultaDados is called on every ListarTodos, before Aplicacao is read.
            ContextoAplicacaoXML.Instance.consultaDados();
            lista.Add(ContextoAplicacaoXML.Instance.Aplicacao);

            return lista;
        }

        public void UpdateRecriaXML()
        {
            string q = string.Empty;

            using (Conexao = new Contexto())
            {
                q = "UPDATE PARAMETROS SET ckAtualiza = '1'";
                Conexao.Executa(q);
            }

        }

        public void Salvar(AplicacaoXML aplicacao)
        {
            ContextoAplicacaoXML.Instance.saveValues(aplicacao);

            // There is no WHERE clause, so every PARAMETROS row gets the same XML and flag.
            var q = @"UPDATE PARAMETROS SET ds_aplicacaoXML = '{0}', ckAtualiza = 0";
            // A null XML becomes an empty string, and single quotes are doubled before the text is
            // placed into the {0} literal.
            q = string.Format(q, (ContextoAplicacaoXML.Instance.retornaXml(aplicacao) ?? "").Replace("'", "''"));

            using (Conexao = new Contexto())
            {
                Conexao.Executa(q);
            }

        }

        #region Metodos [Sem Uso]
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
