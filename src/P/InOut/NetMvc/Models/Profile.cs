/*
 * Maps one dbo.Profiles row per member, keyed by UserId and linked to that member's
 * aspnet_Membership row. A row holds a status text, two flags, two phone numbers, and the last
 * update as both a DateTime and a long. Status is left out of LINQ to SQL's optimistic concurrency
 * check. A change to Status made elsewhere therefore raises no change conflict when this row is
 * updated.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace P.InOut.NetMvc.Models
{
	[Table(Name="dbo.Profiles")]
	public class Profile
	{
		private EntityRef<Aspnet_Membership> _Aspnet_Membership;

		[Column(DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public Guid UserId { get; set; }

		[Column(DbType="Text", UpdateCheck=UpdateCheck.Never)]
		public string Status { get; set; }

		[Column(DbType="Bit NOT NULL")]
		public bool InStatus { get; set; }

		[Column(DbType="Bit NOT NULL")]
		public bool OfficeStatus { get; set; }

		[Column(DbType="NVarChar(50)")]
		public string OfficePhone { get; set; }

		[Column(DbType="NVarChar(50)")]
		public string RemotePhone { get; set; }

		[Column(DbType="DateTime NOT NULL")]
		public DateTime DateTimeLastUpdated { get; set; }

		[Column(DbType="BigInt NOT NULL")]
		public long TicksLastUpdated { get; set; }

		[Association(Name="FK__Profiles__UserId__1DE57479", Storage="_Aspnet_Membership", ThisKey="UserId", IsForeignKey=true)]
		public Aspnet_Membership Aspnet_Membership
		{
			get { return this._Aspnet_Membership.Entity; }
		}
	}
}
