/*
 * Runs password recovery. EnviarEmail first saves a change request with a new GUID and a limit
 * five days ahead, then mails a link carrying both values, using SMTP settings from the
 * responsible-person record with id "1". VerificarValidade later reads the two values back from
 * the link and looks for a saved, unexpired request matching both. If it finds one, it resets the
 * login data through ResponsavelAplicacao.TesteRecuperar and deletes the request.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Collections.Generic;
using CadastroCorporativo.Dominio;
using Torravo.TB.Modelo.Dominio;

namespace Torravo.TB.AplicacaoAdmTB.RecuperarSenha
{
    public class RecuperarSenha
    {
        private readonly DateTime _dateTimeService;
        private readonly PedidoAlteracaoSenhaAplicacao appPedido;
        private readonly ResponsavelAplicacao appResponsavel;

        public RecuperarSenha()
        {
            _dateTimeService = DateTime.Now;
            appPedido = PedidoAlteracaoSenhaAplicacaoConstrutor.PedidoAlteracaoSenhaAplicacaoADO();
            appResponsavel = Torravo.TB.Aplicacao.ResponsavelAplicacaoConstrutor.ResponsavelAplicacaoADO();
        }
        public bool EnviarEmail(string sURL)
        {

            Responsavel info = appResponsavel.ListarPorId("1");

            // The port is the text before the first '_' in nrPorta: "25_x" gives 25 and "587"
            // gives 587. A non-numeric prefix throws here, outside the try, so the method throws
            // rather than returning false.
            int iPorta = Convert.ToInt32(info.nrPorta.Split('_')[0]);

            // The request is saved before sending, so it exists even when the mail later fails and
            // false is returned.
            PedidoAlteracaoSenha objRequest = CriarRequestDeAlteracao();
          
            Guid IdPedido = objRequest.UID;
            DateTime d = objRequest.DataLimite;
            
            
            bool bSMTPSSL = info.bUsarConexaoSegSSL;
            string sSMTPServer = info.dsSMTP;
            string sSMTPMail = info.dsEmail;
            string sSMTPEmailSendTo = info.dsEmailDestinatario;
            string sSMTPUser = info.dsUsuario;
            // Decrypts with the same key that ResponsavelAplicacao.Salvar used to encrypt
            // dsSenhaEmail.
            string sSMTPPass = Torravo.TB.AplicacaoAdmTB.Serviços.Cryptography.DescriptografaSenha(info.dsSenhaEmail, "1");
            // Spaces in the culture-formatted date become '_' so the value can travel in the query
            // string; VerificarValidade turns them back before parsing.
            string sURLFinal = sURL + "?UID=" + Convert.ToString(IdPedido) + "&DataLimite=" + Convert.ToString(d).Replace(' ', '_');

            string corpoEmail = "<div>Prezado, </br></br>Você solicitou a recuperação da Senha do Portal de Transparência.</br>Clique no link abaixo para reiniciar para o Login Padrão.</br></br><a href='" + sURLFinal + "'>Recuperar Acesso</a></br></br><b>Login Padrão:</b></br>- Usuario: admin</br>- Senha: admin</br></br></br>OBS:A validade para recuperação é de 5 dias.</br></div>";


            MailMessage mailMessage = new MailMessage();
            mailMessage.To.Add(sSMTPEmailSendTo);
            mailMessage.From = new MailAddress(sSMTPMail);
            mailMessage.Subject = "TORRAVO TransparenciaBR - Recuperar Acesso";
            mailMessage.IsBodyHtml = true;
            mailMessage.Body = corpoEmail;

            SmtpClient smtpClient = new SmtpClient(sSMTPServer, iPorta);
            smtpClient.EnableSsl = bSMTPSSL;
            smtpClient.Credentials = new NetworkCredential(sSMTPMail, sSMTPPass, "");
            
            // Any send error is swallowed and reported as false, and the finally block disposes
            // the client and the message on both paths.
            try
            {
                smtpClient.Send(mailMessage);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                smtpClient.Dispose();
                mailMessage.Dispose();
            }
            

        }


        public PedidoAlteracaoSenha CriarRequestDeAlteracao()
        {
            Guid g = Guid.NewGuid();

            PedidoAlteracaoSenha objRequest = new PedidoAlteracaoSenha();
            objRequest.DataLimite =  DateTime.Now.AddDays(5);
            objRequest.UID = g;
            appPedido.Salvar(objRequest);

            return objRequest;
            
        }

        public bool VerificarValidade(string UID, string DataLimite)
        {
            try
            {
                Guid guid = Guid.Empty;
                guid = new Guid(UID);

                // Reverses the '_' substitution from EnviarEmail and parses with the current
                // culture, so sender and checker must share that culture.
                DateTime dataValidade = Convert.ToDateTime(Convert.ToString(DataLimite).Replace('_', ' '));

                IEnumerable<PedidoAlteracaoSenha> li = appPedido.ListarTodos();


                String IdPedido = "";
                bool bEncontrou = false;


                // A request matches only if its limit exactly equals the link's date, is not
                // earlier than the time captured when this instance was created, and its UID
                // equals the link's. If several match, the last one's Id is kept.
                foreach (var guidIn in li)
                {
                    if(guidIn.DataLimite == dataValidade && guidIn.DataLimite >= _dateTimeService)
                    {
                        if(guidIn.UID == guid)
                        {
                            IdPedido = Convert.ToString(guidIn.Id);
                            bEncontrou = true;
                        }
                    }
                }
                
                
                // Credentials are reset before the request is deleted, and deleting it means the
                // same link fails the next time it is checked.
                if(bEncontrou == true)
                {
                    appResponsavel.TesteRecuperar();
                    appPedido.Excluir(IdPedido);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }


        private string CriaCorpoEmail()
        {
            return "";
        }

    }
}
