/*
 * Maps dbo.aspnet_Profile for LINQ to SQL, keyed by the GUID UserId.
 */
using System.Data.Linq.Mapping;

namespace P.InOut.NetMvc.Models
{
	[Table(Name="dbo.aspnet_Profile")]
	public class Aspnet_Profile
	{
		[Column(DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public System.Guid UserId { get; set; }
	}
}
