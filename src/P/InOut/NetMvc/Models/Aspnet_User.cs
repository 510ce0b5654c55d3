/*
 * Maps dbo.aspnet_Users for LINQ to SQL by the GUID UserId, with a UserName that LINQ to SQL
 * treats as never null.
 */
using System.Data.Linq.Mapping;

namespace P.InOut.NetMvc.Models
{
	[Table(Name="dbo.aspnet_Users")]
	public class Aspnet_User
	{
		[Column(DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public System.Guid UserId { get; set; }

		[Column(DbType="NVarChar(256) NOT NULL", CanBeNull=false)]
		public string UserName { get; set; }
	}
}
