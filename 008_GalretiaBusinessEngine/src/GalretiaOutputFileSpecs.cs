using System;
using System.Collections.Generic;

using CTXPROPERTYINTERFACESCOMPLib;

using Galretia.BusinessEngine.ImageIoWrapper;
using Galretia.BusinessEngine.TaskEngineWrapper;


namespace Galretia.BusinessEngine
{
  /// <summary>
  /// Ths class encapsulates the services for examining and changing the properties which
  /// are connected with the setup data structure ImageIOProperties.
  /// </summary>
  public class GalretiaOutputFileSpecs : GalretiaBaseSpecs
  {
    //----------------------- attributes ------------------------------
    /// <summary>
    /// Legal image formats
    /// </summary>
    private System.Collections.ObjectModel.ReadOnlyCollection<string> _formats;
    private System.Collections.ObjectModel.ReadOnlyCollection<string> _formatsLocalized;
    /// <summary>
    /// Legal image file name extensions
    /// </summary>
    private System.Collections.ObjectModel.ReadOnlyCollection<string> _extensions;

    //----------------------- operations ------------------------------


    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="newTE">Task Engine object.</param>
    public GalretiaOutputFileSpecs(TaskEngine newTE)
      : base(newTE, "IMG_IO_W_") // File settings
    {
    }

    /// <summary>
    /// Clears the cached legal sets so the next property access asks the engine again.
    /// </summary>
    internal void Reset()
    {
      _formats = null;
      _formatsLocalized = null;
      _extensions = null;
    }


    /// <summary>
    /// Legal image formats
    /// </summary>
    public System.Collections.ObjectModel.ReadOnlyCollection<string> Formats
    {
      get
      {
        if (_formats == null)
          _formats = GetPropertyLegalSet<string>("IMG_IO_W_Format", false);
        return _formats;
      }
    }

    /// <summary>
    /// Legal image formats
    /// </summary>
    public System.Collections.ObjectModel.ReadOnlyCollection<string> FormatsLocalized
    {
      get
      {
        if (_formatsLocalized == null)
          _formatsLocalized = GetPropertyLegalSet<string>("IMG_IO_W_Format", true);
        return _formatsLocalized;
      }
    }

    /// <summary>
    /// Legal image extensions
    /// </summary>
    public System.Collections.ObjectModel.ReadOnlyCollection<string> Extensions
    {
      get
      {
        if (_extensions == null)
          _extensions = GetPropertyLegalSet<string>("IMG_IO_W_Extension", false);
        return _extensions;
      }
    }

    /// <summary>
    /// Returns properties names associated with this data structure.
    /// This method shall be invoked in order to support generic iteration over properties.
    /// </summary>
    /// <returns>The names of all the setup properties.</returns>
    public List<string> GetAdvancedFilePropertyNames()
    {
      List<string> finishes = GetPropertyNames();
      List<string> filteredFinishes = new List<string>();
      foreach(string name in finishes)
      {
        // These names are handled outside the advanced file settings, so they are left out of this
        // list. The comparison ignores case.
        if (!(name.Equals("IMG_IO_W_ColorDepth", StringComparison.OrdinalIgnoreCase) ||
          name.Equals("IMG_IO_W_Extension", StringComparison.OrdinalIgnoreCase) ||
          name.Equals("IMG_IO_W_Format", StringComparison.OrdinalIgnoreCase) ||
          name.Equals("IMG_IO_W_FileName", StringComparison.OrdinalIgnoreCase) ||
          name.Equals("IMG_IO_W_EMBEDDED_ICC", StringComparison.OrdinalIgnoreCase) ||
          name.Equals("IMG_IO_W_TIF_Description", StringComparison.OrdinalIgnoreCase)))
        {
          filteredFinishes.Add(name);
        }
      }

      return filteredFinishes;
    }
  }
}
