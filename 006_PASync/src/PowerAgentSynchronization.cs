namespace PASync
{
    using System;
    using System.Collections.Generic;
    using DataImport.TalroDor;
    using Data.Record;
    using Data;
    using System.IO;
    using System.Windows.Forms;
    using Data.User;

    /// <summary>
    /// Pairs a user name with a record start time.
    /// </summary>
    struct PowerAgentRecordKey
    {
        public DateTime startDate;
        public string username;

        public PowerAgentRecordKey(string usr, DateTime start)
        {
            startDate = start;
            username = usr;
        }
    }

    public class PowerAgentSynchronization
    {
        /* fields */
        DirectoryInfo dirOut;
        DirectoryInfo dirIn;
        List<TrainingRecord> importedRecords = new List<TrainingRecord>();
        TrainingRecordManager records;
        /// <summary>
        /// Deleted users are moved from users into usersHidden.
        /// </summary>
        UsersManager users, usersHidden;
        /* used to mark which users are changed by pa sync dll in order that
           event users_user*** does not react on this operation at that time */
        List<string> usrsAdded = new List<string>();
        List<string> usrsDeleted = new List<string>();
        List<string> usrsChanged = new List<string>();
        /* timers */
        private Timer tmrSync;

        /* constructor */
        public PowerAgentSynchronization(DirectoryInfo dirPA, UsersManager usrs, UsersManager usrsHidden, TrainingRecordManager recs)
        {
            users = usrs;
            this.usersHidden = usrsHidden;
            records = recs;
            if (!dirPA.Exists)
            {
                dirPA.Create();
            }
            dirIn = new DirectoryInfo(dirPA.FullName + "\\inbox");
            dirOut = new DirectoryInfo(dirPA.FullName + "\\outbox");
            if (!dirIn.Exists)
            {
                dirIn.Create();
            }
            if (!dirOut.Exists)
            {
                dirOut.Create();
            }
            /* users event handlers needed for changes by this application */
            users.UserAdded += new UserAction(users_UserAdded);
            users.UserChanged += new UserAction(users_UserChanged);
            users.UserRemoved += new UserAction(users_UserRemoved);
            /* records events */
            records.onRecordAdded += new TrainingRecord.TrainingRecordAction(records_onRecordAdded);
            /* create timers for following xml files */
            tmrSync = new Timer();
            // Every 2000 ms the inbox is checked and at most one file is handled per tick.
            tmrSync.Interval = 2000;
            tmrSync.Tick += new EventHandler(tmrSync_Tick);
            tmrSync.Enabled = true;
        }

        private void tmrSync_Tick(object sender, EventArgs e)
        {
            // Only the first file returned is processed; the others wait for later ticks.
            FileInfo[] fiPAs = dirIn.GetFiles(); // return files from PA
            if (fiPAs.Length == 0)
            {
                return;
            }
            FileInfo f = fiPAs[0];
            // A read-only file is left in place and tried again on the next tick.
            if (f.IsReadOnly)
            {
                return; // not read until it's not ready
            }
            if (string.Compare(f.Extension, ".xml", true) == 0)
            {
                try
                {
                    UserPASyncFile userPA = UserPASyncFile.LoadUserPASyncFileFromFile(f.FullName);
                    if (userPA != null)
                    {
                        User usr = null;
                        switch (userPA.Operation)
                        {
                            #region added
                            case UserPASyncOperationType.Added:
                                {
                                    // Added users are built as a fresh instance and filled from
                                    // the incoming data.
                                    usr = new User();  // user can be serialized only as a new instance!!
                                    usr.UpdateFromPowerAgent(userPA.UserData);
                                    // Without a password the user is not created, but the inbox
                                    // file is still deleted at the end of the tick.
                                    if (string.IsNullOrEmpty(userPA.UserData.Password))
                                    {
                                        break;
                                    }
                                    usr.Password = Utils.GetPasswordHash(userPA.UserData.Password);
                                    // MinValue marks the user as not yet changed locally.
                                    usr.LastChange = DateTime.MinValue;
                                    // If Save fails, the name is never recorded as suppressed, so
                                    // nothing is added and no echo is expected.
                                    if (!usr.Save()) // if user with this username already exists, it won't serialize
                                    { // schould not occure, because PA checks the unicity of username
                                        break;
                                    }
                                    // The name must be recorded before users.Add fires UserAdded,
                                    // otherwise the new user would be sent straight back.
                                    if (!usrsAdded.Contains(usr.UserName.ToLower()))
                                    {
                                        usrsAdded.Add(usr.UserName.ToLower());
                                    }
                                    this.users.Add(usr);
                                    break;
                                }
                            #endregion
                            #region deleted
                            case UserPASyncOperationType.Deleted:
                                {
                                    // Names are matched case-insensitively; if no user matches,
                                    // the deletion is silently ignored.
                                    foreach (User u in users)
                                    {
                                        if (string.Compare(u.UserName, userPA.UserName, true) == 0)
                                        {
                                            usr = u;
                                            break;
                                        }
                                    }
                                    if (usr != null)
                                    {
                                        // The name is recorded before Remove, so that the
                                        // UserRemoved handler skips it.
                                        if (!usrsDeleted.Contains(usr.UserName.ToLower()))
                                        {
                                            usrsDeleted.Add(usr.UserName.ToLower());
                                        }
                                        users.Remove(usr);
                                        // Delete failures are ignored so the hiding steps below
                                        // still run.
                                        try
                                        {
                                            File.Delete(usr.FilePath);
                                        }
                                        catch { }
                                        // smazani uzivatele z disku
                                        User.SerializationActive = true;
                                        usr.FilePath = null; // make sure that it will create new file on the disk with the same info
                                        User.SerializationActive = false;
                                        // Hidden is set before Save so the saved copy is kept out
                                        // of the visible user list.
                                        usr.Hidden = true; //make sure that user won't be loaded again
                                        usr.Save();
                                        this.usersHidden.Add(usr); // uzivatel je skryty
                                    }
                                    break;
                                }
                            #endregion
                            #region Edited
                            case UserPASyncOperationType.Edited:
                                {
                                    foreach (User u in users)
                                    {
                                        if (string.Compare(u.UserName, userPA.UserName, true) == 0)
                                        {
                                            usr = u;
                                            break;
                                        }
                                    }
                                    if (usr != null)
                                    {
                                        // UserChanged is expected to be raised by the user object
                                        // itself during UpdateFromPowerAgent, so the name has to
                                        // be recorded first.
                                        if (!usrsChanged.Contains(usr.UserName.ToLower()))
                                        {
                                            usrsChanged.Add(usr.UserName.ToLower());
                                        }
                                        usr.UpdateFromPowerAgent(userPA.UserData); // using ignore list!! check if this user existed before
                                        // the usr.changed will be fired by himself
                                        // The edit is kept on disk, as an added user is.
                                        usr.Save();
                                    }
                                    else // the user was not in the list so we create a new one
                                    {
                                        // An edit for an unknown user is handled as an addition
                                        // and follows the same rules: a password is required and
                                        // the user must save successfully.
                                        usr = new User();  // user can be serialized only as a new instance!!
                                        usr.UpdateFromPowerAgent(userPA.UserData);
                                        if (string.IsNullOrEmpty(userPA.UserData.Password)) // we cannot have just empty user without information
                                        {
                                            break;
                                        }
                                        usr.Password = Utils.GetPasswordHash(userPA.UserData.Password);
                                        usr.LastChange = DateTime.MinValue;
                                        // Save may change the user name to keep it unique, so the
                                        // name is read only after Save.
                                        if (usr.Save()) // usr.UserName gets corrected accordin to unicity
                                        {
                                            if (!usrsAdded.Contains(usr.UserName.ToLower()))
                                            {
                                                usrsAdded.Add(usr.UserName.ToLower());
                                            }
                                            this.users.Add(usr);
                                        }
                                    }
                                    break;
                                }
                            #endregion
                            default:
                                {
                                    break;
                                }
                        }
                    }
                }
                catch (Exception ex)
                {
                    PASync.Program.ProgramError(ex);
                }
            }
            // if it is csv file, load it as a usual import file from talrodor and save its records;
            // if the user does not exist, mark the record with SendErrorReason = UserNotExist
            if (string.Compare(f.Extension, ".csv", true) == 0)
            {
                try
                {
                    // Every record in a CSV is assigned to the single user name the file declares.
                    TalroDor ops = new TalroDor();
                    ops.FilePath = new string[] { f.FullName };
                    ops.PreviewRecords(false);
                    foreach (var rec in ops.Records)
                    {
                        string usrName = ops.UserName;
                        TrainingRecord trRec = rec.SaveRecord(usrName.ToLower(), false);
                        // The record is recorded before records.Add, so records_onRecordAdded does
                        // not write it back to the outbox.
                        importedRecords.Add(trRec);// mark this record so the main triggered record added was not resaved on PA
                        if (trRec.RecordSport == Data.Sport.Unknown)
                        {
                            trRec.RecordSport = Data.Sport.ErgoCycling; //Poweragent ride - permanent, protože je to z PA :-)
                        }
                        // Records for unknown users are stored only as ErrorItems and never go
                        // into the local record manager.
                        if (!users.ContainUserName(usrName))//uzivatel neni v systemu- oznacit tento zaznam
                        {
                            trRec.SendErrorReason = RecordSendErrorReason.UserNotExist;
                            trRec.Save(TrainingRecord.TrainingRecordStoreType.ErrorItems); //save only on PA
                        }
                        else
                        {
                            trRec.Save(TrainingRecord.TrainingRecordStoreType.Root);
                            records.Add(trRec);
                        }
                    }
                }
                catch (Exception ex)
                {
                    PASync.Program.ProgramError(ex);
                }
            }
            // The file is deleted even if parsing failed, so a bad file does not block the inbox
            // on every tick. Files that are neither .xml nor .csv are deleted too.
            try // smayani souboru
            {
                f.Delete();
            }
            catch { }
        }


        void records_onRecordAdded(TrainingRecord rec)
        {
            // Importing a record fires this same event; skipping those records keeps them from
            // being sent back to the other program.
            if (importedRecords.Contains(rec))
            {
                return;
            }
            TalroDor ops = new TalroDor();
            // The format uses hh (12-hour clock) and a single-digit m and s, so names can collide;
            // for example 1:05:03 pm and 1:05:03 am both give 0105 followed by 3.
            string path = dirOut.FullName + "\\" + string.Format("{0}_{1:yyyyMMddhhms}.csv", rec.UserNick, rec.RecordStart);
            FileInfo fi = new FileInfo(path);
            // On a collision the suffix starts at _2, so the file names run name.csv, name_2.csv,
            // name_3.csv.
            int c = 2;
            while (fi.Exists)
            {
                path = dirOut.FullName + "\\" + string.Format("{0}_{1:yyyyMMddhhms}_{2}.csv", rec.UserNick, rec.RecordStart, c);
                fi = new FileInfo(path);
                c++;
            }
            try
            {
                ops.SaveToFile(fi.FullName, rec, 0);
            }
            catch (Exception ex)
            {
                PASync.Program.ProgramError(ex);
            }
        }

        void users_UserRemoved(User u)
        {
            // The name is removed from the list once it has been consumed, so a later local
            // deletion of the same user is still sent.
            if (usrsDeleted.Contains(u.UserName.ToLower())) // this is after sync - not want to send to PA again!
            {
                usrsDeleted.Remove(u.UserName.ToLower());
                return;
            }
            UserPASyncFile upsf = new UserPASyncFile();
            upsf.Operation = UserPASyncOperationType.Deleted;
            upsf.UserName = u.UserName;
            upsf.SaveToDir(dirOut);
        }

        void users_UserChanged(User u)
        {
            if (usrsChanged.Contains(u.UserName.ToLower()))
            {
                usrsChanged.Remove(u.UserName.ToLower());
                return;
            }
            UserPASyncFile upsf = new UserPASyncFile();
            upsf.Operation = UserPASyncOperationType.Edited;
            // Edits are matched by the current name, so after a rename the other side receives the
            // new name.
            upsf.UserName = u.UserName;// in name u.UserName will stand new name
            upsf.UserData = u; // allways new registered
            upsf.SaveToDir(dirOut);
        }

        void users_UserAdded(User u)
        {
            // A hit here means the user came from the inbox. The entry is removed so that a later
            // local addition of the same name is exported.
            if (usrsAdded.Contains(u.UserName.ToLower()))
            {
                usrsAdded.Remove(u.UserName.ToLower());
                return;
            }

            UserPASyncFile upsf = new UserPASyncFile();
            upsf.Operation = UserPASyncOperationType.Added;
            upsf.UserName = u.UserName;
            upsf.UserData = u;
            upsf.SaveToDir(dirOut);
        }
    }
}
