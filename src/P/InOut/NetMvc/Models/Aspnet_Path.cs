/*
 * Maps the dbo.aspnet_Paths table for LINQ to SQL, keyed by the GUID PathId.
 */
using System.Data.Linq.Mapping;

namespace P.InOut.NetMvc.Models
{
	[Table(Name="dbo.aspnet_Paths")]
	public class Aspnet_Path
	{
		[Column(DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public System.Guid PathId { get; set; }
	}
}
