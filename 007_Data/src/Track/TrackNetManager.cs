/*
 * Keeps the track and country information received from the network and saves it as a TracksList
 * XML document in nettracks.xml. Each entry is linked to the local track with the same GID by
 * setting that track's NetInfo. Update replaces everything with a downloaded set, while
 * UpdateTracks merges one in by GID, and both relink local tracks and raise OnUpdate. The local
 * tracks manager comes only from the one-argument constructor, so an instance built by the
 * serializer holds data but links nothing. Update time and update flags are not serialized and
 * start unset after a load.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using System.Net.Json;
using System.Xml.Serialization;
using System.Windows.Forms;


#endregion

namespace Data.Track
{
	[XmlType("TracksList")]
	public class TrackNetManager
	{
		[XmlIgnore()]
		public TracksManager LocalTracksForUpdating
		{
			get { return manager; }
		}

		List<TrackNetInfo> tracks = new List<TrackNetInfo>(); // posledný update tracku
		List<CountryNetInfo> countries = new List<CountryNetInfo>();
		
		TracksManager manager; // manager of tracks ktory sa updatuje
		bool updated;
		DateTime updateTime = DateTime.MinValue;
		bool lastUpdateBig;

		public TrackNetManager()
		{
		}

		public TrackNetManager(TracksManager m)
		{
			this.manager = m;
		}

		public static TrackNetManager LoadFromFile(FileInfo file)
		{
			if (!file.Exists)
				return null;
			// A parse error comes back as null through LoadFromString, but an error while reading
			// the file is not caught here.
			return TrackNetManager.LoadFromString(File.ReadAllText(file.FullName));
		}

		public static TrackNetManager LoadFromString(string str)
		{
			try
			{
				using (StringReader sr = new StringReader(str))
				{
					XmlSerializer xml = new XmlSerializer(typeof(TrackNetManager));
					object obj = xml.Deserialize(sr);
					return obj as TrackNetManager;
				}
			}
			catch (Exception e)
			{
				Program.ProgramError(e);
				return null;
			}
		}

		public string SaveToString()
		{
			StringBuilder sb = new StringBuilder();
			try
			{
				using (StringWriter _str = new StringWriter(sb))
				{
					XmlSerializer xml = new XmlSerializer(typeof(TrackNetManager));
					xml.Serialize(_str, this);
				}
				return sb.ToString();
			}
			catch (Exception e)
			{
				Program.ProgramError(e);
				return null;
			}
		}

		public void Save()
		{
			SaveToFile(new FileInfo(Utils.GetDataPath() + "nettracks.xml"));
		}

		public bool SaveToFile(FileInfo file)
		{
			try
			{
				string xmlText = this.SaveToString();
				if (xmlText == null)
					return false;
				using (FileStream fs = new FileStream(file.FullName, FileMode.Create, FileAccess.Write))
				{
					using (StreamWriter sw = new StreamWriter(fs))
					{
						sw.Write(xmlText);
					}
				}
				return true;
			}
			catch (Exception e)
			{
				Program.ProgramError(new ApplicationException("Error during saving trackNetList into file", e));
				return false;
			}

		}

		public void RemoveTrackByID(int trackID)
		{
			foreach (TrackNetInfo i in tracks)
			{
				// Removes only the first entry with that GID. The break also ends the loop before
				// the changed list is enumerated again, which would throw.
				if (i.GID == trackID)
				{
					tracks.Remove(i);
					break;
				}
			}
		}

		public TrackNetInfo GetTrackByID(int trackID)
		{
			foreach (TrackNetInfo i in tracks)
			{
				if (i.GID == trackID)
					return i;
			}
			return null;
		}

		public event TrackNetManagerAction OnUpdate;

		public void ClearUpdateInfo()
		{
			updated = false;
			updateTime = DateTime.MinValue;
		}

		public void FillUpdateInfo()
		{
			updated = true;
			updateTime = DateTime.Now;
		}

		public void UpdateTracks(TrackNetManager data)
		{
			List<TrackNetInfo> missingTracks = new List<TrackNetInfo>();
			missingTracks.AddRange(data.Tracks);
            // Merges by GID: for each incoming entry, the first stored entry with the same GID is
            // removed, and then all incoming entries are appended. Replaced tracks therefore move
            // to the end, and unmatched old ones stay. Unlike Update, this leaves countries,
            // update time and flags untouched.
            foreach (TrackNetInfo lclTrack in data.tracks)
            {
                    for (int i = 0; i < tracks.Count; i++)
                    {
                            TrackNetInfo tr = tracks[i];
                            if (tr.GID == lclTrack.GID)
                            {
                                    tracks.RemoveAt(i);
                                    break;
                            }

                    }
            }
			tracks.AddRange(data.tracks);
			if (manager != null)
			{
				// Only tracks in the incoming set are relinked. A local track whose entry was
				// absent keeps its previous NetInfo.
				foreach (TrackNetInfo t in data.Tracks)
				{
					foreach (Track lclTrk in manager)
					{
						if (lclTrk.GID.CompareTo(t.GID) == 0)
						{
							lclTrk.NetInfo = t;
							break;
						}
					}
				}
			}
			if (OnUpdate != null)
				OnUpdate(this);

		}

		[XmlIgnore()]
		public bool IsUpdated
		{
			get
			{
				return updated;
			}
		}

		public void Update(TrackNetManager data)
		{
			// A null download still counts as a finished update: the time and flags are set and
			// OnUpdate fires, but the stored lists stay as they were.
			if (data == null)
			{
				lastUpdateBig = true;
				updated = true;
				updateTime = DateTime.Now;
				if (OnUpdate != null)
					OnUpdate(this);
				return;
			}
			
			
			
			lastUpdateBig = true;

			if (manager != null)
			{
				// unlink all tracks
				foreach (Track trk in manager)
				{
					trk.NetInfo = null;
				}
			}

			countries.Clear();
			tracks.Clear();

			countries.AddRange(data.countries);
			updated = true;
			updateTime = DateTime.Now;

			if (manager != null)
			{
				foreach (TrackNetInfo trkInfo in data.Tracks)
				{
					foreach (Track t in manager)
					{
						// Each incoming entry links to the first local track with an equal GID.
						// Local tracks without a match stay unlinked.
						if (t.GID.CompareTo(trkInfo.GID) == 0)
						{
							t.NetInfo = trkInfo;
							break;
						}
					}
				}
				tracks.AddRange(data.Tracks);
			}
			else
				tracks.AddRange(data.Tracks);
			if (OnUpdate != null)
				OnUpdate(this);
		}

		[XmlIgnore()]
		public TimeSpan UpdateAge
		{
			get
			{
				// Before any update, updateTime is MinValue, so the age is huge. A negative age
				// means the clock went back; updateTime is then reset to now and zero is returned,
				// so reading this property can change state.
				TimeSpan ts = DateTime.Now.Subtract(updateTime);
				if (ts.TotalSeconds < 0)
				{
					/// zmenili sa nastavenia casu v pocitaci ktory spracoval tracky a udpate je v buducnosti! ?
					updateTime = DateTime.Now;
					ts = TimeSpan.Zero;
				}
				return ts;
			}
		}

		[XmlArray()]
		public List<TrackNetInfo> Tracks
		{
			get
			{
				return tracks;
			}
		}

		[XmlArray()]
		public List<CountryNetInfo> Countries
		{
			get
			{
				return countries;
			}
		}

		[XmlIgnore()]
		public bool GoogleNeedUpdate
		{
			get
			{
				// Set true by every Update call, including the null case, and cleared only through
				// this setter.
				return lastUpdateBig;
			}
			set
			{
				lastUpdateBig = value;
			}
		}
	}
}
