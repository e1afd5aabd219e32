/*
 * Holds a persisted upload queue: JobList is a list of Job records that XmlSerializer reads from
 * and writes back to one XML file, whose path is kept in Filename but not written into the file
 * itself.
 */
namespace TELSALIA.Logic.IO.Cloud.UploadQueue
{
	using System;
	using System.Collections.Generic;
	using System.Xml;
	using System.Xml.Serialization;

	using BelmetorCloud;

	public class JobList
	{
		public JobList()
		{
			Jobs = new List<Job>();
		}

		public List<Job> Jobs { get; set; }

		[XmlIgnore]
		public string Filename { get; set; }

		/// <summary>
		/// Throws if the file is missing or is not valid XML; Filename is set after deserialization
		/// because it is not stored in the file.
		/// </summary>
		public static JobList Create(string filename)
		{
			using (XmlReader reader = XmlReader.Create(filename))
			{
				XmlSerializer ser    = new XmlSerializer(typeof(JobList));
				JobList       result = ser.Deserialize(reader) as JobList;
				result.Filename = filename;
				return result;
			}
		}

		public void Save()
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;

			using (XmlWriter writer = XmlWriter.Create(Filename, settings))
			{
				XmlSerializer ser = new XmlSerializer(typeof(JobList));
				ser.Serialize(writer, this);
			}
		}
	}

	public class Job
	{
		/// <summary>
		/// XmlSerializer calls this constructor before applying the file's values, so these
		/// defaults fill any element the file lacks.
		/// </summary>
		public Job()
		{
			LocalPath    = "";
			Destination  = OneDestinationType.Dropbox;
			DeleteLocal  = false;
			Tenant       = "";
			Workspace    = 0;
			Item         = 0;
			Tries        = 0;
			Timestamp    = DateTime.UtcNow;
		}

		public string             LocalPath   { get; set; }
		public OneDestinationType Destination { get; set; }
		public bool               DeleteLocal { get; set; }
		public string             Tenant      { get; set; }
		public int                Workspace   { get; set; }
		public int                Item        { get; set; }
		public int                Tries       { get; set; }
		public DateTime           Timestamp   { get; set; }
	}
}
