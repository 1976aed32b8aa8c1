/*
 * Manages responsible-person records through the injected IRepositorio<Responsavel>, encrypting
 * both password fields before they are saved. TesteRecuperar instead runs a fixed SQL UPDATE
 * through a new Contexto; RecuperarSenha calls it once a recovery link checks out.
 */
using Torravo.TB.AplicacaoAdmTB.Serviços;
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Modelo.Dominio;
using System;
using Torravo.TB.Negocio.Conexao;
using System.Collections.Generic;

namespace Torravo.TB.AplicacaoAdmTB
{
    public class ResponsavelAplicacao  
    {
        private Contexto Conexao;

        private readonly IRepositorio<Responsavel> repositorio;

        public ResponsavelAplicacao(IRepositorio<Responsavel> repo)
        {
            this.repositorio = repo;
        }

        public void Salvar(Responsavel responsavel)
        {
            // Null or empty passwords are saved as given; others are encrypted with key "1", which
            // RecuperarSenha.EnviarEmail repeats to decrypt dsSenhaEmail. Saving a value that is
            // already encrypted encrypts it again.
            if (!String.IsNullOrEmpty(responsavel.dsSenha))
            {
                responsavel.dsSenha = Cryptography.CriptografaSenha(responsavel.dsSenha, "1");
            }
            if (!String.IsNullOrEmpty(responsavel.dsSenhaEmail))
            {
                responsavel.dsSenhaEmail = Cryptography.CriptografaSenha(responsavel.dsSenhaEmail, "1");
            }

            this.repositorio.Salvar(responsavel);
        }
        public void Excluir(string IdResponsavel)
        {
            this.repositorio.Excluir(IdResponsavel);
        }

        public IEnumerable<Responsavel> ListarTodos()
        {
            return this.repositorio.ListarTodos();
        }

        public Responsavel ListarPorId(string id)
        {
            return this.repositorio.ListarPorId(id);
        }

        /// <summary>
        /// Overwrites the user name and the stored password of every row except ids 9998 and 9999
        /// with fixed values. The using block disposes the Contexto, and any failure propagates to
        /// the caller.
        /// </summary>
        public void TesteRecuperar()
        {
            String sql = "";

            sql += " UPDATE INFORMACOES_RESPONSAVEL_PORTAL SET ";
            sql += " DS_USUARIO = 'admin',";
            sql += " DS_SENHA = '1t6koXCE4qg='";
            sql += " WHERE ID_INFORMACOES_RESPONSAVEL_PORTAL NOT IN(9998, 9999)";
                
            

            using (Conexao = new Contexto())
            {
                try
                {
                    Conexao.Executa(sql);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }
    }

}
