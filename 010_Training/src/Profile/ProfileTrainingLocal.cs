using System;
using System.Collections.Generic;
using Data.Track;
using Data.User;
using Device;

namespace Training.Profile
{
    /// <summary>
    /// A ride of the riders at this computer, each on their own device: a training or a race,
    /// alone or as part of an internet ride.
    /// </summary>
    public class ProfileTrainingLocal : ProfileTraining
    {
        public ProfileTrainingLocal(Track t, Dictionary<User, GeneralDevice> users, bool race)
            : this(t, users, race, false)
        {
        }

        public ProfileTrainingLocal(Track t, Dictionary<User, GeneralDevice> users, bool race, bool internet)
            : base(t, internet ? (race ? ProfileTrainingType.InternetRace : ProfileTrainingType.InternetTraining)
                               : (race ? ProfileTrainingType.LocalRace : ProfileTrainingType.LocalTraining))
        {
            int id = 0;
            foreach (KeyValuePair<User, GeneralDevice> ud in users)
            {
                ProfileTrainingPositionDevice p = new ProfileTrainingPositionDevice(this, ud.Value, ud.Key.Weight);
                p.LocalIDNumber = ++id;
                p.Record.UserNick = ud.Key.UserName;
                p.Record.TrainingName = t.Name;
                userDevices.Add(ud.Key, ud.Value);
                userRecords.Add(ud.Key, p.Record);
                userPoints.Add(ud.Key, p);
                AddPosition(p);
            }
        }
    }
}
