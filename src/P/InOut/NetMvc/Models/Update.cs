/*
 * LINQ to SQL entity for rows of dbo.Updates. It raises PropertyChanging before and
 * PropertyChanged after each real change so a DataContext can track edits. Aspnet_Membership and
 * User are two associations that both key on UserId. Their setters keep both sides in step by
 * moving this object between the membership's Updates or Users collections. UpdateActivities calls
 * back to set each activity's Update. UserId itself can't be changed once either association holds
 * a value.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace P.InOut.NetMvc.Models
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Updates")]
	public class Update : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private int _Id;
		private bool _Active;
		private System.Guid _UserId;
		private string _UpdateText;
		private System.DateTime _DateTimeEntered;
		private global::System.Data.Linq.EntitySet<UpdateActivity> _UpdateActivities;
		private global::System.Data.Linq.EntityRef<Aspnet_Membership> _Aspnet_Membership;
		/// <summary>
		/// Both references are kept by the same UserId column.
		/// </summary>
		private global::System.Data.Linq.EntityRef<Aspnet_Membership> _User;
		/// <summary>
		/// Every PropertyChanging raise reuses this one instance, so handlers never receive a
		/// property name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		public Update()
		{
			// Adding an activity to the set runs attach_UpdateActivities, and removing one runs
			// detach_UpdateActivities.
			this._UpdateActivities = new EntitySet<UpdateActivity>(new Action<UpdateActivity>(this.attach_UpdateActivities), new Action<UpdateActivity>(this.detach_UpdateActivities));
			this._Aspnet_Membership = default(EntityRef<Aspnet_Membership>);
			this._User = default(EntityRef<Aspnet_Membership>);
		}

		/// <summary>
		/// The database assigns the key. AutoSync.OnInsert copies it back after insert, and until
		/// then Id is 0.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// Skipping equal values keeps a no-op assignment from marking the entity changed.
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Active", DbType="Bit NOT NULL")]
		public bool Active
		{
			get
			{
				return this._Active;
			}
			set
			{
				if ((this._Active != value))
				{
					this.SendPropertyChanging();
					this._Active = value;
					this.SendPropertyChanged("Active");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserId", DbType="UniqueIdentifier NOT NULL")]
		public System.Guid UserId
		{
			get
			{
				return this._UserId;
			}
			set
			{
				if ((this._UserId != value))
				{
					// Throws if either association is loaded or assigned, so the key can't
					// disagree with the referenced object. Change it through an association
					// instead.
					if (this._Aspnet_Membership.HasLoadedOrAssignedValue || this._User.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._UserId = value;
					this.SendPropertyChanged("UserId");
				}
			}
		}

		/// <summary>
		/// The Text column is left out of optimistic concurrency checks.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UpdateText", DbType="Text NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string UpdateText
		{
			get
			{
				return this._UpdateText;
			}
			set
			{
				if ((this._UpdateText != value))
				{
					this.SendPropertyChanging();
					this._UpdateText = value;
					this.SendPropertyChanged("UpdateText");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DateTimeEntered", DbType="DateTime NOT NULL")]
		public System.DateTime DateTimeEntered
		{
			get
			{
				return this._DateTimeEntered;
			}
			set
			{
				if ((this._DateTimeEntered != value))
				{
					this.SendPropertyChanging();
					this._DateTimeEntered = value;
					this.SendPropertyChanged("DateTimeEntered");
				}
			}
		}

		/// <summary>
		/// One-to-many link: UpdateActivity.UpdateId refers to this row's Id.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK__UpdateAct__Updat__2645B050", Storage="_UpdateActivities", OtherKey="UpdateId", DeleteRule="NO ACTION")]
		public EntitySet<UpdateActivity> UpdateActivities
		{
			get
			{
				return this._UpdateActivities;
			}
			set
			{
				// Assign replaces the set's contents, and the attach and detach callbacks run for
				// the items.
				this._UpdateActivities.Assign(value);
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK__Updates__UserId__02084FDA", Storage="_Aspnet_Membership", ThisKey="UserId", IsForeignKey=true)]
		public Aspnet_Membership Aspnet_Membership
		{
			get
			{
				return this._Aspnet_Membership.Entity;
			}
			set
			{
				Aspnet_Membership previousValue = this._Aspnet_Membership.Entity;
				// Also runs when the value is unchanged but nothing is loaded yet, so a first
				// assignment, even of null, is recorded.
				if (((previousValue != value) 
							|| (this._Aspnet_Membership.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._Aspnet_Membership.Entity = null;
						// Removes this update from the old membership's Updates so both sides stay
						// consistent.
						previousValue.Updates.Remove(this);
					}
					this._Aspnet_Membership.Entity = value;
					if ((value != null))
					{
						value.Updates.Add(this);
						// Writes the field directly, which avoids the exception in the UserId
						// setter.
						this._UserId = value.UserId;
					}
					else
					{
						// Clearing the association sets the key to Guid.Empty.
						this._UserId = default(System.Guid);
					}
					this.SendPropertyChanged("Aspnet_Membership");
				}
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK__Updates__UserId__282DF8C2", Storage="_User", ThisKey="UserId", IsForeignKey=true)]
		public Aspnet_Membership User
		{
			get
			{
				return this._User.Entity;
			}
			set
			{
				Aspnet_Membership previousValue = this._User.Entity;
				if (((previousValue != value) 
							|| (this._User.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._User.Entity = null;
						// Works like Aspnet_Membership but uses the Users collection. Both setters
						// write _UserId, so setting one changes the key the other refers to.
						previousValue.Users.Remove(this);
					}
					this._User.Entity = value;
					if ((value != null))
					{
						value.Users.Add(this);
						this._UserId = value.UserId;
					}
					else
					{
						this._UserId = default(System.Guid);
					}
					this.SendPropertyChanged("User");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// Unlike the changing event, each call builds new arguments that carry the
				// property name.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private void attach_UpdateActivities(UpdateActivity entity)
		{
			this.SendPropertyChanging();
			// Sets the back-reference when an activity joins this set. detach_UpdateActivities
			// clears it on removal.
			entity.Update = this;
		}
		
		private void detach_UpdateActivities(UpdateActivity entity)
		{
			this.SendPropertyChanging();
			entity.Update = null;
		}
	}
}
