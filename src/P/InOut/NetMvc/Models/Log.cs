/*
 * Maps one row of dbo.Logs for LINQ to SQL. A row holds the user name, application, category,
 * message, the time it was entered (which must be set) and a severity kept in two text columns.
 */
using System;
using System.Data.Linq.Mapping;

namespace P.InOut.NetMvc.Models
{
	[Table(Name="dbo.Logs")]
	public class Log
	{
		/// <summary>
		/// The database generates Id on insert, and AutoSync reads it back into this object after
		/// SubmitChanges.
		/// </summary>
		[Column(AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int Id { get; set; }

		[Column(DbType="NVarChar(256)")]
		public string UserName { get; set; }

		[Column(DbType="NVarChar(256)")]
		public string Application { get; set; }

		[Column(DbType="NVarChar(256)")]
		public string Category { get; set; }

		[Column(DbType="Text")]
		public string Message { get; set; }

		[Column(DbType="DateTime NOT NULL")]
		public DateTime DateTimeEntered { get; set; }

		[Column(DbType="NVarChar(50)")]
		public string Severity { get; set; }

		[Column(DbType="NVarChar(50)")]
		public string SeverityDescr { get; set; }
	}
}
