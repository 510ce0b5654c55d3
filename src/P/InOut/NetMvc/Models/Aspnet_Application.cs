/*
 * Maps the dbo.aspnet_Applications table for LINQ to SQL, keyed by the non-null GUID
 * ApplicationId.
 */
using System.Data.Linq.Mapping;

namespace P.InOut.NetMvc.Models
{
	[Table(Name="dbo.aspnet_Applications")]
	public class Aspnet_Application
	{
		[Column(DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public System.Guid ApplicationId { get; set; }
	}
}
