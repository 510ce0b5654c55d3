/*
 * LINQ to SQL data context for the InOut database, with one Table property per mapped entity type.
 * Each property just calls GetTable, so queries on it run only when enumerated, and inserts or
 * deletes take effect on SubmitChanges of the same context. The one-argument constructors share a
 * single static attribute mapping source, while the two-argument ones let the caller pass their
 * own.
 */
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace P.InOut.NetMvc.Models
{
	/// <summary>
	/// The Database attribute gives the attribute mapping its database name, InOut.
	/// </summary>
	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="InOut")]
	public class InOutDataContext : System.Data.Linq.DataContext
	{
		/// <summary>
		/// Built once per application domain and shared, so the mapping read from attributes on the
		/// entity types is not rebuilt for each new context.
		/// </summary>
		private static MappingSource mappingSource = new AttributeMappingSource();
        #region Constructors
		/// <summary>
		/// The string is wrapped in a connection object first, unlike the two-argument string
		/// constructor, which hands the raw string to DataContext.
		/// </summary>
		public InOutDataContext(string connection) : 
				base(new Stubs.SqlServer.SqlServerStandInConnection(connection), mappingSource)
		{
		}
		
		public InOutDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
		}
		
		/// <summary>
		/// The parameter hides the static field, so the caller's mapping source is used, not the
		/// shared one.
		/// </summary>
		public InOutDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}
		
		public InOutDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}
        #endregion
		/// <summary>
		/// Every table property follows this pattern; GetTable returns the context's table for the
		/// type, and changes tracked on it belong to this context only.
		/// </summary>
		public System.Data.Linq.Table<Aspnet_Application> Aspnet_Applications
		{
			get
			{
				return this.GetTable<Aspnet_Application>();
			}
		}
		
		public System.Data.Linq.Table<Aspnet_Membership> Aspnet_Memberships
		{
			get
			{
				return this.GetTable<Aspnet_Membership>();
			}
		}
		
		public System.Data.Linq.Table<Aspnet_Path> Aspnet_Paths
		{
			get
			{
				return this.GetTable<Aspnet_Path>();
			}
		}
		
		public System.Data.Linq.Table<Aspnet_PersonalizationAllUser> Aspnet_PersonalizationAllUsers
		{
			get
			{
				return this.GetTable<Aspnet_PersonalizationAllUser>();
			}
		}
		
		public System.Data.Linq.Table<Aspnet_PersonalizationPerUser> Aspnet_PersonalizationPerUsers
		{
			get
			{
				return this.GetTable<Aspnet_PersonalizationPerUser>();
			}
		}
		
		public System.Data.Linq.Table<Aspnet_Profile> Aspnet_Profiles
		{
			get
			{
				return this.GetTable<Aspnet_Profile>();
			}
		}
		
		public System.Data.Linq.Table<Aspnet_Role> Aspnet_Roles
		{
			get
			{
				return this.GetTable<Aspnet_Role>();
			}
		}
		
		public System.Data.Linq.Table<Aspnet_SchemaVersion> Aspnet_SchemaVersions
		{
			get
			{
				return this.GetTable<Aspnet_SchemaVersion>();
			}
		}
		
		public System.Data.Linq.Table<Aspnet_User> Aspnet_Users
		{
			get
			{
				return this.GetTable<Aspnet_User>();
			}
		}
		
		public System.Data.Linq.Table<Aspnet_UsersInRole> Aspnet_UsersInRoles
		{
			get
			{
				return this.GetTable<Aspnet_UsersInRole>();
			}
		}
		
		public System.Data.Linq.Table<Aspnet_WebEvent_Event> Aspnet_WebEvent_Events
		{
			get
			{
				return this.GetTable<Aspnet_WebEvent_Event>();
			}
		}
		
		public System.Data.Linq.Table<Log> Logs
		{
			get
			{
				return this.GetTable<Log>();
			}
		}
		
		public System.Data.Linq.Table<MemberTeam> MemberTeams
		{
			get
			{
				return this.GetTable<MemberTeam>();
			}
		}
		
		/// <summary>
		/// Holds the same Profile entity type that UserProfileData pairs with a MembershipUser.
		/// </summary>
		public System.Data.Linq.Table<Profile> Profiles
		{
			get
			{
				return this.GetTable<Profile>();
			}
		}
		
		public System.Data.Linq.Table<Team> Teams
		{
			get
			{
				return this.GetTable<Team>();
			}
		}
		
		public System.Data.Linq.Table<UpdateActivity> UpdateActivities
		{
			get
			{
				return this.GetTable<UpdateActivity>();
			}
		}
		
		public System.Data.Linq.Table<Update> Updates
		{
			get
			{
				return this.GetTable<Update>();
			}
		}
	}
}
