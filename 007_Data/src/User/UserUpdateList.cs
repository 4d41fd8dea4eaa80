/*
 * Records, per user name, when that user's data last changed locally and on the network, and
 * counts the users whose two times differ. UsersUpdateList is a list mirrored by a dictionary
 * keyed by user name. Its own Add, Remove and indexer keep the two in step, and the list is
 * serialized to and from XML strings. Update merges a downloaded list and stamps the sync time
 * that ListAge measures.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using System.Xml;
using System.Xml.Serialization;

#endregion

namespace Data.User
{
	public class UserUpdateInfo
	{
		[XmlAttribute("GIDS")]
		public string UserName
		{
			get
			{
				return userName;
			}
			set
			{
				userName = value;
			}
		}

		[XmlAttribute("LOC")]
		public DateTime LocalLastChange
		{
			get
			{
				return UpdateNumberLocal;
			}
			set
			{
				UpdateNumberLocal = value;
			}
		}

		[XmlAttribute("NET")]
		public DateTime InternetLastChange
		{
			get
			{
				// An unset network time reads as MinValue plus one day. Against an unset local
				// time (MinValue) the gap is 86400 s, so UsersToUpdate counts that user.
				if ( UpdateNumberNet == DateTime.MinValue)
				{
					DateTime a = DateTime.MinValue;
					return a.AddDays(1);
				} 
				return UpdateNumberNet;
			}
			set
			{
				UpdateNumberNet = value;
			}
		}
		
		DateTime UpdateNumberLocal = DateTime.MinValue;

		
		DateTime UpdateNumberNet = DateTime.MinValue;
		string userName;
	}

	public class UsersUpdateList:List<UserUpdateInfo>
	{
		protected DateTime lstSync = DateTime.MinValue;

		[XmlIgnore()]
		public TimeSpan ListAge
		{
			get
			{
				TimeSpan ts = DateTime.Now.Subtract(lstSync);
				// A negative age after a clock change resets the sync time to now and returns
				// zero.
				if (ts.TotalSeconds < 0)
				{
					lstSync = DateTime.Now;
					ts = TimeSpan.Zero;
				}
				return ts;
			}
		}

		public void InvokeRefresh()
		{
			// Resetting the sync time to MinValue makes ListAge report a huge age on its next
			// read.
			lstSync = DateTime.MinValue;
		}

		public UserUpdateInfo this[User u]
		{
			get
			{
				if (!infos.ContainsKey(u.UserName))
					return null;
				return infos[u.UserName];
			}
			set
			{
				// Assigning replaces any existing entry for the user, and assigning null only
				// removes it.
				if (infos.ContainsKey(u.UserName))
				{
					Remove(infos[u.UserName]);
					infos.Remove(u.UserName);
				}
				
				if (value != null)
				{
					Add(value);
					infos[u.UserName] = value;
				}
			}
		}

		public new void Add(UserUpdateInfo u)
		{
			// A second entry with the same user name is ignored without notice, so the first one
			// stays.
			if (infos.ContainsKey(u.UserName))
				return;
			infos.Add(u.UserName, u);
			base.Add(u);
		}

		public new bool Remove(UserUpdateInfo u)
		{
			if (!infos.ContainsKey(u.UserName))
				return false;
			infos.Remove(u.UserName);
			base.Remove(u);
			return true;
		}

		public string SaveToString()
		{
			StringBuilder sb = new StringBuilder();
			try
			{
				using (StringWriter _str = new StringWriter(sb))
				{
					XmlSerializer xml = new XmlSerializer(typeof(UsersUpdateList));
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

		public static UsersUpdateList LoadFromString(string s)
		{
			try
			{
				using (StringReader sr = new StringReader(s))
				{
					XmlSerializer xml = new XmlSerializer(typeof(UsersUpdateList));
					object obj = xml.Deserialize(sr);
					return obj as UsersUpdateList;
				}
			}
			catch (Exception)
			{
				// Any parse error yields null without being reported.
				return null;
			}
		}

		protected Dictionary<string, UserUpdateInfo> infos = new Dictionary<string, UserUpdateInfo>();

		public void Update(UsersUpdateList lst)
		{
			if (lst != null)
			{
				// Existing entries get both times copied from the incoming entry, and new names
				// are added as the incoming object itself. A null list still stamps the sync time.
				foreach (Data.User.UserUpdateInfo inf in lst)
				{
					if (infos.ContainsKey(inf.UserName))
					{
						infos[inf.UserName].LocalLastChange = inf.LocalLastChange;
						infos[inf.UserName].InternetLastChange = inf.InternetLastChange;
					}
					else
					{
						this.Add(inf);
					}
				}
			}
			lstSync = DateTime.Now;
		}

		[XmlIgnore()]
		public int UsersToUpdate
		{
			get
			{
				int count = 0;
				foreach (Data.User.UserUpdateInfo inf in this)
				{
					// A user counts when the two times differ by more than 5 s either way. For
					// example, LOC 10:00:00 with NET 10:00:04 is not counted, but NET 09:59:54 is.
					if (Math.Abs(inf.InternetLastChange.Subtract(inf.LocalLastChange).TotalSeconds) > 5)
					{
						count++;
					}
				}
				return count;
			}
		}
	}
}
