/*
 * Keeps a versioned settings object as one named section of an XML profile file. The public Load
 * and Save open the file in a buffered scope and pass it to virtual overloads, which derived
 * classes extend to read or write their own entries. Failures are logged and returned as false
 * rather than thrown.
 */
using System;
using static TELSALIA.Logic.OS.Culture;
using GalretiaLog;

using AMS.Profile;

namespace IxnoRel.Primitives
{
	public abstract class XmlProfileBase
	{
		protected const string entryVersion = "Version";
		protected const string entryCreationTime = "Creation Time";

		public XmlProfileBase(int version, string section)
		{
			Version = version;
			Section = section;
		}

		public XmlProfileBase(XmlProfileBase copy)
		{
			Version = copy.Version;
			Section = copy.Section;
		}

		public XmlProfileBase(string file, string section)
		{
			Section = section;
			// Version stays 0 if loading fails.
			Load(file);
		}

		public string FileName { get; private set; }

		protected string Section { get; private set; }
		protected int Version { get; private set; }

		protected static bool IsProfile(string file, string section)
		{
			try
			{
				var profile = new AMS.Profile.Xml(file);
				using (profile.Buffer(true))
					return profile.HasSection(section);
			}
			catch (Exception ex)
			{	// file exists but not valid XML (may even be another format)
				Log.WriteLine(Log.Level.Error, $"Error opening xml profile ({file}). Exception: ({ex.Message})");
				return false;
			}
		}

		public bool Load(string file) => AsNeutral(() =>
		{
			try
			{
				// FileName is assigned before opening, so it holds the path even when loading
				// fails.
				FileName = file;
				var profile = new AMS.Profile.Xml(file);
				using (profile.Buffer(true))
				{
					profile.GetSectionNames();
					return Load(profile);
				}
			}
			catch (Exception ex)
			{   // file not found...
				Log.WriteLine(Log.Level.Error, $"Error opening xml profile ({file}). Exception: ({ex.Message})");
				return false;
			}
		});
		protected virtual bool Load(IReadOnlyProfile profile)
		{
			// A missing Version entry reads as 0.
			Version = profile.GetValue(Section, entryVersion, 0);
			return true;
		}

		public bool Save(string file) => AsNeutral(() =>
		{
			try
			{
				var profile = new AMS.Profile.Xml(file);
				using (profile.Buffer(true))
				{
					// Clearing the section first drops any entry that the Save overloads no longer
					// write.
					profile.RemoveSection(Section);
					return Save(profile);
				}
			}
			catch (Exception ex)
			{	// file exists but not valid XML (may even be another format)
				Log.WriteLine(Log.Level.Error, $"Error opening xml profile ({file}). Exception: ({ex.Message})");
				return false;
			}
		});
		protected virtual bool Save(IProfile profile)
		{
			profile.SetValue(Section, entryVersion, Version);
			// Rewritten with the local time on every save, so it records the latest save.
			profile.SetValue(Section, entryCreationTime, DateTime.Now);
			return true;
		}
	}
}
