/*
 * Holds one recorded training session and stores it as XML files in data-path folders chosen by
 * store type. A record holds per-attribute sample series, sections, splits and summary values such
 * as sport, distance, ascent and race time. Loading runs file text or a stream through
 * XmlSerializer. Saving refreshes each sample's indexes, serializes the record to a string and
 * writes it as UTF-8 under a generated file name. A static serializationActive flag is raised
 * around every serializer run and around the one FilePath assignment, which the FilePath setter
 * demands. Many setters and every sample add, change or remove raise onChange, and Delete raises
 * onDelete only after the file is gone.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;

using Data.Track;
#endregion

namespace Data.Record
{
	public class TrainingRecord
	{
		string userNick;
		DateTime start = DateTime.MinValue;
		/// <summary>
		/// Selects the folder GetRecordFolder returns: Root is the Records folder itself, and the
		/// others are its ToSend, Sent and ErrSent subfolders.
		/// </summary>
		public enum TrainingRecordStoreType : int { Root, OutBox, SentItems, ErrorItems }
		string filePath;
		int trackID;
		int workoutID;
		bool trackRec;
		int trackRate;
		protected TrainingRecordSamplesManager manager;
		Sport sport = Sport.Unknown;
		int energy;
		int workKJ;
		string deviceName;
		double dist;
		TimeSpan raceTime = TimeSpan.Zero;
		TimeSpan raceTimeUnOffical = TimeSpan.Zero;

		double ascent;
		double descent;
		string name;
		/// <summary>
		/// Starts at -1, so a record whose XML lacks the NetRaceID element keeps -1 after loading.
		/// </summary>
		int raceID = -1;
		bool passage;
		string trackGeoHash;
		int timeZone;
		/// <summary>
		/// Starts at -1, but CalculationVersion clamps reads to 0, so an unset or negative version
		/// is reported and serialized as 0.
		/// </summary>
		int calculationVesrion=-1;
		int fitnessID;

		/// <summary>
		/// Not serialized, yet its integer value becomes part of the file name that Save generates.
		/// </summary>
		RecordSendErrorReason sendErr = RecordSendErrorReason.Unknown;

		public TrainingRecord()
		{
			manager = new TrainingRecordSamplesManager();
			sections = new List<TrainingRecordSection>();
			// The current UTC reading is stamped as local so that subtracting it from DateTime.Now
			// leaves the local UTC offset. At UTC+2, 14:00 minus 12:00 gives 2. Rounding to whole
			// hours turns +5:30 into 6.
			DateTime utcNow = DateTime.UtcNow;
			DateTime utcAsLocal = new DateTime(utcNow.Year, utcNow.Month, utcNow.Day, utcNow.Hour, utcNow.Minute, utcNow.Second, utcNow.Millisecond, DateTimeKind.Local);
			timeZone = (int)System.Math.Round(DateTime.Now.Subtract(utcAsLocal).TotalHours);
			// Sample add, change and remove events are forwarded as this record's onChange, so
			// listeners can subscribe to the record alone.
			manager.onSampleAdded += new TrainingRecordSample.TrainingRecordSampleAction(manager_Change);
			manager.onSampleChanged += new TrainingRecordSample.TrainingRecordSampleAction(manager_Change);
			manager.onSampleRemoved += new TrainingRecordSample.TrainingRecordSampleAction(manager_Change);
		}

		void manager_Change(TrainingRecordSample s)
		{
			if (onChange != null)
				onChange(this);
		}

		[XmlIgnore()]
		public RecordSendErrorReason SendErrorReason
		{
			get { return sendErr; }
			set { sendErr = value; }
		}

		[XmlElement()]
		public int FitnessID
		{
			get { return fitnessID; }
			set { fitnessID = value; }
		}

		[XmlElement("GPSHash")]
		public string TrackGeometryHash
		{
			get { return trackGeoHash; }
			set { trackGeoHash = value; }
		}

		[XmlElement("trainingName")]
		public string TrainingName
		{
			get { return name; }
			set { name = value; }
		}

		[XmlElement("CalcVersion")]
		public int CalculationVersion
		{
			get { return System.Math.Max(calculationVesrion,0); }
			set { calculationVesrion = value; }
		}

		[XmlElement()]
		public int WorkKJ
		{
			get
			{
				return workKJ;
			}
			set
			{
				workKJ = value;
			}
		}

		[XmlElement()]
		public int NetRaceID
		{
			get
			{
				return raceID;
			}
			set
			{
				raceID = value;
			}
		}

		[XmlElement()]
		public int TimeZone
		{
			get
			{
				return timeZone;
			}
			set
			{
				timeZone = value;
			}
		}

		/// <summary>
		/// RecordSport and SportID serialize the same field, so on load the element read later
		/// decides the sport. Only this setter raises onChange.
		/// </summary>
		[XmlElement("Sport")]
		public Sport RecordSport
		{
			get
			{
				return sport;
			}
			set
			{
				sport = value;
				if (onChange != null)
					onChange(this);
			}
		}

		[XmlElement()]
		public int SportID
		{
			get
			{
				return (int)sport;
			}
			set
			{
				sport = (Sport)value;
			}
		}

		public TrainingRecordUserProfileStatistic GetProfileStatic(Data.User.TrainingProfile prof)
		{
			return new TrainingRecordUserProfileStatistic(this, prof);
		}

		[XmlElement("passage")]
		public bool TrackPassage
		{
			get
			{
				return passage;
			}
			set
			{
				passage = value;
				if (onChange != null)
					onChange(this);
			}
		}

		[XmlElement("ascent")]
		public double RecordAscent
		{
			get
			{
				return ascent;
			}
			set
			{
				ascent = value;
				if (onChange != null)
					onChange(this);
			}
		}

		[XmlElement("descent")]
		public double RecordDecent
		{
			get
			{
				return descent;
			}
			set
			{
				descent = value;
				if (onChange != null)
					onChange(this);
			}
		}


		[XmlElement("device")]
		public string DeviceName
		{
			get
			{
				return deviceName;
			}
			set
			{
				deviceName = value;
				if (onChange != null)
					onChange(this);

			}
		}

		[XmlIgnore()]
		public TimeSpan RaceTime
		{
			get
			{
				return raceTime;
			}
			set
			{
				// Setting the official time also overwrites the unofficial one, so a separate
				// unofficial time has to be set after this, not before.
				raceTimeUnOffical = value;
				raceTime = value;
				if (onChange != null)
					onChange(this);
			}
		}

		/// <summary>
		/// The unofficial time is never written to XML. After a load it equals racetime, because
		/// RaceTimeInSeconds copies it.
		/// </summary>
		[XmlIgnore()]
		public TimeSpan UnofficalRaceTime
		{
			get
			{
				return raceTimeUnOffical;
			}
			set
			{
				raceTimeUnOffical = value;
				if (onChange != null)
					onChange(this);
			}
		}

		[XmlIgnore()]
		public double UnOfficialRaceTimeInSeconds
		{
			get { return raceTimeUnOffical.TotalSeconds; }
			set
			{
				raceTimeUnOffical = TimeSpan.FromSeconds(value);
			}
		}

		[XmlElement("racetime")]
		public double RaceTimeInSeconds
		{
			get { return raceTime.TotalSeconds; }
			// Used by the serializer. Loading racetime overwrites any unofficial time set earlier
			// and raises no onChange.
			set
			{
    			    raceTime = TimeSpan.FromSeconds(value);
			    raceTimeUnOffical = raceTime;
			}
		}

		[XmlElement("kj")]
		public int Energy
		{
			get
			{
				return energy;
			}
			set
			{
			        energy = value;
			}
		}

		[XmlElement("trackrate")]
		public int TrackRating
		{
			get
			{
				return trackRate;
			}
			set
			{
				// While the static flag is up, any value is stored, even outside 1 to 5; outside
				// that window such values are ignored without notice. An in-range value is stored
				// and raises onChange either way. For example, 7 read from XML stays 7, but 7 set
				// by code keeps the old rating.
				if (SerializationActive)
					trackRate = value;
				if ((value < 1) || (value > 5))
					return;
				trackRate = value;
				if (onChange != null)
					onChange(this);
			}
		}

		[XmlElement("trackrec")]
		public bool TrackRecord
		{
			get
			{
				return trackRec;
			}
			set
			{
				trackRec = value;
				if (onChange != null)
					onChange(this);
			}
		}

		[XmlElement("track")]
		public int TrackID
		{
			get
			{
				return trackID;
			}
			set
			{
				trackID = value;
				if (onChange != null)
					onChange(this);
			}
		}

		[XmlElement("workoutid")]
		public int WorkoutID
		{
			get
			{
				return workoutID;
			}
			set
			{
				workoutID = value;
				if (onChange != null)
					onChange(this);
			}
		}

		[XmlIgnore()]
		public string FilePath
		{
			get
			{
				return filePath;
			}
			set
			{
				// Writable only while the static flag is up. LoadTrainingRecordFromFile raises it
				// just for this assignment, and Save and SaveAs change the field directly.
				if (!serializationActive)
					throw new ApplicationException("This property can set only serializer !!!");
				filePath = value;
			}
		}

		[XmlElement("user")]
		public string UserNick
		{
			get
			{
				return userNick;
			}
			set
			{
				userNick = value;
				if (onChange != null)
					onChange(this);
			}
		}

		[XmlElement("start")]
		public DateTime RecordStart
		{
			get
			{
				return start;
			}
			set
			{
				// Drops milliseconds and stamps the kind as Local without converting. A UTC value
				// of 10:00:00.750 becomes local 10:00:00, and those wall-clock digits go into the
				// file name in Save.
				start = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, DateTimeKind.Local);
			}
		}

		[XmlElement("dist")]
		public double RecordDistance
		{
			get
			{
				return dist;
			}
			set
			{
				dist = value;
				if (onChange != null)
					onChange(this);
			}
		}

		[XmlIgnore()]
		public TimeSpan RecordLengh
		{
			get
			{
				// The result is the longest span any sample covers: its interval in ms divided by
				// 1000, times its value count. For example, 1000 ms × 3600 values gives 3600 s and
				// 500 ms × 5000 values gives 2500 s, so the result is one hour. With no samples
				// the result is zero.
				double maxLenSeconds = 0;
				foreach (TrainingRecordSample s in manager)
				{

					// means to computer max possible length of training
					double _tmpValue = ((double)s.SamplingInterval / 1000.0 * (double)s.Values.Count);
					if (maxLenSeconds < _tmpValue)
						maxLenSeconds = _tmpValue;
				}
				return TimeSpan.FromSeconds(maxLenSeconds);
			}
		}

		/// <summary>
		/// The flag is shared by all records, not kept per instance. While it is up, the FilePath
		/// and TrackRating setters act in serializer mode on every record.
		/// </summary>
		static bool serializationActive = false;

		public static bool SerializationActive
		{
			get
			{
				return serializationActive;
			}
		}

		[XmlArray("samples")]
		public TrainingRecordSamplesManager Samples
		{
			get
			{
				return manager;
			}
		}

		public static TrainingRecord LoadTrainingRecordFromString(string s)
		{
			if (!s.Contains("<"))
				throw new Exception("bad format");
			// Any text before the first '<' is cut off so the serializer starts at markup, and
			// text with no '<' at all is rejected.
			if (s.StartsWith("<") == false)
				s = s.Substring(s.IndexOf("<"));
			try
			{
				using (StringReader sr = new StringReader(s))
				{
					XmlSerializer xml = new XmlSerializer(typeof(TrainingRecord));
					serializationActive = true;
					object obj = xml.Deserialize(sr);
					serializationActive = false;
					return obj as TrainingRecord;
				}
			}
			catch (Exception e)
			{
                            // The flag is lowered before rethrowing so that a failed load does not
                            // leave every record's setters in serializer mode.
                            serializationActive = false;
                            // chyba pri nacitanie z XML radsej hodime to hore
                            throw e;
			}
		}

		public static TrainingRecord LoadTrainingRecordFromStream(Stream strm)
		{
			try
			{
                            XmlSerializer xml = new XmlSerializer(typeof(TrainingRecord));
                            serializationActive = true;
			    object obj = xml.Deserialize(strm);
			    serializationActive = false;
			    return obj as TrainingRecord;
			}
			catch (Exception e)
			{
                            // Same flag reset as in the string loader, but the error is wrapped,
                            // with its message appended to a fixed prefix.
                            serializationActive = false;
                            // chyba pri nacitanie z XML radsej hodime to hore
			    throw new ApplicationException("deserialization error in LoadTrainingRecordFromStream" + e.Message, e);
			}
		}		

		public static TrainingRecord LoadTrainingRecordFromFile(string file)
		{
			try
			{
				// Any failure in reading or parsing is reported through Program.ProgramError and
				// becomes a null return, so callers test for null instead of catching.
				string xml = File.ReadAllText(file, System.Text.Encoding.UTF8);
				TrainingRecord rec = LoadTrainingRecordFromString(xml);
				if (rec != null)
				{
					// FilePath is not part of the XML, so it is restored here from the source file
					// name, inside the flag window its setter requires.
					serializationActive = true;
					rec.FilePath = file;
					serializationActive = false;
				}
				return rec;
			}
			catch (Exception e)
			{
				Program.ProgramError(e);
				return null;
			}
		}

		public delegate void TrainingRecordAction(TrainingRecord rec);
		public event TrainingRecordAction onChange;
		public event TrainingRecordAction onDelete;

		List<TrackRecordSplit> splitTimes = new List<TrackRecordSplit>();

		[XmlArray()]
		public List<TrackRecordSplit> Splits
		{
			get
			{
				return splitTimes;
			}
		}

		public string SaveToString()
		{
			StringBuilder sb = new StringBuilder();
            try
			{
				// update indexes of samples
				serializationActive = true;
				// Each sample's UpdateIndexes runs with the flag raised, before the serializer
				// reads the samples.
				foreach (TrainingRecordSample s in this.Samples)
				{
					s.UpdateIndexes();
				}
				serializationActive = false;

				using (StringWriter _str = new StringWriter(sb))
				{
					XmlSerializer xml = new XmlSerializer(typeof(TrainingRecord));
					serializationActive = true;
					xml.Serialize(_str, this);
					serializationActive = false;
				}
				return sb.ToString();
			}
			catch (Exception e)
			{
				// On failure the flag is lowered, the error reported and null returned. SaveToFile
				// treats null as nothing to write.
				serializationActive = false;
				Program.ProgramError(e);
				return null;
			}
		}

		[XmlArray()]
		public List<TrainingRecordSection> Sections
		{
			get
			{
				return sections;
			}
		}

		List<TrainingRecordSection> sections = new List<TrainingRecordSection>();

		public static string GetRecordFolder(TrainingRecordStoreType storeType)
		{
			// Each path is the subfolder text appended directly to Utils.GetDataPath(). An enum
			// value outside the four cases yields null.
			switch (storeType)
			{
				case TrainingRecordStoreType.OutBox:
					return Utils.GetDataPath() + @"Records\ToSend";
				case TrainingRecordStoreType.ErrorItems:
					return Utils.GetDataPath() + @"Records\ErrSent";
				case TrainingRecordStoreType.SentItems:
					return Utils.GetDataPath() + @"Records\Sent";
				case TrainingRecordStoreType.Root:
					return Utils.GetDataPath() + @"Records";
			}

			return null;
		}

		public void Save(TrainingRecordStoreType storeType)
		{
			// A name is generated only when no path is set. Once set, later saves overwrite the
			// same file whatever storeType is passed.
			if (String.IsNullOrEmpty(filePath))
			{
				// toto chceme lebo record nikdy nesmie byt prekopirovany, ked sa mu z nejakeho dovod nastavi filepath
				// pre record vytvori novy nazov suboru

				filePath = TrainingRecord.GetRecordFolder(storeType) + @"\" + String.Format(@"rec_{0}_{1:yyyy-MM-dd_HH-mm}_{2}.xml", userNick, start, (int)sendErr);
				int x = 1;

				// On a clash, a counter starting at 1 is appended, giving ..._<error>_1.xml, then
				// _2 and so on, until no file with that name exists.
				while (File.Exists(filePath))
				{
					filePath = @TrainingRecord.GetRecordFolder(storeType) + @"\" + string.Format("rec_{0}_{1:yyyy-MM-dd_HH-mm_}{2}_{3}.xml", userNick, start, (int)sendErr, x);
					x++;
				}
			}
			// SaveToFile opens with FileMode.Create, so an existing file at this path is
			// overwritten.
			SaveToFile(new FileInfo(filePath));
		}

		public void SaveAs(TrainingRecordStoreType storeType)
		{
			// Clearing the path forces a fresh name in the target folder. The file at the old path
			// stays where it is.
			filePath = null;
			Save(storeType);
		}

		public void Delete()
		{
			// Without a path there is nothing to delete. A failed delete is swallowed and onDelete
			// is not raised. After success filePath still holds the old path, so a later Save
			// writes the file there again.
			if (String.IsNullOrEmpty(filePath))
				return;
			try
			{
				File.Delete(filePath);
			}
			catch
			{
				return;
			}

			if (onDelete != null)
				this.onDelete(this);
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
					// With Encoding.UTF8, StreamWriter emits a byte-order mark.
					// LoadTrainingRecordFromFile reads with UTF-8 and gets the text without it.
					using (StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.UTF8))
					{
						sw.Write(xmlText);
					}
				}
				return true;
			}
			catch (Exception e)
			{
				Program.ProgramError(new ApplicationException("Error during saving TrainingRecord into file", e));
				return false;
			}
		}

		public void TrimByAtribute(RecordAtributeType atr, double trimValue)
		{
			TrainingRecordSample s = this.Samples.GetSampleByAtribute(atr);
			// Does nothing when no sample has the requested attribute.
			if (s == null)
				return;

			// describe trim values
			while ((s.Values.Count > 0) && (s.Values[0].RecordValue == trimValue))
			{
				s.Values.RemoveAt(0);
				foreach (TrainingRecordSample _tmpSample in this.Samples)
					if ((_tmpSample != s) && (_tmpSample.Values.Count > s.Values.Count))
						_tmpSample.Values.RemoveAt(0);
			}

			// Same walk from the end: trailing trimValue entries go, and longer samples lose their
			// last value in step.
			while ((s.Values.Count > 0) && (s.Values[s.Values.Count - 1].RecordValue == trimValue))
			{
				s.Values.RemoveAt(s.Values.Count - 1);
				foreach (TrainingRecordSample _tmpSample in this.Samples)
					if ((_tmpSample != s) && (_tmpSample.Values.Count > s.Values.Count))
						_tmpSample.Values.RemoveAt(_tmpSample.Values.Count - 1);
			}

		}
		
	}
}
