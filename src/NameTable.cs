using System.Collections.Generic;
using System.Xml;
using System;

namespace ramen
{
	/// <summary>
	/// When you define things in ramen, you don't always want to see the cryptic unfriendlyName
	/// instead, you want to see the much easier to comprehend friendly version
	/// 
	/// these tables are also useful in storing visibility or disabled items
	/// </summary>
	class NameTable
	{
		/// <summary>
		/// Keys are unfriendly names, values are friendly names; "" means no friendly name has been
		/// set yet.
		/// </summary>
		SortedList<string, string> nameTable = new SortedList<string, string>();
		bool isDirty;

		internal SortedList<string, string> GetNameTable()
		{
			return nameTable;
		}

		/// <summary>
		/// indexer
		/// </summary>
		internal string this[string key]
		{
			get { return nameTable[key]; }
			set { nameTable[key] = value; }
		}

		/// <summary>
		/// has this been modified since being loaded or since the last save?
		/// </summary>
		internal bool IsDirty
		{
			get { return isDirty; }
			set { isDirty = value; }
		}

		/// <summary>
		/// wipes out any existing table and loads it with data read from the reader.
		/// </summary>
		/// <param name="reader"></param>
		internal void ReadFromXML(XmlReader reader)
		{
			//if reading from the xml file definition tag, move to start of array first
			reader.ReadToFollowing("name");

			while (reader.Name == "name")
			{
				XmlReader entryReader = reader.ReadSubtree();

				//move into subtree and pass over "entry"
				entryReader.Read();
				// Two reads get past the subtree root and onto the "unfriendly" element;
				// ReadElementString expects "unfriendly" and then "friendly" in that order.
				entryReader.Read();

				//read what is left of subtree as strings
				string unfriendlyName = entryReader.ReadElementString("unfriendly");
				string friendlyName = entryReader.ReadElementString("friendly");

				//stop reading from subtree, we're going to use existing reader to get more entries
				entryReader.Close();

				//put the read name & value in the list
				nameTable[unfriendlyName] = friendlyName;

				//go to next entry
				reader.ReadToFollowing("name");
			}

			// Closes the caller's reader as well, so it cannot be reused after loading.
			reader.Close();
		}

		internal void WriteToXML(XmlWriter writer)
		{
			Console.WriteLine("NameTable.SaveToXML");
			writer.WriteStartElement("names");
			foreach (KeyValuePair<string, string> kvp in nameTable)
			{
				writer.WriteStartElement("name");
				writer.WriteElementString("unfriendly", kvp.Key);
				writer.WriteElementString("friendly", kvp.Value);
				writer.WriteEndElement(); //entry
			}
			writer.WriteEndElement(); //"names"
			// Marks the table clean only because it was written; flushing and closing the writer
			// are left to the caller.
			isDirty = false;
		}

		internal void Clear()
		{
			Console.WriteLine("NameTable.Clear");
			nameTable.Clear();
			isDirty = false;
		}

		#region Public Functions

		/// <summary>
		/// this is the old way for naming things - leaving for legacy compatability
		/// </summary>
		/// <param name="unfriendlyName"></param>
		/// <returns></returns>
		public string GetFriendlyName(string unfriendlyName)
		{
			// Throws KeyNotFoundException for an unknown name, unlike GetDisplayName.
			return nameTable[unfriendlyName];
		}

		/// <summary>
		/// since the nametable mechanism doesn't create the nametable entries
		/// until they are read or renamed, we need to check value against null or "" and return unfriendly name if the case.
		/// </summary>
		/// <param name="unfriendlyName"></param>
		/// <returns></returns>
		public string GetDisplayName(string unfriendlyName)
		{
			string friendlyName;
			nameTable.TryGetValue(unfriendlyName, out friendlyName);
			// Both a missing key and an empty value fall back to the unfriendly name.
			if (friendlyName == null || friendlyName == "")
			{
				return unfriendlyName; //we don't have a nicer name, so show it the icky way.
			}
			return friendlyName;
		}

		/// <summary>
		/// Add the given unfriendly entry to Disabled nametable, if it's not there already.
		/// </summary>
		/// <param name="p"></param>
		internal void AddEntryIfUnique(string p)
		{
			if (!nameTable.ContainsKey(p))
			{
				// The empty value marks the entry as known but not yet renamed.
				this.nameTable.Add(p, "");
				IsDirty = true;
			}
		}


		/// <summary>
		/// Find and delete the entry that contains the given unfriendlyname.  
		/// Looking for entries pointing to the name is a much less common operation than vice-versa, and thus less optimized.
		/// </summary>
		/// <param name="unfriendly"></param>
		internal void DeleteEntry(string unfriendly)
		{
			nameTable.Remove(unfriendly);
			// Marked dirty even if the key was not present.
			IsDirty = true;
		}

		/// <summary>
		/// Given a friendly name, retrieve any nametable entries that match it.  Basically, the user is asking for a nametable lookup from any unfriendly names.
		/// Not an optimized operation, because it scans the whole table.
		/// </summary>
		/// <param name="friendly"></param>
		/// <returns></returns>
		internal List<string> GetUnfriendlyNames(string friendly)
		{
			List<string> matches = new List<string>();
			foreach (KeyValuePair<string, string> kvp in nameTable)
			{
				if (kvp.Value == friendly)
				{
					matches.Add(kvp.Key);
				}
			}
			return matches;
		}

		/// <summary>
		/// Check to see if the given item has an entry in the table.
		/// </summary>
		/// <param name="unfriendly"></param>
		/// <returns></returns>
		internal FRIENDLINESS GetFriendliness(string unfriendly)
		{
			// Throws KeyNotFoundException if the name has never been added.
			if (nameTable[unfriendly] != "")
			{
				return FRIENDLINESS.FRIENDLY;
			}
			else
			{
				return FRIENDLINESS.UNFRIENDLY;
			}
		}
		#endregion //Public Functions
	}
}
