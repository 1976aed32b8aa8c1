/*
 * Serves publication data for themes, files and emergency situations through one class with three
 * constructors. Each constructor fills just one of the three repository fields, and the others
 * stay null. The matching Salvar overload and the exclusion and full-list methods therefore work
 * only on an instance built with the right repository, which PublicacoesAplicacaoConstrutor
 * supplies. The remaining lookups (years, entities, managing units, reports, size limit, file
 * existence) build a new UtilRepositorioADO or ArquivosRepositorioADO on each call and work on any
 * instance.
 */
using Torravo.TB.DominioAdmTB.Dominio;
using Torravo.TB.Modelo.Contrato;
using Torravo.TB.Modelo.Dominio;
using Torravo.TB.Negocio.Repositorio;
using Torravo.TB.RepositorioADOAdmTB;
using Torravo.TB.RepositorioADOAdmTB.Repositorio;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Torravo.TB.AplicacaoAdmTB
{
    public class PublicacoesAplicacao
    {
        /// <summary>
        /// Set only by the Temas constructor; it is null on instances built for files or emergency
        /// situations.
        /// </summary>
        private readonly IRepositorio<Temas> repositoriotemas;
        private readonly IRepositorio<Arquivos> repositorioArquivos;

        private readonly IRepositorio<SituacaoEmergencia> repositorioSituacaoEmergencia;

        public PublicacoesAplicacao(IRepositorio<Temas> repo)
        {
            this.repositoriotemas = repo;
        }

        public void Salvar(Temas tema)
        {
            this.repositoriotemas.Salvar(tema);
        }

        public void ExcluirTema(string idTema)
        {
            this.repositoriotemas.Excluir(idTema);
        }

        public IEnumerable<Temas> ListarTemasTodos()
        {
            return this.repositoriotemas.ListarTodos();
        }

        /// <summary>
        /// Active themes come from UtilRepositorioADO rather than from the theme repository, so
        /// this list is available on any instance.
        /// </summary>
        public IEnumerable<Temas> ListarTemasAtivos()
        {
            UtilRepositorioADO ent = new UtilRepositorioADO();

            return ent.ListarTodosTemasAtivos();
        }

        public Temas ListarPorId(string id)
        {
            return this.repositoriotemas.ListarPorId(id);
        }

        public PublicacoesAplicacao(IRepositorio<Arquivos> repo)
        {
            this.repositorioArquivos = repo;
        }

        /// <summary>
        /// Needs an instance built with an Arquivos repository; otherwise repositorioArquivos is
        /// null here.
        /// </summary>
        public void Salvar(Arquivos arquivo)
        {
            this.repositorioArquivos.Salvar(arquivo);
        }

        public void ExcluirArquivo(string idArquivo)
        {
            this.repositorioArquivos.Excluir(idArquivo);
        }

        public IEnumerable<Arquivos> ListarTodosArquivos()
        {
            return this.repositorioArquivos.ListarTodos();
        }

        /// <summary>
        /// Takes an int id and may return several rows, unlike the string-keyed single lookups; it
        /// uses its own ArquivosRepositorioADO.
        /// </summary>
        public IEnumerable<Arquivos> ListarArquivosPorId(int id)
        {
            ArquivosRepositorioADO ent = new ArquivosRepositorioADO();

            return ent.ListarArquivoPorId(id);
        }

        public IEnumerable<Util> ListarAnos()
        {
            UtilRepositorioADO ent = new UtilRepositorioADO();

            return ent.ListarTodosAnos();
        }

        public string ListarUmaInstancia()
        {
            UtilRepositorioADO ent = new UtilRepositorioADO();

            return ent.ListarInstancia();
        }

        /// <summary>
        /// ListarSituacoesEmergencia(int, int) calls this same UtilRepositorioADO query with the
        /// same arguments, so both return the same rows for the same area and year.
        /// </summary>
        public IEnumerable<Util> ListarEntidades(int idArea, int anoExercicio)
        {
            UtilRepositorioADO ent = new UtilRepositorioADO();

            return ent.ListarTodasEntidades(idArea, anoExercicio);
        }

        public IEnumerable<Util> ListarUnidadesGestoras(int idArea, string banco, int AnoVigencia)
        {
            UtilRepositorioADO ent = new UtilRepositorioADO();

            return ent.ListarUnidadesgestoras(idArea, banco, AnoVigencia);
            
        }

        /// <summary>
        /// These filter lists take the database name from the caller in banco and pass it on
        /// unchanged.
        /// </summary>
        public IEnumerable<Util> ListarUnidadesGestorasFiltro(string banco)
        {
            UtilRepositorioADO ent = new UtilRepositorioADO();

            return ent.ListarUnidadesgestorasFiltro(banco);

        }

        public IEnumerable<Util> ListarOrgaoFiltro(string banco, int anoVigencia)
        {
            UtilRepositorioADO ent = new UtilRepositorioADO();

            return ent.ListarOrgaoFiltro(banco, anoVigencia);

        }

        public IEnumerable<Util> ListarRelatoriosEspecificos(int idTema)
        {
            UtilRepositorioADO ent = new UtilRepositorioADO();

            return ent.ListarRelatoriosEspecificos(idTema);
        }

        public IEnumerable<Util> BuscarDescricaoRelatorio(int idRelatorio, int idTema)
        {
            UtilRepositorioADO ent = new UtilRepositorioADO();

            return ent.ListarRelatoriosEspecificosDescricao(idRelatorio, idTema);
        }

        /// <summary>
        /// The limit also arrives as a Util sequence, read fresh through a new UtilRepositorioADO
        /// on each call.
        /// </summary>
        public IEnumerable<Util> RetornaTamanhoMaximoArquivo()
        {
            UtilRepositorioADO ent = new UtilRepositorioADO();

            return ent.RetornaTamanhoMaximoArquivo();
        }

        /// <summary>
        /// Returns Util rows rather than a boolean; what they hold is set by RetornaExisteArquivos.
        /// </summary>
        public IEnumerable<Util> VerificaExisteArquivos(int idTema, string nomeArquivo)
        {
            UtilRepositorioADO ent = new UtilRepositorioADO();

            return ent.RetornaExisteArquivos(idTema, nomeArquivo);
        }

        /// <summary>
        /// Stores only the emergency-situation repository; the theme and file fields stay null on
        /// this instance.
        /// </summary>
        public PublicacoesAplicacao(IRepositorio<SituacaoEmergencia> repositorio)
        {
            this.repositorioSituacaoEmergencia = repositorio;
        }

        public IEnumerable<Util> ListarAnosSituacoesEmergencia(int idArea)
        {
            UtilRepositorioADO ent = new UtilRepositorioADO();

            return ent.ListarAnosPorArea(idArea);
        }

        public IEnumerable<Util> ListarSituacoesEmergencia(int idArea, int anoExercicio)
        {
            UtilRepositorioADO ent = new UtilRepositorioADO();

            return ent.ListarTodasEntidades(idArea, anoExercicio);
        }

        /// <summary>
        /// Needs an instance from SituacoesEmergenciaRepositorioADO(); otherwise the field is null.
        /// </summary>
        public void Salvar(SituacaoEmergencia situacaoEmergencia)
        {
            this.repositorioSituacaoEmergencia.Salvar(situacaoEmergencia);
        }

        public void ExcluirSituacaoEmergencia(string id)
        {
            this.repositorioSituacaoEmergencia.Excluir(id);
        }

        /// <summary>
        /// This parameterless overload reads every record through the emergency repository, while
        /// the (int, int) overload queries UtilRepositorioADO.
        /// </summary>
        public IEnumerable<SituacaoEmergencia> ListarSituacoesEmergencia()
        {
            return this.repositorioSituacaoEmergencia.ListarTodos();
        }
    }
}
