/*
 * Maps dbo.aspnet_Roles for LINQ to SQL, keyed by the GUID RoleId.
 */
using System.Data.Linq.Mapping;

namespace P.InOut.NetMvc.Models
{
	[Table(Name="dbo.aspnet_Roles")]
	public class Aspnet_Role
	{
		[Column(DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public System.Guid RoleId { get; set; }
	}
}
