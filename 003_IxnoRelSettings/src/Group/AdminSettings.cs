/*
 * Holds admin options that XmlSerializer reads from and writes to a config file. The file's name
 * is the program's first command-line argument with ".Admin.Config" appended, combined with the
 * current directory. LoadSecurityConfig returns null when that file is absent. MakeDefault writes
 * a file with history size 0 and image clearing set to never.
 */
using IxnoRel.Primitives;
using System;
using System.IO;
using System.Xml.Serialization;

namespace IxnoRel.Settings.Group
{
  public class AdminSettings
  {
    [XmlElement]
    public bool UseAdminSettings { get; set; }

    [XmlElement]
    public int HistorySize { get; set; }

    [XmlElement]
    public ImageClearTimeOuts ImageClearTimeOuts { get; set; }

    public AdminSettings()
    {
      UseAdminSettings = false;
      HistorySize = 0;
      ImageClearTimeOuts = ImageClearTimeOuts.Never;
    }

    private static string GetAdminConfigFileName
    {
      get
      {
        // Element 0 of the arguments is the program path. When that path is rooted, Path.Combine
        // ignores the current directory and returns it unchanged.
        string commandLine = Environment.GetCommandLineArgs()[0];
        commandLine += ".Admin.Config";
        return Path.Combine(Environment.CurrentDirectory, commandLine);
      }
    }

    public static AdminSettings LoadSecurityConfig()
    {
      if (!File.Exists(GetAdminConfigFileName))
      {
        return null;
      }

      XmlSerializer xSzer = new XmlSerializer(typeof(AdminSettings));
      using (StreamReader reader = new StreamReader(GetAdminConfigFileName))
      {
        return (AdminSettings)xSzer.Deserialize(reader);
      }
    }
    public static void SaveDefaultAdminConfig(AdminSettings item)
    {
      XmlSerializer xSzer = new XmlSerializer(typeof(AdminSettings));
      TextWriter writer = new StreamWriter(GetAdminConfigFileName);
      xSzer.Serialize(writer, item);
      writer.Close();
    }
    public static void MakeDefault()
    {
      // Unlike the parameterless constructor, which leaves UseAdminSettings false, the default
      // file sets it to true.
      SaveDefaultAdminConfig(new AdminSettings { HistorySize = 0, ImageClearTimeOuts = ImageClearTimeOuts.Never, UseAdminSettings = true });
    }
  }
  //AdminSettings
}
