/*
 * Lets an action attach a notice to its result in one chained call. A ViewResult gets the message
 * in TempData at once. A RedirectToRouteResult is wrapped, so the message is written only when the
 * redirect runs.
 */
using System.Web.Mvc;

namespace Torravo.TB.Controllers
{
    public enum TipoMensagem
    {
        AVISO_SUCESSO,
        AVISO_ALERTA,
        AVISO_ERRO
    }

    /// <summary>
    /// Guarda a mensagem e o seu tipo em TempData ("mensagem" e "tipoMensagem") para o layout mostrar;
    /// mensagem nula não mostra nada.
    /// </summary>
    public static class MensagemExtensions
    {
        public static ViewResult ComMensagem(this ViewResult resultado, string mensagem, TipoMensagem tipo)
        {
            GuardaMensagem(resultado.TempData, mensagem, tipo);
            return resultado;
        }

        public static ViewResult ComMensagemDeSucesso(this ViewResult resultado, string mensagem)
        {
            return resultado.ComMensagem(mensagem, TipoMensagem.AVISO_SUCESSO);
        }

        public static RedirectToRouteResult ComMensagem(this RedirectToRouteResult resultado, string mensagem, TipoMensagem tipo)
        {
            // A RedirectToRouteResult carries no TempData of its own, so the message waits in the
            // wrapper until execution provides the controller context.
            return new RedirecionamentoComMensagem(resultado, mensagem, tipo);
        }

        public static RedirectToRouteResult ComMensagemDeSucesso(this RedirectToRouteResult resultado, string mensagem)
        {
            return resultado.ComMensagem(mensagem, TipoMensagem.AVISO_SUCESSO);
        }

        private static void GuardaMensagem(TempDataDictionary tempData, string mensagem, TipoMensagem tipo)
        {
            if (mensagem == null) return;
            tempData["mensagem"] = mensagem;
            tempData["tipoMensagem"] = tipo;
        }

        private class RedirecionamentoComMensagem : RedirectToRouteResult
        {
            private readonly string _mensagem;
            private readonly TipoMensagem _tipo;

            /// <summary>
            /// Keeps the route name, route values and permanent flag, so the redirect goes to the
            /// same place as the original result.
            /// </summary>
            public RedirecionamentoComMensagem(RedirectToRouteResult resultado, string mensagem, TipoMensagem tipo)
                : base(resultado.RouteName, resultado.RouteValues, resultado.Permanent)
            {
                _mensagem = mensagem;
                _tipo = tipo;
            }

            public override void ExecuteResult(ControllerContext context)
            {
                // Written before the redirect is issued, so the values are in TempData when the
                // request ends and can be read by the page the browser is sent to.
                GuardaMensagem(context.Controller.TempData, _mensagem, _tipo);
                base.ExecuteResult(context);
            }
        }
    }
}
