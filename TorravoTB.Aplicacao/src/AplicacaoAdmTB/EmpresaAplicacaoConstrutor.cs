/*
 * Builds an EmpresaAplicacao wired to the ADO empresa repository, so callers get a ready service
 * without choosing a repository themselves.
 */
using Torravo.TB.DominioAdmTB.Dominio;
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Negocio.Conexao;
using Torravo.TB.Negocio.Repositorio;

namespace Torravo.TB.AplicacaoAdmTB
{
    public class EmpresaAplicacaoConstrutor
    {
        public static EmpresaAplicacao EmpresaAplicacaoADO()
        {
            return new EmpresaAplicacao(new EmpresaRepositorioADO());
        }
    }
}
