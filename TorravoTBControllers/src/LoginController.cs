using System.Linq;
using System.Web.Mvc;
using System.Web.Security;
using Torravo.TB.Aplicacao;
using Torravo.TB.AplicacaoAdmTB.RecuperarSenha;
using Torravo.TB.AplicacaoAdmTB.Serviços;
using Torravo.TB.Modelo.Dominio;

namespace Torravo.TB.Controllers
{
    /// <summary>
    /// Entrada e saída do portal (forms authentication) e recuperação da senha pelo e-mail do
    /// responsável: o link do e-mail abre RecuperarAcesso, que volta o login ao padrão (admin/admin).
    /// </summary>
    public class LoginController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        // O parâmetro não se chama "usuario": o binder tomaria o campo usuario do form pelo modelo inteiro.
        [HttpPost]
        public ActionResult Index(Usuario credenciais)
        {
            if (!ModelState.IsValid)
            {
                return View(credenciais);
            }

            // A senha é comparada como o portal a grava: criptografada com a chave "1".
            string senha = Cryptography.CriptografaSenha(credenciais.senha, "1");
            if (!UsuarioAplicacaoConstrutor.UsuarioAplicacaoADO().ListaUsuario().Any(u => u.usuario == credenciais.usuario && u.senha == senha))
            {
                ModelState.AddModelError("", "Usuário ou senha inválidos.");
                return View(credenciais);
            }

            FormsAuthentication.SetAuthCookie(credenciais.usuario, false);
            return RedirectToAction("Index", "Home");
        }

        public ActionResult Sair()
        {
            FormsAuthentication.SignOut();
            return RedirectToAction("Index");
        }

        [HttpPost]
        public ActionResult EsqueciSenha()
        {
            string url = Url.Action("RecuperarAcesso", "Login", null, Request.Url.Scheme);
            if (new RecuperarSenha().EnviarEmail(url))
            {
                return View("Index").ComMensagemDeSucesso("Enviamos ao e-mail do responsável o link para recuperar o acesso.");
            }
            return View("Index").ComMensagem("Não foi possível enviar o e-mail de recuperação; confira o servidor SMTP do responsável.", TipoMensagem.AVISO_ERRO);
        }

        public ActionResult RecuperarAcesso(string UID, string DataLimite)
        {
            if (new RecuperarSenha().VerificarValidade(UID, DataLimite))
            {
                return View("Index").ComMensagemDeSucesso("O login voltou ao padrão: usuário admin, senha admin.");
            }
            return View("Index").ComMensagem("Link de recuperação inválido ou já usado.", TipoMensagem.AVISO_ALERTA);
        }
    }
}
