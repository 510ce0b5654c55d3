/*
 * Holds one Profile for a view, with no logic.
 */
using P.InOut.NetMvc.Models;

namespace P.InOut.NetMvc.Controllers
{
    public class ProfileStatusData
    {
        public Profile Profile { get; set; }
    }
}
