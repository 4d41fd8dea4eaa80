using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml.Serialization;

namespace Data.Track
{
    /// <summary>
    /// List of records that indicates wchich was the fastest/shortest/slowest.... on track
    /// </summary>
    public class TrackRecordList : List<trackRecord>
    {
        private Track track = null;
        private TrackEvent lstOnUpdate;


        /// <summary>
        /// Track witch this records are related to
        /// </summary>
        [XmlIgnore]
        public Track Track
        {
            get { return track; }
        }

        /// <summary>
        /// Time of last update of this record...
        /// </summary>
        DateTime lstUpdate = DateTime.MinValue;

        /// <summary>
        /// Return time from last recors update...
        /// </summary>
        [XmlIgnore]
        public TimeSpan TimeLenght
        {
            get
            {
                // A negative span means the clock was moved back; the stamp is reset so later
                // calls measure from now instead of returning a negative age.
                TimeSpan span = DateTime.Now.Subtract(lstUpdate);
                if (span.TotalSeconds < 0)
                {
                    lstUpdate = DateTime.Now;
                    span = TimeSpan.Zero;
                }
                return span;
            }
        }

        /// <summary>
        /// Constructor...
        /// </summary>
        public TrackRecordList()
        {
            track = null;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="t"></param>
        public TrackRecordList(Track t)
        {
            track = t;
        }

        /// <summary>
        /// Update records list...
        /// </summary>
        /// <param name="lst"></param>
        public void Update(TrackRecordList lst)
        {
            // Replaces the whole contents with the given list, then stamps the time, and raises
            // the event last so handlers see the new records and the new time.
            Clear();
            AddRange(lst);
            lstUpdate = DateTime.Now;
            // Handlers receive the owning track, which is null for lists built by the
            // parameterless constructor, including every list made by LoadFromString.
            if (lstOnUpdate != null)
                lstOnUpdate(track);
        }

        /// <summary>
        ///  On records update event
        ///
        // additions and removals are free-threaded
        /// </summary>
        public event TrackEvent OnUpdate
        {
            add
            {
                TrackEvent prevHandler;
                TrackEvent newHandler;
                do
                {
                    // Lock-free subscribe: retry until no other thread changed the delegate
                    // between the read and the swap, so no concurrent add or remove is lost.
                    prevHandler = this.lstOnUpdate;
                    newHandler = (TrackEvent)System.Delegate.Combine(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref this.lstOnUpdate, newHandler, prevHandler) != prevHandler);
            }
            remove
            {
                TrackEvent prevHandler;
                TrackEvent newHandler;
                do
                {
                    prevHandler = this.lstOnUpdate;
                    newHandler = (TrackEvent)System.Delegate.Remove(prevHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref this.lstOnUpdate, newHandler, prevHandler) != prevHandler);
            }
        }


        /// <summary>
        /// Serialize record lsit to string
        /// </summary>
        /// <returns></returns>
        public string SaveToString()
        {
            StringBuilder builder = new StringBuilder();
            try
            {
                using (StringWriter sr = new StringWriter(builder))
                {
                    // Serializes the list items only; the track, the update time and the handlers
                    // are not part of the output.
                    XmlSerializer sl = new XmlSerializer(typeof(TrackRecordList));
                    sl.Serialize(sr, this);
                }
                return builder.ToString();
            }
            catch (Exception ex)
            {
                Program.ProgramError(ex);
                return null;
            }
        }

        /// <summary>
        /// Deserialize data from string
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static TrackRecordList LoadFromString(string str)
        {
            try
            {
                using (StringReader sr = new StringReader(str))
                {
                    XmlSerializer sl = new XmlSerializer(typeof(TrackRecordList));
                    object obj = sl.Deserialize(sr);
                    TrackRecordList ret = obj as TrackRecordList;
                    return ret;
                }
            }
            catch 
            {                
                // A failed parse returns null without reporting, so callers must check the result.
                return null;
            }
        }

    }

    /// <summary>
    /// Sorting one list of records base on length
    /// </summary>
    public class TrackResordSorter : IComparer<trackRecord>
    {
        public int Compare(trackRecord a, trackRecord b)
        {
            // Orders by Lenght ascending; a null record on either side throws.
            return a.Lenght.CompareTo(b.Lenght);
        }
    }
}
