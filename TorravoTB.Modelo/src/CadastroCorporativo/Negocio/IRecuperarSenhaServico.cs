/*
 * Contract for password change requests: create one from cpfCnpj, find one by Guid, check
 * validity, remove when completed.
 */
using System;
using CadastroCorporativo.Dominio;

namespace CadastroCorporativo.Negocio
{
    public interface IRecuperarSenhaServico
	{
		PedidoAlteracaoSenha	CriarRequestDeAlteracao(string cpfCnpj);
		PedidoAlteracaoSenha	BuscarRequestParaAlteracao(Guid chaveAcesso);
		bool					RequestEstaValida(PedidoAlteracaoSenha request);
		void					RemoverRequestConcluida(PedidoAlteracaoSenha request);
	}
}
