using System.Collections.Generic;
using Data.NetTraining.NetProfileRide;
using SelraNia.UI.TrainingUI.Wizzard;

namespace SelraNia.UI.TrainingUI.UserSelect
{
    /// <summary>
    /// The rider page of an online race: only the local riders registered for the race.
    /// </summary>
    public class UserSelectNetRace : UserSelectControl
    {
        public UserSelectNetRace(Data.User.UsersManager users, WizzardHeader h, int max, NetProfileRace race)
            : base(h, max)
        {
            List<Data.User.User> registered = new List<Data.User.User>();
            foreach (Data.User.User u in users)
                if (race.GetRiderByGID(u.GID) != null)
                    registered.Add(u);
            FillUsers(registered);
        }
    }
}
