/*
 * Maps dbo.aspnet_WebEvent_Events for LINQ to SQL, keyed by EventId, a fixed-width string of 32
 * characters.
 */
using System.Data.Linq.Mapping;

namespace P.InOut.NetMvc.Models
{
	[Table(Name="dbo.aspnet_WebEvent_Events")]
	public class Aspnet_WebEvent_Event
	{
		[Column(DbType="Char(32) NOT NULL", IsPrimaryKey=true)]
		public string EventId { get; set; }
	}
}
