/*
 * Serializable record of a password change request: integer Id key, Guid UID and DateTime
 * DataLimite.
 */
using System;

namespace CadastroCorporativo.Dominio
{
	[Serializable]
	public class PedidoAlteracaoSenha
	{
        [System.ComponentModel.DataAnnotations.Key]
		public int		Id { get; set; }
		public virtual Guid		UID { get; set; }
		public virtual DateTime	DataLimite { get; set; }
	}
}
