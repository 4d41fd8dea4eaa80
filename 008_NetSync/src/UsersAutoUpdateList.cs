/*
 * Keeps one update entry per local user, pairing the local change time with the known server
 * change time. It stays current by listening to the users manager's add, change and remove events.
 * The three arrays compare those two times to decide which users to upload, delete or download,
 * resolving names back to User objects through the manager. Dispose must be called to detach the
 * handlers from the manager.
 */
using System;
using System.Collections.Generic;
using Data.User;
using System.Xml.Serialization;

namespace NetSync
{
    public class UsersAutoUpdateList : UsersUpdateList
    {
        UsersManager manager = null;

        /// <summary>
        /// The delegates are stored so Dispose removes exactly the instances added in the
        /// constructor.
        /// </summary>
        UserAction handlerAdd = null;
        UserAction handlerChange = null;
        UserAction handlerRemove = null;
        [XmlIgnore]
        public User[] UsersToUpload
        {
            get
            {
                List<User> res = new List<User>();
                foreach (UserUpdateInfo a in this)
                {
                    // Upload when the server time is older than the local one but set: server
                    // 09:00 and local 10:00 qualify, while a DateTime.MinValue server time is left
                    // to UsersToDelete.
                    if (a.InternetLastChange < a.LocalLastChange &&
                        a.InternetLastChange != DateTime.MinValue
                        )
                    {
                        // Names the manager no longer knows are skipped, so each array can be
                        // shorter than the number of matching entries.
                        User u = manager.GetUserByUserName(a.UserName);
                        if (u != null)
                            res.Add(u);
                    }
                }


                return res.ToArray();
            }
        }
        [XmlIgnore]
        public User[] UsersToDelete
        {
            get
            {
                List<User> res = new List<User>();
                foreach (UserUpdateInfo a in this)
                {
                    // A server time of DateTime.MinValue marks the user for deletion, whatever the
                    // local time.
                    if (
                        a.InternetLastChange == DateTime.MinValue
                        )
                    {
                        User u = manager.GetUserByUserName(a.UserName);
                        if (u != null)
                            res.Add(u);
                    }
                }


                return res.ToArray();
            }
        }
        [XmlIgnore]
        public User[] UsersToDownload
        {
            get
            {
                List<User> res = new List<User>();
                foreach (UserUpdateInfo a in this)
                {
                    // Download when the server time is newer; users added with a negative GID get
                    // DateTime.MaxValue and so land here.
                    if (a.InternetLastChange > a.LocalLastChange )
                    {
                        User u = manager.GetUserByUserName(a.UserName);
                        if (u != null)
                            res.Add(u);
                    }
                }


                return res.ToArray();
            }
        }

        public UsersAutoUpdateList(UsersManager usersManager)
        {

            manager = usersManager;
            handlerAdd = new UserAction(manager_UserAdded);
            handlerChange = new UserAction(manager_UserChanged);
            handlerRemove = new UserAction(manager_UserRemoved);

            manager.UserAdded += handlerAdd;
            manager.UserChanged += handlerChange;
            manager.UserRemoved += handlerRemove;

            // Entries for existing users get only the local time; the server time keeps whatever
            // value UserUpdateInfo starts with.
            foreach (User u in manager)
            {
                UserUpdateInfo inf = new UserUpdateInfo();
                inf.UserName = u.UserName;
                inf.LocalLastChange = u.LastChange;
                Add(inf);
            }
        }
        /// <summary>
        /// A change only moves the local time, so a user whose server time is set and older becomes
        /// an upload candidate.
        /// </summary>
        void manager_UserChanged(User u)
        {
            if (infos.ContainsKey(u.UserName))
            {
                infos[u.UserName].LocalLastChange = u.LastChange;
            }
            else
            {
                UserUpdateInfo nUser = new UserUpdateInfo();
                nUser.UserName = u.UserName;
                nUser.LocalLastChange = u.LastChange;
                Add(nUser);
            }
        }
        /// <summary>
        /// Removes the three handlers; until this runs, the manager keeps invoking them for this
        /// list.
        /// </summary>
        public void Dispose()
        {
            manager.UserAdded -= handlerAdd;
            manager.UserChanged -= handlerChange;
            manager.UserRemoved -= handlerRemove;
        }
        [XmlIgnore]
        public UsersManager ControledUsersManager
        {
            get
            {
                return manager;
            }
        }
        void manager_UserRemoved(User u)
        {
            // Users without an entry are ignored.
            if (infos.ContainsKey(u.UserName))
                Remove(infos[u.UserName]);
        }
        void manager_UserAdded(User u)
        {
            // Re-adding a known user sets both times to its LastChange, so it is neither an upload
            // nor a download candidate.
            if (infos.ContainsKey(u.UserName))
            {
                infos[u.UserName].LocalLastChange  = u.LastChange;
                infos[u.UserName].InternetLastChange = u.LastChange;
            }
            else
            {
                UserUpdateInfo nUser = new UserUpdateInfo();
                nUser.UserName = u.UserName;
                nUser.LocalLastChange =  u.LastChange;
                // A negative GID gets DateTime.MaxValue as its server time; any other GID starts
                // in sync with the local time.
                if (u.GID < 0)
                {
                    nUser.InternetLastChange = DateTime.MaxValue;
                }
                else
                {
                    nUser.InternetLastChange = u.LastChange;
                }
                Add(nUser);
            }
        }
    }
}
