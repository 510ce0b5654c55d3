/*
 * Maps dbo.aspnet_PersonalizationAllUsers for LINQ to SQL, with a GUID column named PathId as its
 * key.
 */
using System.Data.Linq.Mapping;

namespace P.InOut.NetMvc.Models
{
	[Table(Name="dbo.aspnet_PersonalizationAllUsers")]
	public class Aspnet_PersonalizationAllUser
	{
		[Column(DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public System.Guid PathId { get; set; }
	}
}
