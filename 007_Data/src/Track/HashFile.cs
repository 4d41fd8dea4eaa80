using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Data.Track
{
	/// <summary>
	/// Keeps one hash per plugin file, keyed by the path relative to the plugin directory, and
	/// writes them as a sequence of Hash elements.
	/// </summary>
	public class HashFile : IXmlSerializable
	{
		/// <summary>
		/// Filename of hashfile stored in all plugin directory
		/// </summary>
		public const string HASH_FILE = "hash.xml";


		/// <summary>
		/// Keys are compared case-sensitively, so the same file under a different letter case
		/// counts as a different entry.
		/// </summary>
		private Dictionary<string, byte[]> fileHashes = new Dictionary<string, byte[]>();
		/// <summary>
		/// One MD5 instance is shared by all callers; hashing from several threads at once would
		/// need a lock around it.
		/// </summary>
		private static readonly MD5 md5 = MD5.Create();
		// tweak the MD5 values to avoid problems when storing MD5 to normal strings
		private static byte[] TweakHash(byte[] hash)
		{
			// A null or empty hash is returned unchanged, so the caller gets back exactly what it
			// passed in.
			if ((hash == null) || (hash.Length <= 0)) return hash;

			// shift every byte left by one, if the lost left-bit is a one => set rightest bit to one, else to zero
			for (int i = 0; i < hash.Length; i++)
			{
				// Rotates each byte left by one bit; for example 0x81 becomes 0x03 and 0x40
				// becomes 0x80. The array is changed in place, so hashes stored before and after
				// this rule only compare equal if both were tweaked.
				byte cur = hash[i];
				if ((cur & 0x80) > 0)
					cur = (byte)(cur << 1 | 0x1);
				else
					cur = (byte)(cur << 1);
				hash[i] = cur;
			}
			return hash;
		}


		/// <summary>
		/// Computes a tweaked MD5 hash from the givenbyte array
		/// </summary>
		/// <param name="buffer">byte array with any time of data</param>
		/// <returns>tweaked MD5 hash of this data</returns>
		public static byte[] ComputeHash(byte[] buffer)
		{
			// Both overloads must apply the same tweak, or a file hashed from a buffer would never
			// match the same file hashed from a stream.
			return TweakHash(md5.ComputeHash(buffer));
		}

		/// <summary>
		/// Computes a tweaked MD5 hash from the given stream
		/// </summary>
		/// <param name="stream">stream with any time of data</param>
		/// <returns>tweaked MD5 hash of this data</returns>
		public static byte[] ComputeHash(Stream stream)
		{
			return TweakHash(md5.ComputeHash(stream));
		}
		/// <summary>
		/// Checks if both hashes are equal
		/// </summary>
		/// <param name="hash1">First hash</param>
		/// <param name="hash2">Second hash</param>
		/// <returns>true if hashes are equal</returns>
		public static bool HashesEqual(byte[] hash1, byte[] hash2)
		{
			// A missing hash never matches, not even another missing hash, so a null entry always
			// shows up as changed.
			if (hash1 == null || hash2 == null) return false;

			int length = hash1.Length;
			if (length != hash2.Length)
				return false;

			for (int i = 0; i < length; i++)
				if (hash1[i] != hash2[i])
					return false;
			return true;
		}
		/// <summary>
		/// Compares 2 hashfiles and compiles a list of added, changed and deleted entries
		/// </summary>
		/// <param name="first">Hashfiles to compare first</param>
		/// <param name="second">Hashfile to compare second</param>
		/// <param name="changed">List where to store files with changed hash (if not null refreshed of not empty)</param>
		/// <param name="added">List where to store added files (if not null refreshed of not empty)</param>
		/// <param name="removed">List where to store removed files (if not null refreshed of not empty)</param>
		public static void CompareHashFiles(HashFile first, HashFile second, ref List<string> changed, ref List<string> added, ref List<string> removed)
		{
			// The first argument is treated as the old state: a file only present there is
			// reported as removed, and one only present in the second as added.
			if (first == null) throw new ArgumentNullException("first");
			if (second == null) throw new ArgumentNullException("second");
			// Passing null lists is allowed; new lists are created and handed back through ref.
			// Lists passed in are cleared first, so results never accumulate across calls.
			if (changed == null) changed = new List<string>();
			else changed.Clear();
			if (added == null) added = new List<string>();
			else added.Clear();
			if (removed == null) removed = new List<string>();
			else removed.Clear();

			Dictionary<string, byte[]> first_hashes = first.fileHashes;
			Dictionary<string, byte[]> second_hashes = second.fileHashes;
			// Builds the union of both key sets; Contains on a list makes this quadratic in the
			// number of files.
			List<string> all_files = new List<string>(first.fileHashes.Count + second.fileHashes.Count);
			all_files.AddRange(first_hashes.Keys);
			foreach (string file in second_hashes.Keys)
				if (!all_files.Contains(file)) all_files.Add(file);

			foreach (string file in all_files)
			{
				bool file_exists_first = first_hashes.ContainsKey(file);
				bool file_exists_second = second_hashes.ContainsKey(file);

				// if file exists in both check if the hash has changed
				if (file_exists_first && file_exists_second)
				{
					if (!HashesEqual(first_hashes[file], second_hashes[file]))
						changed.Add(file);
					continue;
				}

				// else we have a new or a removed file
				if (file_exists_first) removed.Add(file);
				else if (file_exists_second) added.Add(file);
			}
		}
		/// <summary>
		/// Loads a hashfile from the given directory and returns it
		/// </summary>
		/// <param name="dir">Directory with hashfile</param>
		/// <returns>Filled instance of hashfile</returns>
		public static HashFile Load(string dir, bool showErrors)
		{
			HashFile result = null;
			// FullDirPath is expected to return the path with a trailing separator, because the
			// file name is appended without one.
			dir = Utils.FullDirPath(dir);
			if (dir == null) return null;
			string filename = dir;
			filename += HashFile.HASH_FILE;
			try
			{
				using (StreamReader sr = new StreamReader(filename))
				{
					XmlReaderSettings settings = new XmlReaderSettings();
					// DTDs are refused and no resolver is set, so the XML cannot pull in external
					// entities or other files.
					settings.DtdProcessing = DtdProcessing.Prohibit;
					settings.XmlResolver = null;
					settings.IgnoreWhitespace = true;
					using (XmlReader xr = XmlReader.Create(sr, settings))
					{
						XmlSerializer xmls = new XmlSerializer(typeof(HashFile));
						result = xmls.Deserialize(xr) as HashFile;
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure, including a missing file, gives null; the error is only shown when
				// showErrors is set.
				if (showErrors) Program.ProgramError("Error during loading file " + filename, ex);
				return null;
			}
			return result;
		}
		/// <summary>
		/// Saves the given hashfile in the given directory inside the HashFile.HASH_FILE
		/// </summary>
		/// <param name="hashFile">Hashfile to save</param>
		/// <param name="dir">Dir where to store the hashfile</param>
		/// <returns>true if succeeded</returns>
		public static bool Save(HashFile hashFile, string dir)
		{
			dir = Utils.FullDirPath(dir);
			if (dir == null) return false;
			string filename = dir;
			filename += HashFile.HASH_FILE;
			try
			{
				using (StreamWriter sw = new StreamWriter(filename))
				{
					XmlSerializer xmls = new XmlSerializer(typeof(HashFile));
					// An existing hash.xml is overwritten; on failure the file may be left partly
					// written.
					xmls.Serialize(sw, hashFile);
				}
			}
			catch (Exception ex)
			{
				Program.ProgramError("Error in saving hashfile", ex);
				return false;
			}
			return true;
		}
		/// <summary>
		/// Clears the complete file of hashes
		/// </summary>
		public void Clear()
		{
			fileHashes.Clear();
		}
		/// <summary>
		/// Clears all file starting with the given subdir
		/// </summary>
		/// <param name="subdir">Subdir to start deleting all hashes starting with</param>
		public void Clear(string subdir)
		{
			if (string.IsNullOrEmpty(subdir))
			{
				Clear();
				return;
			}
			// Adds a trailing separator so that "abc" only matches entries inside "abc\" and not
			// ones like "abcd\file".
			if (!subdir.EndsWith(Path.DirectorySeparatorChar.ToString())) subdir = subdir + Path.DirectorySeparatorChar;

			// Make a copy to avoid error during enumeration
			Dictionary<string, byte[]>.KeyCollection keyColl = fileHashes.Keys;
			int itemCount = keyColl.Count;
			// Keys are copied to an array first because removing from the dictionary while
			// enumerating its keys throws.
			String[] items = new String[itemCount];
			keyColl.CopyTo(items, 0);
			for (int i = 0; i < itemCount; i++)
			{
				if (items[i].StartsWith(subdir))
					fileHashes.Remove(items[i]);
			}
		}
		/// <summary>
		/// Gets/Sets or removes the hash for the given key which should be the filename with any relevant subdirectory from the basedir
		/// </summary>
		public byte[] this[string key]
		{
			get
			{
				byte[] hash;
				// An unknown key gives null, which HashesEqual never treats as equal to anything.
				if (fileHashes.TryGetValue(key, out hash))
					return hash;
				return null;
			}
			set
			{
				// Setting null keeps the entry with a null hash rather than removing it.
				fileHashes[key] = value;
			}
		}
		/// <summary>
		/// Adds the file in the given directory with the given relative filename
		/// </summary>
		/// <param name="dir">Directory where to find the file</param>
		/// <param name="filename">Filename realtive to the basedir</param>
		public void AddFile(string dir, string filename)
		{
			try
			{
				// dir and filename are joined directly, so dir needs its trailing separator; the
				// relative filename becomes the key.
				using (FileStream fs = new FileStream(dir + filename, FileMode.Open, FileAccess.Read))
					this[filename] = HashFile.ComputeHash(fs);
			}
			catch (Exception ex)
			{
				// A file that cannot be read is reported and skipped, leaving any earlier hash for
				// it in place.
				Program.ProgramError("Error in adding " + filename + " to hashfile", ex);
			}
		}
		/// <summary>
		/// Struct for storing one item of the hashfile
		/// </summary>
		[XmlRoot(ElementName = "Hash", Namespace = null)]
		public struct FileHashItem
		{
			private string filename;
			/// <summary>
			/// Realtive file name to the base directory of the plugin
			/// </summary>
			[XmlAttribute]
			public string Filename
			{
				get { return this.filename; }
				set { this.filename = value; }
			}

			/// <summary>
			/// As XmlText, the byte array is written as Base64 text in the element body.
			/// </summary>
			private byte[] hash;
			/// <summary>
			/// Hash itself as byte array
			/// </summary>
			[XmlText]
			public byte[] Hash
			{
				get { return this.hash; }
				set { this.hash = value; }
			}
			/// <summary>
			/// Sets the values of this item by splitting the key value pair
			/// </summary>
			/// <param name="keyVal">Keyvalupe to set to this struct</param>
			public void Set(KeyValuePair<string, byte[]> keyVal)
			{
				this.filename = keyVal.Key;
				this.hash = keyVal.Value;
			}
		}

		#region IXmlSerializable Members

		/// <summary>
		/// Allways returns null
		/// </summary>
		/// <returns>null</returns>
		public XmlSchema GetSchema() { return null; }
		/// <summary>
		/// Reades teh given xml
		/// </summary>
		/// <param name="reader">Xml reader</param>
		public void ReadXml(XmlReader reader)
		{
			HashFile.FileHashItem item = new HashFile.FileHashItem();
			XmlSerializer xmls = new XmlSerializer(typeof(FileHashItem));

			bool empty = reader.IsEmptyElement;
			reader.Read();
			// An empty root element means no hashes; the reader is already past it, so nothing
			// more is read.
			if (empty) return;

			while (reader.NodeType != XmlNodeType.EndElement)
			{
				item = (HashFile.FileHashItem)xmls.Deserialize(reader);
				// Add throws on a repeated filename, so a file listing the same name twice fails
				// to load as a whole.
				this.fileHashes.Add(item.Filename, item.Hash);
			}
			reader.ReadEndElement();
		}
		/// <summary>
		/// Writes this object as xml
		/// </summary>
		/// <param name="writer">Xml writer</param>
		public void WriteXml(XmlWriter writer)
		{
			HashFile.FileHashItem item = new HashFile.FileHashItem();
			XmlSerializer xmls = new XmlSerializer(typeof(FileHashItem));
			XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
			// The empty prefix mapping suppresses the default xsi and xsd namespace declarations
			// on every Hash element.
			ns.Add(string.Empty, string.Empty);

			foreach (KeyValuePair<string, byte[]> item_kv in this.fileHashes)
			{
				item.Set(item_kv);
				xmls.Serialize(writer, item, ns);
			}
		}
		#endregion
	}
}
