/*
 * Maps dbo.Teams: an Id the database generates on insert and reads back, plus a required
 * description of up to 256 characters.
 */
using System.Data.Linq.Mapping;

namespace P.InOut.NetMvc.Models
{
	[Table(Name="dbo.Teams")]
	public class Team
	{
		[Column(AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int Id { get; set; }

		[Column(DbType="NVarChar(256) NOT NULL", CanBeNull=false)]
		public string Description { get; set; }
	}
}
