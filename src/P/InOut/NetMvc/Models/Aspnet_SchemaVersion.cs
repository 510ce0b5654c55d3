/*
 * Maps dbo.aspnet_SchemaVersions for LINQ to SQL, keyed by a Feature string of up to 128
 * characters.
 */
using System.Data.Linq.Mapping;

namespace P.InOut.NetMvc.Models
{
	[Table(Name="dbo.aspnet_SchemaVersions")]
	public class Aspnet_SchemaVersion
	{
		[Column(DbType="NVarChar(128) NOT NULL", IsPrimaryKey=true)]
		public string Feature { get; set; }
	}
}
