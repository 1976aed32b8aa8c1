/*
 * Reads and stores the licence record through the injected IRepositorio<Licenca>. Salvar passes
 * the record through unchanged, and ObterLicenca fetches it without an id.
 */
using Torravo.TB.DominioAdmTB.Dominio;
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Modelo.Dominio;
using Torravo.TB.Negocio.Conexao;
using Torravo.TB.Negocio.Repositorio;
using Torravo.TB.RepositorioADOAdmTB.Repositorio;

namespace Torravo.TB.AplicacaoAdmTB
{
    public class LicencaAplicacao
    {
        private Contexto Conexao;

        private readonly IRepositorio<Licenca> repositorio;

        public LicencaAplicacao(IRepositorio<Licenca> repo)
        {
            this.repositorio = repo;
        }
        public void Salvar(Licenca lic)
        {
            this.repositorio.Salvar(lic);
        }

        public Licenca ObterLicenca()
        {
            // Passes null as the id, so the record returned is whatever the repository yields for
            // a null lookup.
            return this.repositorio.ListarPorId(null);
        }
    }
}
