/*
 * Maps dbo.MemberTeams, whose rows join members to teams. UserId and TeamId together form the key.
 * Team and Aspnet_Membership follow those two columns to the row each names. Both associations are
 * read-only here, so a row is linked by setting its key columns.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace P.InOut.NetMvc.Models
{
	[Table(Name="dbo.MemberTeams")]
	public class MemberTeam
	{
		private EntityRef<Team> _Team;
		private EntityRef<Aspnet_Membership> _Aspnet_Membership;

		[Column(DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public System.Guid UserId { get; set; }

		[Column(DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int TeamId { get; set; }

		[Association(Name="FK__MemberTea__TeamI__1B0907CE", Storage="_Team", ThisKey="TeamId", IsForeignKey=true)]
		public Team Team
		{
			get { return this._Team.Entity; }
		}

		[Association(Name="FK__MemberTea__UserI__1A14E395", Storage="_Aspnet_Membership", ThisKey="UserId", IsForeignKey=true)]
		public Aspnet_Membership Aspnet_Membership
		{
			get { return this._Aspnet_Membership.Entity; }
		}
	}
}
