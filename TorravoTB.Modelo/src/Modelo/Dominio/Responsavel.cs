/*
 * Contact and mail-server settings for the person in charge: address, phones, user credentials,
 * SMTP host, port and SSL flag, and the notice email fields. Validation comes from DataAnnotations
 * attributes and applies only when a validator runs them.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;

namespace Torravo.TB.Modelo.Dominio
{
    public class Responsavel
    {
        [Display(Name = "ID")]
        public int idInformacoesResponsavelPortal { get; set; }
        /// <summary>
        /// DefaultValue does not assign anything, so idInformacoes starts null on a new instance.
        /// </summary>
        [DefaultValue("1")]
        public string idInformacoes { get; set; }
        [Display(Name = "Logradouro")]
        [StringLength(200, ErrorMessage = "O campo Logradouro, permite no máximo 200 caracteres!")]
        public string dsLogradouro { get; set; }
        public string dsBairro { get; set; }
        public string dsComplemento { get; set; }
        /// <summary>
        /// The regex needs five digits, a hyphen and three digits, so "12345-678" (9 characters,
        /// within StringLength) passes and "12345678" fails.
        /// </summary>
        [Display(Name = "CEP")]
        [StringLength(9)]
        [RegularExpression(@"^\d{5}-\d{3}$", ErrorMessage = "CEP informado não é válido!")]
        public string dsCEP { get; set; }
        [Display(Name = "Horário de Atendimento")]
        [StringLength(80, ErrorMessage = "O campo Horário de Atendimento, permite no máximo 80 caracteres!")]
        public string dsHorarioAtendimento { get; set; }
        [Display(Name = "Nr Telefone")]
        [StringLength(20, ErrorMessage = "O campo Telefone, permite no máximo 20 caracteres!")]
        public string nrTelefone { get; set; }
        [Display(Name = "Nr Fax")]
        [StringLength(20, ErrorMessage = "O campo Fax, permite no máximo 20 caracteres!")]
        public string nrFax { get; set; }
        [Display(Name = "Nr Celular")]
        [StringLength(20, ErrorMessage = "O campo Celular permite no máximo 20 caracteres!")]
        public string nrCelular { get; set; }
        [Display(Name = "Nome do Responsável")]
        [StringLength(100, ErrorMessage = "O campo Nome do responsável, permite no máximo 100 caracteres!")]
        public string dsNomeResponsavel { get; set; }
        /// <summary>
        /// Each Required field here rejects null, empty and whitespace-only strings before the
        /// length checks apply.
        /// </summary>
        [Required]
        [Display(Name = "Usuário")]
        [StringLength(50, ErrorMessage = "O campo usuário, permite no máximo 50 caracteres!")]
        public string dsUsuario { get; set; }
        [Required]
        [Display(Name = "Senha")]
        [StringLength(20, ErrorMessage = "O campo senha é obrigatório!")]
        public string dsSenha { get; set; }
        [Required]
        [Display(Name = "Email")]
        [EmailAddress(ErrorMessage="Email inválido, Favor verificar!")]
        public string dsEmail { get; set; }
        [Required]
        [Display(Name = "Senha Email")]
        [StringLength(50, ErrorMessage = "O campo senha é obrigatório!")]
        public string dsSenhaEmail { get; set; }
        [Required]
        [Display(Name = "Servidor SMTP")]
        [StringLength(50, ErrorMessage="Servidor SMTP pode ter no máximo 50 caracteres!")]
        public string dsSMTP { get; set; }

        /// <summary>
        /// The port is kept as a string of at most five characters, such as "587"; digits are not
        /// enforced.
        /// </summary>
        [Required]
        [Display(Name = "Porta do servidor de e-mail")]
        [StringLength(5, ErrorMessage = "Informe o número da porta!")]
        public string nrPorta { get; set; }

        [Display(Name = "Usar Conexão Segura SSL")]
        public bool bUsarConexaoSegSSL { get; set; }

        [Display(Name = "E-mail Principal")]
        [RegularExpression(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*",
         ErrorMessage = "Email inválido.")]
        public string dsEmailPrincipal { get; set; }
        [StringLength(100, ErrorMessage = "Contato Eletrônico, deve ter no máximo 100 caracteres!")]
        public string dsContatoEletronico { get; set; }
        /// <summary>
        /// EmailAddress accepts null, so this field is optional.
        /// </summary>
        [Display(Name = "E-mail Destinatário")]
        [EmailAddress(ErrorMessage = "Invalid Email Address")]
        public string dsEmailDestinatario { get; set; }
        [Display(Name = "Dias Aviso E-mail!")]
        public string nrDiasAvisoEmail { get; set; }

    }
}
