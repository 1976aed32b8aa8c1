using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Modelo.Dominio;
using Torravo.TB.Negocio.Conexao;

namespace Torravo.TB.Negocio.Repositorio
{
    public class EmpresaRepositorioADO : IRepositorio<Empresa>
    {
        private Contexto Conexao;

        /// <summary>
        /// Reads NmPrefeitura from Parametros through RetornaDescricao on a fresh context disposed
        /// on return.
        /// </summary>
        public string ListarNomeEmpresa()
        {
            using (var ctx = new Contexto())
            {
                const string q = @"SELECT NmPrefeitura FROM Parametros ";
                return ctx.RetornaDescricao(q);
            }
        }
    }
}
