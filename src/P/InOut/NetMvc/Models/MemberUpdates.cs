/*
 * Pairs one membership record with a list of that member's updates, as the team updates feed
 * builds it.
 */
using System.Collections.Generic;

namespace P.InOut.NetMvc.Models
{
    public class MemberUpdates
    {
        private Aspnet_Membership user;
        private List<Update> updates;

        public Aspnet_Membership User
        {
            get { return user; }
            set { user = value; }
        }

        public List<Update> Updates
        {
            get { return updates; }
            set { updates = value; }
        }
    }
}
