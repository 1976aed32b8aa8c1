/*
 * Stores and reads password change requests through the injected
 * IRepositorio<PedidoAlteracaoSenha>. RecuperarSenha uses it to save a request when a recovery
 * mail is sent, to list all requests when a link is checked, and to delete the matched request
 * afterwards, so a link works once.
 */
using CadastroCorporativo.Dominio;
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Negocio.Conexao;
using System.Collections.Generic;


namespace Torravo.TB.AplicacaoAdmTB
{
    public class PedidoAlteracaoSenhaAplicacao
    {
        private Contexto Conexao;
        private readonly IRepositorio<PedidoAlteracaoSenha> repositorio;

        public PedidoAlteracaoSenhaAplicacao(IRepositorio<PedidoAlteracaoSenha> repo)
        {
            this.repositorio = repo;
        }

        public void Salvar(PedidoAlteracaoSenha pedidoAlteracaoSenha)
        {
            this.repositorio.Salvar(pedidoAlteracaoSenha);
        }
        public void Excluir(string idpedidoAlteracaoSenha)
        {
            this.repositorio.Excluir(idpedidoAlteracaoSenha);
        }
        public IEnumerable<PedidoAlteracaoSenha> ListarTodos()
        {
            return this.repositorio.ListarTodos();
        }
        public PedidoAlteracaoSenha ListarPorId(string id)
        {
            return this.repositorio.ListarPorId(id);
        }
    }
}
