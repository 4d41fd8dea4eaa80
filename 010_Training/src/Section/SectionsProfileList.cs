using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using Data;
using Data.User;

namespace Training.Section
{
	public class SectionsProfileList: List<SectionsProfile>
	{
		private User user;
		/// <summary>
		/// Set when the stored file could not be read, so Save leaves that file as it is.
		/// </summary>
		private bool keepStoredFile = false;
		/// <summary>
		/// Per-user cache keyed by GID, shared by all instances; a list loaded once is returned on
		/// every later call for that user.
		/// </summary>
		private static Dictionary<int, SectionsProfileList> preloadedLists = new Dictionary<int, SectionsProfileList>();

		public SectionsProfileList(): base()
		{
			user = null;
		}

		[XmlIgnore]
		public int UserID
		{
			get
			{
				if (user == null) return -1;
				return user.GID;
			}
		}

		[XmlIgnore]
		public User ListOwner
		{
			get
			{
				return user;
			}

			// Pushes the owner into every profile so the sections of each one belong to the same
			// user.
			set
			{
				user = value;
				foreach (SectionsProfile p in this)
				{
					p.Sections.User = value;
				}
			}
		}

		public SectionsProfile GetProfileByID(int prfID)
		{
			foreach (SectionsProfile p in this)
			{
				if (p.ID == prfID) return p;
			}
			return null;
		}

		public new void Add(SectionsProfile prof)
		{
			// Each added profile takes this list's current owner, which may be null.
			base.Add(prof);
			prof.Sections.User = user;
		}

		public new void Insert(int index, SectionsProfile prof)
		{
			base.Insert(index, prof);
			prof.Sections.User = this.user;
		}

		public new void AddRange(IEnumerable<SectionsProfile> collection)
		{
			foreach (SectionsProfile prof in collection)
			{
				// Goes through Add one by one so each profile gets the owner.
				this.Add(prof);
			}
		}


		/// <summary>
		/// Load SectionsProfileListFromString
		/// </summary>
		/// <param name="s">xml string</param>
		/// <returns>SectionsProfileList</returns>
		public static SectionsProfileList LoadFromString(String s)
		{
			try
			{
				String st = s;
				using (StringReader sr = new StringReader(st))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(SectionsProfileList));
					Object o = serializer.Deserialize(sr);
					return o as SectionsProfileList;
				}
			}
			catch (Exception z)
			{
				// Any parser failure is wrapped so callers see one exception type with the cause
				// inside.
				throw new ApplicationException("deserialization error in LoadSectionsProfileListFromString", z);
			}
		}

		public static SectionsProfileList LoadFromFile(String file)
		{
			try
			{
				String s = System.IO.File.ReadAllText(file, System.Text.Encoding.UTF8);
				SectionsProfileList spl = LoadFromString(s);
				return spl;
			}
			catch
			{
				// A missing, unreadable or malformed file yields null instead of an exception.
				return null;
			}
		}

		/// <summary>
		/// Save SectionsProfileList to File
		/// </summary>
		/// <param name="file">FileInfo fily</param>
		/// <returns>bool true if succes</returns>
		public bool SaveToFile(FileInfo file)
		{
			try
			{
				// FileMode.Create truncates an existing file before writing, so a failed
				// serialization returns false before the file is opened.
				String s = SaveToString();
				if (s == null)
					return false;
				using (FileStream suf = new FileStream(file.FullName, FileMode.Create, FileAccess.Write))
				{
					using (StreamWriter w = new StreamWriter(suf))
					{
						w.Write(s);
					}
				}
				return true;
			}
			catch (Exception )
			{
				return false;
			}
		}

		public String SaveToString()
		{
			StringBuilder sb = new StringBuilder();
			try
			{
				using (StringWriter sw = new StringWriter(sb))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(SectionsProfileList));
					serializer.Serialize(sw, this);
				}
				return sb.ToString();
			}
			catch (Exception)
			{
				// Returns null on a serialization failure, so callers must check for it.
				return null;
			}
		}


		public void Save()
		{
			// A list with no owner has no file name and is not saved, nor is one whose stored file
			// could not be read.
			if (user == null || keepStoredFile) return;
			FileInfo fi = new FileInfo(Utils.GetDataPath() + String.Format("Users\\SectionsProfiles_{0}.xml", user.GID));
			SaveToFile(fi);
		}

		public static SectionsProfileList GetUserWorkoutsList(User usr)
		{
			if (usr == null) return null;
			// Only users with a positive GID get a stored list.
			if (usr.GID <= 0) return null;
			if (preloadedLists.ContainsKey(usr.GID)) return preloadedLists[usr.GID];

			SectionsProfileList sl = null;
			bool loadFailed = true;
			try
			{
				FileInfo inf = new FileInfo(Utils.GetDataPath() + String.Format("Users\\SectionsProfiles_{0}.xml", usr.GID));
				if (inf.Exists)
				{
					sl = LoadFromFile(inf.FullName);
				}
				loadFailed = inf.Exists && sl == null;
			}
			catch { }
			// A missing or unreadable file gives an empty list, so the caller always gets a list
			// for a valid user. After an unreadable file Save does not write the list, so the
			// stored file is kept.
			if (sl == null)	sl = new SectionsProfileList();
			sl.ListOwner = usr;
			sl.keepStoredFile = loadFailed;
			// Added after the cache check, so each GID is stored only once.
			preloadedLists.Add(usr.GID, sl);
			return sl;
		}
	}

	/// <summary>
	/// Length-weighted statistics: each value counts in proportion to the length of its section.
	/// </summary>
	public class ProfileControlTypeStatistic
	{
		/// <summary>
		/// Start values make the first AddValue set both Maximum and Minimum; with no values they
		/// stay at these extremes.
		/// </summary>
		private double max = Double.MinValue, min = Double.MaxValue;
		private double sum = 0;
		private double cnt = 0;

		public ProfileControlTypeStatistic()
		{
		}

		internal void InitCalc()
		{
			max = Double.MinValue;
			min = Double.MaxValue;
			sum = 0;
			cnt = 0;
		}

		internal void AddValue(double val, double len)
		{
			// For values 100 over 2 and 200 over 3, sum is 800 and cnt is 5, giving an average of
			// 160.
			cnt += len;
			sum += val * len;
			if (val > max) max = val;
			if (val < min) min = val;
		}

		public double Maximum
		{
			get
			{
				return max;
			}
		}

		public double Minimum
		{
			get
			{
				return min;
			}
		}

		public double Average
		{
			get
			{
				// A zero total length gives an average of 0 rather than a division by zero.
				if (cnt <= 0) return 0;
				return sum / cnt;
			}
		}
	}
}
