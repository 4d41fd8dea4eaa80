/*
 * Holds a user's bike profiles, relaying each profile's OnChange as OnBikeProfileChange and
 * raising add and delete events with null EventArgs. A default profile with preset road-bike
 * values and gears is created on demand when DefaultProfile or SelectedProfile finds nothing to
 * return. Add keeps an existing selection over the incoming one.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Data.User {
    public class BikeProfilesManager : List<BikeProfile> {

        public event EventHandler OnBikeProfileAdd;
        public event EventHandler OnBikeProfileDeleted;
        public event EventHandler OnBikeProfileChange;

        /// <summary>
        /// Set only by the User constructor; the parameterless one leaves OwnerUser null.
        /// </summary>
        private User user;

        [XmlIgnore]
        public User OwnerUser { get { return user; } }


        public BikeProfilesManager(User u) {
            user = u;
        }

        public new void Add(BikeProfile p) {
            if (Contains(p))
                return;
            base.Add(p);
            p.OnChange += new EventHandler(p_OnChange);
            // If another profile is already selected, the incoming one is deselected, so the
            // earlier selection wins.
            if (p.Selected) {
                foreach (BikeProfile pp in this) {
                    if (pp.Selected && pp != p) {
                        p.Selected = false;
                        break;
                    }
                }
            }

            if (OnBikeProfileAdd != null)
                OnBikeProfileAdd(this, null);
        }

        public new void AddRange(IEnumerable<BikeProfile> prfs) {
            foreach (BikeProfile p in prfs)
                Add(p);
        }

        public new bool Remove(BikeProfile p) {
            if (!Contains(p))
                return false;
            base.Remove(p);
            if (OnBikeProfileDeleted != null)
                OnBikeProfileDeleted(this, null);
            return true;
        }

        private void p_OnChange(object sender, EventArgs e) {
            if (OnBikeProfileChange != null)
                OnBikeProfileChange(sender, e);
        }

        /// <summary>
        /// Adds ten gears: each of 53 and 39 paired with 11, 14, 16, 20 and 23.
        /// </summary>
        public void AddDefaultGearsToProfile(BikeProfile prof) {
            prof.Gears.Add(new Gear(53,11));
            prof.Gears.Add(new Gear(53,14));
            prof.Gears.Add(new Gear(53,16));
            prof.Gears.Add(new Gear(53,20));
            prof.Gears.Add(new Gear(53, 23));

            prof.Gears.Add(new Gear(39, 11));
            prof.Gears.Add(new Gear(39, 14));
            prof.Gears.Add(new Gear(39, 16));
            prof.Gears.Add(new Gear(39, 20));
            prof.Gears.Add(new Gear(39, 23));
        }

        /// <summary>
        /// Returns null when a default profile exists; otherwise the new profile goes through Add,
        /// so it is hooked for changes and OnBikeProfileAdd fires.
        /// </summary>
        public BikeProfile CreateDefaultBikeProfile() {
            foreach (BikeProfile p in this) {
                if (p.DefaultProfile)
                    return null;
            }
            BikeProfile ret = new BikeProfile();
            ret.DefaultProfile = true;
            AddDefaultGearsToProfile(ret);
            ret.BikeType = BikeProfileType.Road;
            ret.WheelSize = 2.096;
            ret.Weight = 9;
            Add(ret);
            return ret;
        }

        [XmlIgnore]
        public BikeProfile DefaultProfile {
            // Reading this can change the list: with no default profile, one is created and added.
            get {
                BikeProfile ret = null;
                foreach (BikeProfile prof in this) {
                    if (prof.DefaultProfile) {
                        ret = prof;
                        break;
                    }
                }
                if (ret != null)
                    return ret;
                return CreateDefaultBikeProfile();
            }
        }

        [XmlIgnore]
        public BikeProfile SelectedProfile {
            // Falls back to the first profile when none is selected; only an empty list creates a
            // default, and CreateDefaultBikeProfile cannot return null then, since no default
            // exists yet.
            get {
                BikeProfile ret = null;
                foreach (BikeProfile p in this) {
                    if (p.Selected) {
                        ret = p;
                        break;
                    }
                }
                if (ret != null)
                    return ret;
                if (Count == 0)
                    return CreateDefaultBikeProfile();
                return this[0];
            }
        }

        public BikeProfilesManager() : base() { }
    }
}
