/*
 * Maps dbo.aspnet_PersonalizationPerUser for LINQ to SQL, keyed by the non-null GUID Id.
 */
using System.Data.Linq.Mapping;

namespace P.InOut.NetMvc.Models
{
	[Table(Name="dbo.aspnet_PersonalizationPerUser")]
	public class Aspnet_PersonalizationPerUser
	{
		[Column(DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public System.Guid Id { get; set; }
	}
}
