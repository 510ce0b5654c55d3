/*
 * Maps dbo.UpdateActivities, where each row ties one member to one Update with an activity text of
 * up to 20 characters and a time stored as a long. The database generates Id on insert. UpdateId
 * and UserId are the foreign keys behind the Update and Aspnet_Membership properties.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace P.InOut.NetMvc.Models
{
	[Table(Name="dbo.UpdateActivities")]
	public class UpdateActivity
	{
		private EntityRef<Update> _Update;
		private EntityRef<Aspnet_Membership> _Aspnet_Membership;

		[Column(AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int Id { get; set; }

		[Column(DbType="Int NOT NULL")]
		public int UpdateId { get; set; }

		[Column(DbType="UniqueIdentifier NOT NULL")]
		public System.Guid UserId { get; set; }

		[Column(DbType="NVarChar(20) NOT NULL", CanBeNull=false)]
		public string Activity { get; set; }

		/// <summary>
		/// When the activity happened, in ticks, so that the board can ask for what came after its last poll.
		/// </summary>
		[Column(DbType="BigInt NOT NULL")]
		public long DateTimeActivity { get; set; }

		[Association(Name="FK__UpdateAct__Updat__2645B050", Storage="_Update", ThisKey="UpdateId", IsForeignKey=true)]
		public Update Update
		{
			get { return this._Update.Entity; }
			set
			{
				this._Update.Entity = value;
				if (value != null)
				{
					// Copying the Id keeps the UpdateId column in step with the assigned Update,
					// so an insert writes the right key. Assigning null clears the reference but
					// leaves the old UpdateId in place.
					this.UpdateId = value.Id;
				}
			}
		}

		[Association(Name="FK__UpdateAct__UserI__2739D489", Storage="_Aspnet_Membership", ThisKey="UserId", IsForeignKey=true)]
		public Aspnet_Membership Aspnet_Membership
		{
			get { return this._Aspnet_Membership.Entity; }
		}
	}
}
