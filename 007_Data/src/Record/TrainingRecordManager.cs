/*
 * Keeps an in-memory list of training records read from one directory and passes their changes on
 * through its own events. The constructor stores the directory, creates two handler delegates once
 * and calls LoadDir, which loads each file and adds it through Add. Add and Remove attach and
 * detach those same delegates on each record. A record's onDelete therefore removes it from the
 * list, and its onChange is forwarded through onRecordChanged. onRecordAdded and onRecordRemoved
 * fire only after the list itself has changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Data.Record
{
    /// <summary>
    /// Manager of all logs in given directory
    /// </summary>
    public class TrainingRecordManager : List<TrainingRecord>
    {
        /// <summary>
        /// Created once in the constructor and reused, so Remove and Clear detach exactly the
        /// delegate instance that Add attached.
        /// </summary>
        TrainingRecord.TrainingRecordAction changeHandler;
        TrainingRecord.TrainingRecordAction deleteHandler;
        /// <summary>
        /// Backing fields for the three public events. The accessors below update them with a
        /// compare-and-exchange loop, and raise sites check them for null.
        /// </summary>
        TrainingRecord.TrainingRecordAction onRecordChangedHandler;
        TrainingRecord.TrainingRecordAction onRecordAddedHandler;
        TrainingRecord.TrainingRecordAction onRecordRemovedHandler;

        /// <summary>
        /// Change action
        ///
        // additions and removals are free-threaded
        /// </summary>
        public event TrainingRecord.TrainingRecordAction onRecordChanged
        {
            add
            {
                TrainingRecord.TrainingRecordAction prevHandler;
                TrainingRecord.TrainingRecordAction newHandler;
                do
                {
                    prevHandler = this.onRecordChangedHandler;
                    // The loop retries until no other thread has replaced the field between the
                    // read and the swap, so concurrent subscriptions are not lost.
                    newHandler = (TrainingRecord.TrainingRecordAction)System.Delegate.Combine(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref this.onRecordChangedHandler, newHandler, prevHandler) != prevHandler);
            }
            remove
            {
                TrainingRecord.TrainingRecordAction prevHandler;
                TrainingRecord.TrainingRecordAction newHandler;
                do
                {
                    prevHandler = this.onRecordChangedHandler;
                    // Delegate.Remove returns null when the last handler goes, which leaves the
                    // field null again.
                    newHandler = (TrainingRecord.TrainingRecordAction)System.Delegate.Remove(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref this.onRecordChangedHandler, newHandler, prevHandler) != prevHandler);
            }
        }

        /// <summary>
        /// Add action
        ///
        // additions and removals are free-threaded
        /// </summary>
        public event TrainingRecord.TrainingRecordAction onRecordAdded
        {
            add
            {
                TrainingRecord.TrainingRecordAction prevHandler;
                TrainingRecord.TrainingRecordAction newHandler;
                do
                {
                    prevHandler = this.onRecordAddedHandler;
                    newHandler = (TrainingRecord.TrainingRecordAction)System.Delegate.Combine(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref this.onRecordAddedHandler, newHandler, prevHandler) != prevHandler);
            }
            remove
            {
                TrainingRecord.TrainingRecordAction prevHandler;
                TrainingRecord.TrainingRecordAction newHandler;
                do
                {
                    prevHandler = this.onRecordAddedHandler;
                    newHandler = (TrainingRecord.TrainingRecordAction)System.Delegate.Remove(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref this.onRecordAddedHandler, newHandler, prevHandler) != prevHandler);
            }
        }
        /// <summary>
        /// Remove action
        ///
        // additions and removals are free-threaded
        /// </summary>
        public event TrainingRecord.TrainingRecordAction onRecordRemoved
        {
            add
            {
                TrainingRecord.TrainingRecordAction prevHandler;
                TrainingRecord.TrainingRecordAction newHandler;
                do
                {
                    prevHandler = this.onRecordRemovedHandler;
                    newHandler = (TrainingRecord.TrainingRecordAction)System.Delegate.Combine(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref this.onRecordRemovedHandler, newHandler, prevHandler) != prevHandler);
            }
            remove
            {
                TrainingRecord.TrainingRecordAction prevHandler;
                TrainingRecord.TrainingRecordAction newHandler;
                do
                {
                    prevHandler = this.onRecordRemovedHandler;
                    newHandler = (TrainingRecord.TrainingRecordAction)System.Delegate.Remove(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref this.onRecordRemovedHandler, newHandler, prevHandler) != prevHandler);
            }
        }


        System.IO.DirectoryInfo directory;

        public TrainingRecordManager(System.IO.DirectoryInfo dir)
        {
            directory = dir;
            // The handlers must exist before LoadDir, because Add attaches them to each loaded
            // record. No one can have subscribed yet, so records loaded here raise onRecordAdded
            // to no listener.
            changeHandler = new TrainingRecord.TrainingRecordAction(record_onChange);
            deleteHandler = new TrainingRecord.TrainingRecordAction(record_onDelete);
            LoadDir();
        }

        /// <summary>
        /// Load all records in directory and append them in list
        /// </summary>
        protected void LoadDir()
        {
            // Only the top level of the directory is scanned. Files for which
            // LoadTrainingRecordFromFile returns null are skipped.
            FileInfo[] files = directory.GetFiles();
            foreach (FileInfo file in files)
            {
                bool p = false;

                TrainingRecord r = TrainingRecord.LoadTrainingRecordFromFile(file.FullName);
                if(r == null)
                    continue;

                // A record is skipped if a listed record already has the same path, compared
                // without regard to case. This is a linear scan for each file, so loading n files
                // costs on the order of n squared comparisons.
                foreach (TrainingRecord z in this)
                {
                    if (z.FilePath.ToLower().CompareTo(file.FullName.ToLower()) == 0)
                    {
                        p = true;
                        break;
                    }
                }

                if (p)
                    continue;


                Add(r);
            }
        }

        /// <summary>
        /// return record stored in given file
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public TrainingRecord GetRecordByFilePath(string filePath)
        {
            // A null or empty path returns null without scanning.
            if (filePath == null || filePath.Length == 0)
                return null;

            foreach(TrainingRecord r in this)
            {
                // Both sides are lowercased, so paths that differ only in letter case match.
                // Records with no path are passed over.
                if(r.FilePath != null && filePath.ToLower().CompareTo(r.FilePath.ToLower()) == 0)
                    return r;
            }

            return null;
        }

        /// <summary>
        /// add record
        /// </summary>
        /// <param name="r"></param>
        public virtual void Add(TrainingRecord r)
        {
            // If Contains already reports the record, nothing happens: there is no second entry,
            // no second subscription and no event.
            if (Contains(r))
                return;

            // This method hides List.Add rather than overriding it, so records added through a
            // List<TrainingRecord> reference skip the subscriptions and the event.
            base.Add(r);

            r.onChange += changeHandler;
            r.onDelete += deleteHandler;

            if (onRecordAddedHandler != null)
                onRecordAddedHandler(r);
        }

        /// <summary>
        /// deleting record
        /// </summary>
        /// <param name="rec"></param>
        private void record_onDelete(TrainingRecord rec)
        {
            // Called from a record's onDelete. Going through Remove detaches the handlers and
            // raises onRecordRemoved.
            if (!Contains(rec))
                return;

            Remove(rec);
        }


        /// <summary>
        /// remove record
        /// </summary>
        /// <param name="r"></param>
        public bool Remove(TrainingRecord r)
        {
            if (!Contains(r))
                return false;


            // The entry is removed before the handlers are detached and the event is raised, so a
            // removal handler already sees the list without the record.
            base.Remove(r);

            r.onChange -= changeHandler;
            r.onDelete -= deleteHandler;

            if (onRecordRemovedHandler != null)
                onRecordRemovedHandler(r);

            return true;
        }

        /// <summary>
        /// clear list
        /// </summary>
        public void Clear()
        {
            // Records are copied out first because base.Clear empties the list. The loop below
            // still needs them to detach handlers and to raise one onRecordRemoved per record, all
            // after the list is already empty.
            TrainingRecord[] p = new TrainingRecord[Count];
            CopyTo(p, 0);

            base.Clear();

            foreach (TrainingRecord r in p)
            {
                r.onChange -= changeHandler;
                r.onDelete -= deleteHandler;

                if (onRecordRemovedHandler != null)
                    onRecordRemovedHandler(r);
            }
        }

        /// <summary>
        /// removeat
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt(int index)
        {
            // Only the upper bound is checked, so an index at or past Count is ignored instead of
            // throwing.
            if (index < Count)
                Remove(this[index]);
        }

        /// <summary>
        /// on record change handler
        /// </summary>
        /// <param name="rec"></param>
        private void record_onChange(TrainingRecord rec)
        {
            // The change is passed on with the same record, and only if someone has subscribed.
            if (onRecordChangedHandler != null)
                onRecordChangedHandler(rec);
        }
    }
}
