/*
 * Holds a media file path and a start time, and plays the file as a sound through MCI command
 * strings. Setting StartTime notifies onChange subscribers; setting FilePath notifies nobody. Only
 * the path and start time are serialised and cloned. The play alias in playKeyName is runtime
 * state: PlaySound opens it, and Close or IsPlaying releases it once playback has stopped.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace Training.Section
{
    /// <summary>
    /// Handler type for onChange; it is given the object whose start time changed.
    /// </summary>
    public delegate void SectionProfileMediaStartUpInfoAction(SectionProfileMediaStartUpInfo inf);

    public class SectionProfileMediaStartUpInfo
    {
        SectionProfileMediaStartUpInfoAction changeHandler;
        double startTime;
        string path;
        string playKeyName;

        /// <summary>
        /// Add and remove use a compare-and-swap loop: they combine or remove against a snapshot
        /// and retry if another thread replaced changeHandler in the meantime, so concurrent
        /// subscriptions are not lost.
        /// </summary>
        public event SectionProfileMediaStartUpInfoAction onChange
        {
            add
            {
                SectionProfileMediaStartUpInfoAction t;
                SectionProfileMediaStartUpInfoAction targetPointer;

                targetPointer = changeHandler;
                do
                {
                    t = targetPointer;
                    SectionProfileMediaStartUpInfoAction newpointer = (SectionProfileMediaStartUpInfoAction)Delegate.Combine(t, value);
                    targetPointer = System.Threading.Interlocked.CompareExchange(ref changeHandler, newpointer, t);
                }
                while (targetPointer != t);
            }
            remove
            {
                SectionProfileMediaStartUpInfoAction t;
                SectionProfileMediaStartUpInfoAction targetPointer;

                targetPointer = changeHandler;
                do
                {
                    t = targetPointer;
                    SectionProfileMediaStartUpInfoAction newpointer = (SectionProfileMediaStartUpInfoAction)Delegate.Remove(t, value);
                    targetPointer = System.Threading.Interlocked.CompareExchange(ref changeHandler, newpointer, t);
                }
                while (targetPointer != t);
            }
        }

        [XmlElement]
        public double StartTime
        {
            get { return startTime; }
            set { startTime = value;
            // Raised on every set, even when the value is unchanged; during Clone it fires on the
            // new object, which has no subscribers yet.
            if (changeHandler != null) changeHandler(this);
            }
        }

        [XmlElement]
        public string FilePath
        {
            get { return path; }
            set { path = value; }
        }

        /// <summary>
        /// Copies only the path and start time; the clone starts with no handlers and no open
        /// alias.
        /// </summary>
        public SectionProfileMediaStartUpInfo Clone()
        {
            SectionProfileMediaStartUpInfo r = new SectionProfileMediaStartUpInfo();
            r.FilePath = FilePath;
            r.StartTime = StartTime;
            return r;
        }

        /// <summary>
        /// Closes any earlier alias first so MCI devices do not pile up, then opens the file under
        /// a new alias and plays it.
        /// </summary>
        public void PlaySound()
        {
            System.Text.StringBuilder buff = new StringBuilder();
            
            if (playKeyName != null)
            {
                MCI.mciSendString(string.Format("close {0}",playKeyName), buff, 0, IntPtr.Zero);
                playKeyName = null;
            }

            // Each play gets a fresh alias built from mediaid and the value MCI.GetPlayID returns.
            playKeyName = string.Format("mediaid{0}",MCI.GetPlayID());
            // The path is quoted so that spaces in it survive MCI's command parsing.
            MCI.mciSendString(string.Format("open wavefile \"{0}\" alias {1}", path,playKeyName), buff, 0, IntPtr.Zero);
            MCI.mciSendString(string.Format("play {0}", playKeyName), buff, 0, IntPtr.Zero);
        }

        public void Close()
        {
            // Goes through IsPlaying, which already closes an alias whose playback has ended, so
            // playKeyName is null after Close in both cases.
            if(IsPlaying)
            {
                StringBuilder buff = new StringBuilder();
                MCI.mciSendString(string.Format("close {0}", playKeyName), buff, 0, IntPtr.Zero);
                playKeyName = null;
            }
        }

        /// <summary>
        /// XmlIgnore keeps this runtime status out of serialised data.
        /// </summary>
        [XmlIgnore]
        public bool IsPlaying
        {
            get
            {
                if (playKeyName == null) return false;
                
                System.Text.StringBuilder strb = new StringBuilder(100);
                // Any reply without "playing", including an empty one, closes the alias and
                // returns false, so reading this property can release the device.
                MCI.mciSendString(string.Format("status {0} mode", playKeyName), strb, 100, IntPtr.Zero);
    
                if (strb.ToString().ToLower().Contains("playing") == false)
                {
                    StringBuilder buff = new StringBuilder();
                    MCI.mciSendString(string.Format("close {0}", playKeyName), buff, 0, IntPtr.Zero);
                    playKeyName = null;
                    return false;
                }
                return true;    
            }
        }
    }
}
