/*
 * Holds an entidade's registration data for forms: name, parent, tema, site, address, phones,
 * emails, opening hours and responsible person, each checked by DataAnnotations when MVC validates
 * the bound model. Only dsEntidadeNome and idTema are required; the length limits and the CEP and
 * email patterns let an empty field pass and reject only filled text that breaks them.
 */
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace Torravo.TB.Modelo.Dominio
{
    public class Entidade
    {
        /// <summary>
        /// New instances start with idEntidadePai 0, idTema 4 and dsEntidadeVinculadaLicensa false;
        /// 0 and false equal the type defaults, so only the tema differs from what a plain field
        /// would hold.
        /// </summary>
        public Entidade()
        {
            this.idEntidadePai = 0;
            this.idTema = 4;
            this.dsEntidadeVinculadaLicensa = false;
        }

        public int idEstruturaOrganizacional { get; set; }

        [Required]
        [Display(Name = "Nome Entidade")]
        [StringLength(100, ErrorMessage = "O campo Nome Entidade, permite no máximo 100 caracteres!")]
        public string dsEntidadeNome { get; set; }

        [Display(Name = "Entidade Pai")]
        public int idEntidadePai { get; set; }

        [Display(Name = "Entidade Vinculada Licensa")]
        public bool dsEntidadeVinculadaLicensa { get; set; }

        [Display(Name = "Site da Entidade")]
        [StringLength(200, ErrorMessage = "O campo Site da Entidade, permite no máximo 200 caracteres!")]
        public string dsEntidadeSite { get; set; }

        [Display(Name = "Estrutura Organizacional")]
        public string dsEnderecoExternoOrganizacional { get; set; }


        [Required]
        [Display(Name = "Tema")]
        public int idTema { get; set; }

        [Display(Name = "Ano Vigencia")]
        public int AnoVigencia { get; set; }

        [Display(Name = "Entidade")]
        public int idEntidade { get; set; }

        /// <summary>
        /// Nullable, so an entidade may have no unidade gestora; null means none.
        /// </summary>
        public int? idUnidadeGestora { get; set; }

        [Display(Name = "Competências")]
        [StringLength(1000, ErrorMessage = "O campo Competências, permite no máximo 1000 caracteres!")]
        public string dsEntidadeCompetencia { get; set; }

        [Display(Name = "Logradouro")]
        [StringLength(100, ErrorMessage = "O campo Logradouro, permite no máximo 100 caracteres!")]
        public string dsEntidadeLogradouro { get; set; }

        [Display(Name = "Complemento")]
        [StringLength(100, ErrorMessage = "O campo Complemento, permite no máximo 100 caracteres!")]
        public string dsEntidadeComplemento { get; set; }

        [Display(Name = "Bairro")]
        [StringLength(100, ErrorMessage = "O campo Bairro, permite no máximo 100 caracteres!")]
        public string dsEntidadeBairro { get; set; }

        /// <summary>
        /// Together these accept only five digits, a hyphen and three digits: "01310-100" (9
        /// characters) passes, while "01310100" fails the pattern; an empty value passes both.
        /// </summary>
        [Display(Name = "CEP")]
        [StringLength(9)]
        [RegularExpression(@"^\d{5}-\d{3}$", ErrorMessage = "CEP informado não é válido!")]
        public string dsEntidadeCep { get; set; }

        [Display(Name = "Nr Telefone")]
        [StringLength(20, ErrorMessage = "O campo Telefone, permite no máximo 20 caracteres!")]
        public string nrEntidadeTelefone { get; set; }

        [Display(Name = "Nr Celular")]
        [StringLength(20, ErrorMessage = "O campo Celular, permite no máximo 20 caracteres!")]
        public string nrEntidadeCelular { get; set; }

        [Display(Name = "Nr Fax")]
        [StringLength(20, ErrorMessage = "O campo Fax, permite no máximo 20 caracteres!")]
        public string nrEntidadeFax { get; set; }

        [Display(Name = "Email Entidade Principal")]
        [RegularExpression(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*", ErrorMessage = "Email inválido.")]
        public string dsEntidadeEmailPrincipal { get; set; }

        [Display(Name = "Horário de Atendimento")]
        [StringLength(20, ErrorMessage = "O campo Horário de Atendimento, permite no máximo 20 caracteres!")]
        public string dsEntidadeHorarioAtendimento { get; set; }

        /// <summary>
        /// Has no Display name, so forms label it with the property name.
        /// </summary>
        [StringLength(100, ErrorMessage = "Contato Eletrônico, deve ter no máximo 100 caracteres!")]
        public string dsEntidadeContatoEletronico { get; set; }

        /// <summary>
        /// The responsible person's name is limited to 20 characters, the same as the phone fields,
        /// while the address fields allow 100.
        /// </summary>
        [Display(Name = "Nome do Responsável")]
        [StringLength(20, ErrorMessage = "O campo Nome do Responsável, permite no máximo 20 caracteres!")]
        public string dsResponsavelNome { get; set; }

        [Display(Name = "Telefone do Responsável")]
        [StringLength(20, ErrorMessage = "O campo Telefone, permite no máximo 20 caracteres!")]
        public string nrResponsavelTelefone { get; set; }

        [Display(Name = "Celular do Responsável")]
        [StringLength(20, ErrorMessage = "O campo Celular, permite no máximo 20 caracteres!")]
        public string nrResponsavelCelular { get; set; }

        [Display(Name = "Email Responsável")]
        [RegularExpression(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*", ErrorMessage = "Email inválido.")]
        public string dsResponsavelEmail { get; set; }

        /// <summary>
        /// Carries no attributes and the constructor leaves it alone, so it starts false.
        /// </summary>
        public bool possuiEntidadeVinculada { get; set; }

        [Display(Name = "SIC")]
        public bool nrSIC { get; set; }
    }
}
