/*
 * Holds a list of section profiles in the old format, reads and writes it as XML, and converts it
 * to the new SectionsProfileList. Loading runs LoadFromFile, then LoadFromString, then
 * XmlSerializer, and LoadFromFile turns every failure into null. Saving runs Save, then
 * SaveToFile, then SaveToString, and failures become null or false. DefaultSectionsList reads a
 * file next to the program and, when that yields nothing, builds eight built-in profiles.
 * ConvertToNew maps each old item's mode-specific fields into the generic Value1 and Value2.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using Data;
using System.Runtime.CompilerServices;
using Data.Record;

namespace Training.Section
{
	/// <summary>
	/// Třída pro uložení profilu tréninku.
	/// </summary>
	public class SectionsProfileList_Old : List<SectionsProfile_Old>
	{
		#region --- Constructor ---

		/// <summary>
		/// XmlSerializer needs a public parameterless constructor to rebuild the list on load.
		/// </summary>
		public SectionsProfileList_Old()
		{

		}

		#endregion

        #region --- Methods ---

        /// <summary>
        /// Builds a new list with one new profile per old one, in order, and leaves the old list
        /// unchanged. Values land in Value1 and Value2 by mode, which is how SectionsTraining reads
        /// them back.
        /// </summary>
        public SectionsProfileList ConvertToNew()
        {
           SectionsProfileList prfList = new SectionsProfileList();
            SectionsProfile tmpProf;
            SectionsListItem prfItem;
            
            foreach (SectionsProfile_Old oldProf in this)
            {
                tmpProf = new SectionsProfile(oldProf.SectionsMode);
                tmpProf.Name = oldProf.Name;
                foreach (SectionProfileMediaInfo info in oldProf.Media)
                    tmpProf.Media.Add(info);
					// Runs once per profile, because the media foreach above covers only the
					// single Add line.
					tmpProf.Description = oldProf.Description;
                foreach (SectionsListItem_Old oldItem in oldProf.Sections)
                {
                    prfItem = new SectionsListItem();
                    prfItem.Lenght = oldItem.Lenght;

                    // Example: a running item with Slope 5 and Speed 15 becomes Value1 5 and
                    // Value2 15. cardioZone items, and any mode not listed, keep only their
                    // length.
                    switch (oldProf.SectionsMode)
                    {
                        case SectionControlType.power:
                            prfItem.Value1 = oldItem.Power;
                            break;
                        case SectionControlType.powerWeight:
                            prfItem.Value1 = oldItem.PowerPerKg;
                            break;
                        case SectionControlType.running:
                            prfItem.Value1 = oldItem.Slope;
                            prfItem.Value2 = oldItem.Speed;
                            break;
                        case SectionControlType.cardio:
                            prfItem.Value1 = oldItem.HeartRate;
                            break;
                        case SectionControlType.cardioZone:
                            break;
                    }

                    tmpProf.Sections.Add(prfItem);
                }

                prfList.Add(tmpProf);
            }
            return prfList;
        }
		/// <summary>
		/// Any parse error comes back as an ApplicationException that wraps the original exception.
		/// </summary>
		public static SectionsProfileList_Old LoadFromString(String s)
		{
			// načte XML			
			try
			{
				StringReader sr = new StringReader(s);
				XmlSerializer xs = new XmlSerializer(typeof(SectionsProfileList_Old));
				Object o = xs.Deserialize(sr);
				sr.Close();
				return o as SectionsProfileList_Old;
			}
			catch (Exception ex)
			{
				throw new ApplicationException("deserialization error in LoadSectionsProfileListFromString", ex);
			}

		}
		/// <summary>
		/// Reads the file as UTF-8. A missing file, a read error and a wrapped deserialization
		/// error all give null, so callers cannot tell them apart.
		/// </summary>
		public static SectionsProfileList_Old LoadFromFile(String file)
		{
			// načte XML


			try
			{
				String s = File.ReadAllText(file, Encoding.UTF8);
				SectionsProfileList_Old sp = LoadFromString(s);
				return sp;
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// Overwrites the file. SaveToString returns null on failure; the file is then left
		/// untouched and this returns false.
		/// </summary>
		public bool SaveToFile(FileInfo file)
		{
			try
			{
				String s = SaveToString();
				if (s == null)
					return false;
				using (FileStream fw = new FileStream(file.FullName, FileMode.Create, FileAccess.Write))
				using (StreamWriter sw = new StreamWriter(fw))
				{
					sw.Write(s);
				}
				return true;
			}
			catch (Exception)
			{
				// Errors while opening or writing the file are reported only as this false.
				return false;
			}
		}
		/// <summary>
		/// Serializes the whole list into memory first, so SaveToFile opens the file only after
		/// serialization has succeeded; null means serialization failed.
		/// </summary>
		public String SaveToString()
		{
			StringBuilder sb = new StringBuilder();
			try
			{
				using (StringWriter sw = new StringWriter(sb))
				{
					XmlSerializer xs = new XmlSerializer(typeof(SectionsProfileList_Old));
					xs.Serialize(sw, this);
				}
				return sb.ToString();
			}
			catch (Exception)
			{
				return null;


			}
		}
		/// <summary>
		/// Synchronized locks on this instance, so two Save calls on the same list run one after
		/// another. The file name is appended to GetDataPath() with no separator, so that path must
		/// end with one. The bool returned by SaveToFile is dropped.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void Save()
		{
			FileInfo finfo = new FileInfo(Utils.GetDataPath() + "SectionsProfiles.xml");
			SaveToFile(finfo);
		}

		

		/// <summary>
		/// Builds a fresh list on every get. It reads SectionsProfiles.xml from the program's base
		/// directory, not from the data path that Save writes to.
		/// </summary>
		static public SectionsProfileList_Old DefaultSectionsList
		{
			get
			{
				SectionsProfileList_Old spl = null;
				
				// načte ho z adresare s programem
				try
				{
					FileInfo file = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + @"SectionsProfiles.xml");
					if (file.Exists)
						spl = LoadFromFile(file.FullName);

				}
				catch
				{}
				
				// Reached when the file is absent, unreadable or deserializes to null. The
				// fallback holds eight profiles, two each for power, power per kilo, running and
				// cardio, and each has three sections.
				if (spl == null)
				{
					spl = new SectionsProfileList_Old();

					SectionsProfile_Old sp1 = new SectionsProfile_Old(SectionControlType.power);
					SectionsListItem_Old sli11 = new SectionsListItem_Old();
					SectionsListItem_Old sli12 = new SectionsListItem_Old();
					SectionsListItem_Old sli13 = new SectionsListItem_Old();

					sp1.Name = "Default";
					sli11.Lenght = 60;
					sli12.Lenght = 60;
					sli13.Lenght = 60;
					sli11.Power = 100;
					sli12.Power = 200;
					sli13.Power = 100;
					// Only this first default profile is locked.
					sp1.Locked = true;
					sp1.Sections.Add(sli11);
					sp1.Sections.Add(sli12);
					sp1.Sections.Add(sli13);


					spl.Add(sp1);

					// Fresh objects are needed here because the previous profile and its items are
					// already in spl, and reusing them would change the stored ones.
					sp1 = new SectionsProfile_Old(SectionControlType.power);
					sli11 = new SectionsListItem_Old();
					sli12 = new SectionsListItem_Old();
					sli13 = new SectionsListItem_Old();

					sp1.Name = "Default 2";
					sli11.Lenght = 90;
					sli12.Lenght = 40;
					sli13.Lenght = 115;
					sli11.Power = 50;
					sli12.Power = 240;
					sli13.Power = 180;
					sp1.Sections.Add(sli11);
					sp1.Sections.Add(sli12);
					sp1.Sections.Add(sli13);


					spl.Add(sp1);


					
					SectionsProfile_Old sp3 = new SectionsProfile_Old(SectionControlType.powerWeight);
					sli11 = new SectionsListItem_Old();
					sli12 = new SectionsListItem_Old();
					sli13 = new SectionsListItem_Old();

					sp3.Name = "Default WatPerKg 1";
					sli11.Lenght = 60;
					sli12.Lenght = 60;
					sli13.Lenght = 60;
					sli11.PowerPerKg = 1.1;
					sli12.PowerPerKg = 2.5;
					sli13.PowerPerKg = 3.8;
					
					sp3.Sections.Add(sli11);
					sp3.Sections.Add(sli12);
					sp3.Sections.Add(sli13);

					spl.Add(sp3);

					sp3 = new SectionsProfile_Old(SectionControlType.powerWeight);
					sli11 = new SectionsListItem_Old();
					sli12 = new SectionsListItem_Old();
					sli13 = new SectionsListItem_Old();

					sp3.Name = "Default WatPerKg 2";
					sli11.Lenght = 60;
					sli12.Lenght = 120;
					sli13.Lenght = 52;
					sli11.PowerPerKg = 3.1;
					sli12.PowerPerKg = 3.2;
					sli13.PowerPerKg = 4.1;

					sp3.Sections.Add(sli11);
					sp3.Sections.Add(sli12);
					sp3.Sections.Add(sli13);

					spl.Add(sp3);


					SectionsProfile_Old sp2 = new SectionsProfile_Old(SectionControlType.running);
					sli11 = new SectionsListItem_Old();
					sli12 = new SectionsListItem_Old();
					sli13 = new SectionsListItem_Old();

					sp2.Name = "DefaultSpeed";
					sli11.Lenght = 60;
					sli12.Lenght = 60;
					sli13.Lenght = 60;
					// On conversion, Speed and Slope become Value2 and Value1; SectionsTraining
					// labels them kph and %.
					sli11.Speed = 10;
					sli12.Speed = 15;
					sli13.Speed = 20;
					sli11.Slope = 1;
					sli12.Slope = 5;
					sli13.Slope = 7;
					sp2.Sections.Add(sli11);
					sp2.Sections.Add(sli12);
					sp2.Sections.Add(sli13);

					spl.Add(sp2);

					sp2 = new SectionsProfile_Old(SectionControlType.running);
					sli11 = new SectionsListItem_Old();
					sli12 = new SectionsListItem_Old();
					sli13 = new SectionsListItem_Old();

					sp2.Name = "DefaultSpeed 2";
					sli11.Lenght = 60;
					sli12.Lenght = 60;
					sli13.Lenght = 60;
					sli11.Speed = 10;
					sli12.Speed = 15;
					sli13.Speed = 20;
					sli11.Slope = 5;
					sli12.Slope = 10;
					sli13.Slope = 8;
					sp2.Sections.Add(sli11);
					sp2.Sections.Add(sli12);
					sp2.Sections.Add(sli13);

					spl.Add(sp2);

					SectionsProfile_Old sp4 = new SectionsProfile_Old(SectionControlType.cardio);
					sli11 = new SectionsListItem_Old();
					sli12 = new SectionsListItem_Old();
					sli13 = new SectionsListItem_Old();

					sp4.Name = "DefaultCardio 1";
					sli11.Lenght = 60;
					sli12.Lenght = 80;
					sli13.Lenght = 150;
					// In cardio mode the heart rate becomes Value1, the target bpm that
					// SectionsTraining steers towards.
					sli11.HeartRate = 120;
					sli12.HeartRate = 140;
					sli13.HeartRate = 160;
					sp4.Sections.Add(sli11);
					sp4.Sections.Add(sli12);
					sp4.Sections.Add(sli13);

					spl.Add(sp4);

					sp4 = new SectionsProfile_Old(SectionControlType.cardio);
					sli11 = new SectionsListItem_Old();
					sli12 = new SectionsListItem_Old();
					sli13 = new SectionsListItem_Old();

					sp4.Name = "DefaultCardio 2";
					sli11.Lenght = 50;
					sli12.Lenght = 80;
					sli13.Lenght = 50;
					sli11.HeartRate = 150;
					sli12.HeartRate = 130;
					sli13.HeartRate = 110;
					sp4.Sections.Add(sli11);
					sp4.Sections.Add(sli12);
					sp4.Sections.Add(sli13);

					spl.Add(sp4);
				}
				return spl;
			}
		}
		
		#endregion
	}
}
