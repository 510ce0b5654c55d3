/*
 * Maps dbo.aspnet_UsersInRoles for LINQ to SQL. UserId and RoleId together form the key, so each
 * row pairs one user with one role.
 */
using System.Data.Linq.Mapping;

namespace P.InOut.NetMvc.Models
{
	[Table(Name="dbo.aspnet_UsersInRoles")]
	public class Aspnet_UsersInRole
	{
		[Column(DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public System.Guid UserId { get; set; }

		[Column(DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public System.Guid RoleId { get; set; }
	}
}
