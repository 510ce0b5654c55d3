/*
 * Maps dbo.aspnet_Membership rows for LINQ to SQL, keyed by UserId. Each row links to its
 * aspnet_Users row and to the MemberTeams and Updates rows that carry the same UserId. The
 * association properties have getters only, and LINQ to SQL fills them through their Storage
 * fields. The EntitySets are therefore created when the object is built, and the EntityRef is
 * resolved from UserId.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace P.InOut.NetMvc.Models
{
	[Table(Name="dbo.aspnet_Membership")]
	public class Aspnet_Membership
	{
		private EntityRef<Aspnet_User> _Aspnet_User;
		private EntitySet<MemberTeam> _MemberTeams = new EntitySet<MemberTeam>();
		private EntitySet<Update> _Updates = new EntitySet<Update>();
		private EntitySet<Update> _Users = new EntitySet<Update>();

		[Column(DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public System.Guid UserId { get; set; }

		[Association(Name="FK__aspnet_Me__UserI__0F975522", Storage="_Aspnet_User", ThisKey="UserId", IsForeignKey=true)]
		public Aspnet_User Aspnet_User
		{
			get { return this._Aspnet_User.Entity; }
		}

		[Association(Name="FK__MemberTea__UserI__1A14E395", Storage="_MemberTeams", OtherKey="UserId")]
		public EntitySet<MemberTeam> MemberTeams
		{
			get { return this._MemberTeams; }
		}

		[Association(Name="FK__Updates__UserId__02084FDA", Storage="_Updates", OtherKey="UserId")]
		public EntitySet<Update> Updates
		{
			get { return this._Updates; }
		}

		/// <summary>
		/// Like Updates, this set holds the Update rows whose UserId equals this row's, but it goes
		/// through a second foreign key name.
		/// </summary>
		[Association(Name="FK__Updates__UserId__282DF8C2", Storage="_Users", OtherKey="UserId")]
		public EntitySet<Update> Users
		{
			get { return this._Users; }
		}
	}
}
