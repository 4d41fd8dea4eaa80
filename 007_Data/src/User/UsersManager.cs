/*
 * Holds the loaded users, rejecting a second user whose name matches regardless of case, and
 * relays each user's OnChange as UserChanged. LoadUsersFromDirectory fills it from XML files one
 * at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Data.User {
    public class UsersManager : List<User> {

        public event UserAction UserAdded;
        public event UserAction UserChanged;
        public event UserAction UserRemoved;
        /// <summary>
        /// One delegate instance, so Remove detaches the same one Add attached.
        /// </summary>
        private UserAction changeHadler;

        public UsersManager() {
            
            changeHadler = new UserAction(user_OnChange);
        }

        /// <summary>
        /// Each xml file is loaded on its own: a null result deletes that file, and an exception is
        /// reported through Program.ProgramError without stopping the loop.
        /// </summary>
        public void LoadUsersFromDirectory(DirectoryInfo dir, bool checking) {
            FileInfo[] fs = dir.GetFiles("*.xml");
            for (int a = 0; a < fs.Length; a++) {
                try {
                    User u = User.LoadUserFromFile(fs[a].FullName, checking);
                    if (u != null) {
                        Add(u);
                    } else {
                        fs[a].Delete();
                    }
                } catch (Exception e) {
                    Program.ProgramError(e);
                }
            }
        }

        /// <summary>
        /// Name lookups lower-case both sides, so "Rider" and "RIDER" match.
        /// </summary>
        public User this[string userName] {
            get {
                return GetUserByUserName(userName);
            }
        }

        public User GetUserByUserName(string usrName) {
            foreach (User u in this)
                if (u.UserName.ToLower().CompareTo(usrName.ToLower()) == 0)
                    return u;
            return null;
        }

        public User GetUserByUserID(int uID) {
            foreach (User u in this) {
                if (u.GID.CompareTo(uID) == 0)
                    return u;
            }
            return null;
        }

        public bool ContainUserName(string userName) {
            foreach (User u in this)
                if (u.UserName.ToLower().CompareTo(userName.ToLower()) == 0)
                    return true;
            return false;
        }

        public new void Add(User u) {
            if (Contains(u))
                return;

            // A case-insensitive name clash drops the user silently, without UserAdded.
            foreach (User usr in this) {
                if (u.UserName.ToLower().CompareTo(usr.UserName.ToLower()) == 0) {
                    if (!User.SerializationActive)
                        return;
                    else
                        return;
                }
            }
            base.Add(u);
            u.OnChange += changeHadler;
            if (UserAdded != null)
                UserAdded(u);
        }

        /// <summary>
        /// Only a contained user is detached and reported through UserRemoved; otherwise false is
        /// returned.
        /// </summary>
        public new bool Remove(User u) {
            if (!Contains(u))
                return false;
            base.Remove(u);
            u.OnChange -= changeHadler;
            if (UserRemoved != null)
                UserRemoved(u);
            return true;
        }

        private void user_OnChange(User u) {
            if (UserChanged != null)
                UserChanged(u);
        }
    }

}
