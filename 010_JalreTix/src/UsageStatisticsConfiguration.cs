/*
 * Keeps the participation setting and an identifying Guid in one lazily created instance and
 * persists them as CUSConfiguration.xml in the folder given to SetOutputPath. SetOutputPath has to
 * come first, because ReadData and WriteData both build the file name from it. ReadData loads the
 * file, and if the file is missing, unreadable or deserializes to null, it resets the data to
 * defaults, assigns a new Guid and writes the result out. The static setters change only memory
 * until WriteData runs.
 */
namespace JalreTix
{
	using System;
	using System.Xml.Serialization;
	using TELSALIA.Logic.IO.FileSystem;
	using System.IO;

	public class UsageStatisticsConfiguration
	{
		static UsageStatisticsConfiguration configurationSingleton = null;
		private string OutputPath = "";
		/// <summary>
		/// Edition lives on the instance rather than in ConfigurationData, so WriteData never saves
		/// it.
		/// </summary>
		public string Edition { get; set; }

		[XmlRoot(ElementName = "ConfigurationData", IsNullable = false)]
		public class UsageStatisticsConfigurationData
		{
			public int Participation;
			public Guid CusGuid = Guid.Empty;
		}

		UsageStatisticsConfigurationData ConfigurationData = new UsageStatisticsConfigurationData();

		internal static UsageStatisticsConfiguration ConfigurationSingleton
		{
			get
			{
				if (configurationSingleton == null)
					configurationSingleton = new UsageStatisticsConfiguration();

				return configurationSingleton;
			}
		}

		public static CusParticipation Participation
		{
			get
			{
				// The stored int is cast straight to CusParticipation, so a number from the file
				// comes back as whichever enum value it equals.
				return (CusParticipation)(ConfigurationSingleton.ConfigurationData.Participation);
			}
			set
			{
				ConfigurationSingleton.ConfigurationData.Participation = (int)value;
			}
		}

		public static Guid CusGuid
		{
			get
			{
				return ConfigurationSingleton.ConfigurationData.CusGuid;
			}
			set
			{
				ConfigurationSingleton.ConfigurationData.CusGuid = value;
			}
		}

		public static bool SetOutputPath(String path)
		{
			ConfigurationSingleton.OutputPath = path;
			return true;
		}

		public static void SetEdition(string edition)
		{
			ConfigurationSingleton.Edition = edition;
		}

		private static readonly object singletonLock = new object();
		public static bool ReadData()
		{
			lock (singletonLock)
			{
				try
				{
					var outputFile = ConfigurationSingleton.GetOutputFileName();

					if (File.Exists(outputFile))
					{
						var reader = new StreamReader(outputFile);
						var xmlContents = reader.ReadToEnd();
						reader.Close();

						// DeserializeObject returns null on any failure, and the null check below
						// turns that into a reset to defaults.
						ConfigurationSingleton.ConfigurationData = (UsageStatisticsConfigurationData)Helpers.DeserializeObject(xmlContents, typeof(UsageStatisticsConfigurationData));
					}
					else
					{
						// file does not exist
						ConfigurationSingleton.ConfigurationData = null;
					}
				}
				catch (Exception e)
				{
					Helpers.LogError(e);
					ConfigurationSingleton.ConfigurationData = null;
				}

				// file does not exist or configuration data is null (may have been deserialized to null)
				if (ConfigurationSingleton.ConfigurationData == null)
				{
					// write data so that the directory gets created and the configuration file is initialized to a default state
					ConfigurationSingleton.ConfigurationData = new UsageStatisticsConfigurationData();
					UsageStatisticsConfiguration.CusGuid = Guid.NewGuid();
					// WriteData takes singletonLock again, but C# locks are re-entrant on the same
					// thread, so this call inside the held lock does not deadlock.
					UsageStatisticsConfiguration.WriteData();
				}

				// Returns true on every path, including when the default write fails.
				return true;
			}
		}

		public static bool WriteData()
		{
			lock (singletonLock)
			{
				try
				{
					var xmlizedString = Helpers.SerializeObject(ConfigurationSingleton.ConfigurationData, typeof(UsageStatisticsConfigurationData));
					var writer = new StreamWriter(ConfigurationSingleton.GetOutputFileName());
					writer.Write(xmlizedString);
					writer.Close();
				}
				catch (Exception e)
				{
					Helpers.LogError(e);
					// False only when opening or writing the file throws.
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Creates the folder before returning the path, so ReadData and WriteData can open the
		/// file without creating the directory themselves.
		/// </summary>
		private String GetOutputFileName()
		{
			// create directory if it doesn't exist yet
			FileUtility.CreateFolder(OutputPath, true);

			// return filename including directory
			return Path.Combine(OutputPath, "CUSConfiguration.xml");
		}
	}
}
