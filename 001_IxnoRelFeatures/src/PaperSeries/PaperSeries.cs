/*
 * Loads paper format profiles from XML files in three directories (user, admin and predefined) and
 * merges them by name. It publishes read-only lists of size and scale formats, with predefined
 * sizes filtered by the paper series switched on. Every reload runs SetSizeFormats, which reads
 * the disk, then SetFilteredSizeFormats, which depends on the lists that step leaves behind, and
 * then raises OnPaperSeriesUpdated. Saving, deleting, a PathsChanged event from the path group and
 * assigning EnabledPaperSeries each trigger such a refresh. Static helpers derive an output scale
 * or output size from paired formats, and snapping helpers pick paper widths and lengths from a
 * chosen series.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using IxnoRel.Primitives;
using IxnoRel.Primitives.InputOutputFormat;
using TELSALIA.Logic.IO.FileSystem;
using TELSALIA.Logic.OS;
using Log = GalretiaLog.Log;
using PathGroup = IxnoRel.Primitives.IO.PathGroup;

namespace IxnoRel.Features.PaperSeries
{
  public class PaperSeries
  {
    #region Private Members
    /// <summary>
    /// Used as the search pattern, as the file filter and as the suffix of saved and deleted files.
    /// </summary>
    private const string extension = ".xml";
    private readonly PathGroup paperSeriesPath;
    /// <summary>
    /// One list per directory as loaded, before merging; IsDeletable and the merge read these.
    /// </summary>
    private PaperSeriesGroup<List<InputOutputFormatBase>> formats;
    /// <summary>
    /// Merge of all three directories with duplicate names removed; it is not filtered by paper
    /// series, so lookups such as FindFormat see every profile.
    /// </summary>
    private List<InputOutputFormatBase> allFormats;
    /// <summary>
    /// Size entries of allFormats, also unfiltered; FindSizeFormat, GetWidthFromProfileName and the
    /// snapping methods search this list.
    /// </summary>
    private List<InputOutputFormatSize> allSizeFormats;
    /// <summary>
    /// Only keys mapped to true count as enabled; the initial empty map lets no predefined-only
    /// size through the filter.
    /// </summary>
    private Dictionary<PaperSeriesType, bool> enabledPaperSeries = new Dictionary<PaperSeriesType, bool>();

    /// <summary>
    /// Holds one value per directory. Because formats is a field rather than a property, assigning
    /// formats.User and the others changes the stored struct in place.
    /// </summary>
    private struct PaperSeriesGroup<T>
    {
      public T User { get; set; }
      public T Admin { get; set; }
      public T Predefined { get; set; }
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Loads at once so the Valid lists exist before any caller reads them, then reloads whenever
    /// the path group reports changed paths.
    /// </summary>
    public PaperSeries(PathGroup paperSeriesPath)
    {
      if (paperSeriesPath == null)
        Debugger.Break();

      this.paperSeriesPath = paperSeriesPath;

      UpdatePaperSeries();

      paperSeriesPath.PathsChanged += (_, __) => UpdatePaperSeries();
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Size formats first, then scale formats; rebuilt on every filter refresh.
    /// </summary>
    public ReadOnlyCollection<InputOutputFormatBase> ValidFormats { get; private set; }
    public ReadOnlyCollection<InputOutputFormatSize> ValidSizeFormats { get; private set; }
    public ReadOnlyCollection<InputOutputFormatScale> ValidScaleFormats { get; private set; }

    private void SetSizeFormats()
    {
      // The order matters for UnionFormats below: a user profile hides an admin or predefined
      // profile of the same name, and an admin profile hides a predefined one.
      formats.User = GetPaperSeries(paperSeriesPath.User);
      formats.Admin = GetPaperSeries(paperSeriesPath.Admin);
      formats.Predefined = GetPaperSeries(paperSeriesPath.Predefined);

      allFormats = UnionFormats(formats.User, formats.Admin, formats.Predefined);

      allSizeFormats = allFormats.Where(x => x is InputOutputFormatSize).Select(x => x as InputOutputFormatSize).ToList();
      // Scale formats come from the unfiltered merge, so the paper series filter never removes
      // one.
      ValidScaleFormats = allFormats.Where(x => x is InputOutputFormatScale).Select(x => x as InputOutputFormatScale).ToReadOnlyCollection();
    }

    private void SetFilteredSizeFormats()
    {
      var series = EnabledPaperSeries.Where(x => x.Value).Select(x => x.Key).ToList();
      // allSizeFormats holds sizes from all three groups, filtered here by their series.
      var filteredSizes = allSizeFormats.Where(x => series.Contains(x.PaperSerie)).ToList();
      // The user and admin lists go in whole before the filtered sizes, so their sizes survive
      // even when their series is disabled; in effect only sizes found in the predefined directory
      // alone can be dropped.
      var all = UnionFormats(formats.User, formats.Admin, filteredSizes);
      // Non-size entries from the user and admin lists are dropped here.
      this.ValidSizeFormats = all.Select(x => x as InputOutputFormatSize).Where(x => x != null).ToReadOnlyCollection();
      // Reads ValidScaleFormats, which SetSizeFormats sets, so that method must have run first.
      this.ValidFormats = ValidSizeFormats.Cast<InputOutputFormatBase>().Concat(ValidScaleFormats.Cast<InputOutputFormatBase>()).ToReadOnlyCollection();
    }


    /// <summary>
    /// Keeps the first entry for each name in argument order, comparing names with case-sensitive
    /// ==. Example: User [A4] and Admin [A4, A5] give [user A4, admin A5]. Each group's candidates
    /// are collected before being added, so two same-named entries inside one group both stay.
    /// </summary>
    private List<InputOutputFormatBase> UnionFormats(params IEnumerable<InputOutputFormatBase>[] items)
    {
      var res = new List<InputOutputFormatBase>();

      for (var i = 0; i < items.Length; ++i)
      {
        var partRes = items[i].Where(x => !res.Any(y => x.Name == y.Name)).ToList();
        if (partRes.Count > 0)
          res.AddRange(partRes);
      }

      return res;
    }

    /// <summary>
    /// Assigning refilters and raises the update event; changing entries of the returned dictionary
    /// in place does not, until UpdateFilteredPaperSeries is called. The assigned value must not be
    /// null, as the filter enumerates it.
    /// </summary>
    public Dictionary<PaperSeriesType, bool> EnabledPaperSeries
    {
      get { return this.enabledPaperSeries; }
      set
      {
        this.enabledPaperSeries = value;
        UpdateFilteredPaperSeries();
      }
    }

    private bool HasProfile(IEnumerable<InputOutputFormatBase> items, string name)
    {
      return items.Any(x => x.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// The name match ignores case. User profiles are deletable by anyone, admin profiles only by
    /// an administrator, and predefined profiles never.
    /// </summary>
    public bool IsDeletable(string profile)
    {
      return HasProfile(formats.User, profile) || (SystemOptions.IsAdministrator.Value && HasProfile(formats.Admin, profile));
    }

    private static List<InputOutputFormatBase> GetPaperSeries(string path)
    {
      if (!Directory.Exists(path))
        return new List<InputOutputFormatBase>();

      // A missing directory yields an empty list. Files are searched recursively and parsed in
      // parallel; files that fail IsProfile or give a null format are skipped.
      var allLoaded = Directory.EnumerateFiles(path, "*" + extension, SearchOption.AllDirectories).AsParallel()
                          .Where(x => IsProfile(x))
                          .Select(x => new XmlProfilePaperSeries(x).format)
                          .Where(x => x != null)
                          .OrderBy(x => x.Name)
                          .ToList();

      // The result puts names without the " (L)" suffix first, then those with it, and FindAll
      // keeps name order inside each part. Example: [A3, A4, A4 (L), A5] becomes [A3, A4, A5, A4
      // (L)].
      var large = allLoaded.FindAll(x => !x.Name.EndsWith(" (L)"));
      var narrow = allLoaded.FindAll(x => x.Name.EndsWith(" (L)"));

      var ordered = new List<InputOutputFormatBase>();
      ordered.AddRange(large);
      ordered.AddRange(narrow);
      return ordered;
    }

    private static bool IsProfile(string filename)
    {
      // Checks the extension exactly, ignoring case, before asking XmlProfilePaperSeries whether
      // the file holds a profile.
      if (!Path.GetExtension(filename).Equals(extension, StringComparison.OrdinalIgnoreCase))
        return false;

      return XmlProfilePaperSeries.IsProfile(filename);
    }

    public bool SaveProfile(XmlProfilePaperSeries profile)
    {
      string path;

      // Administrators save into the admin directory, others into the user directory. The file
      // name is the format name plus the extension, so saving under an existing name targets that
      // file's path.
      if (SystemOptions.IsAdministrator.Value)
        path = Path.Combine(paperSeriesPath.Admin, profile.format.Name + extension);
      else
        path = Path.Combine(paperSeriesPath.User, profile.format.Name + extension);

      // Any exception from Save gives false. The finally block reloads in both cases, so the lists
      // and the event reflect whatever reached the disk.
      try
      {
        profile.Save(path);
      }
      catch (Exception)
      {
        return false;
      }
      finally
      {
        UpdatePaperSeries();
      }

      return true;
    }

    public bool DeleteProfile(string profile)
    {
      try
      {
        // The user file is tried first. The admin file is tried only for an administrator, and
        // only when the user file is missing or could not be deleted. Either way, the finally
        // block reloads.
        if (DeleteProfileHelper(Path.Combine(paperSeriesPath.User, profile + extension)))
          return true;

        if (SystemOptions.IsAdministrator.Value &&
            DeleteProfileHelper(Path.Combine(paperSeriesPath.Admin, profile + extension)))
          return true;

        return false;
      }
      finally
      {
        UpdatePaperSeries();
      }
    }

    public void UpdatePaperSeries()
    {
      SetSizeFormats();
      UpdateFilteredPaperSeries();
    }

    public void UpdateFilteredPaperSeries()
    {
      SetFilteredSizeFormats();
      OnPaperSeriesUpdated?.Invoke(this, new EventArgs());
    }

    /// <summary>
    /// Returns false when the file does not exist or deletion throws; a failure is logged as a
    /// warning instead of propagating.
    /// </summary>
    public static bool DeleteProfileHelper(string path)
    {
      if (!File.Exists(path))
        return false;

      try
      {
        FileUtility.DeleteFile(path);
        return true;
      }
      catch (Exception ex)
      {
        Log.WriteLine(Log.Level.Warning, "GalretiaPaperSeries.DeleteProfile: " + ex.Message);
        return false;
      }
    }

    /// <summary>
    /// Raised after each refresh of the filtered lists, whether it comes from a reload, a save, a
    /// delete, a path change or a new EnabledPaperSeries.
    /// </summary>
    public event EventHandler<EventArgs> OnPaperSeriesUpdated;

    public InputOutputFormatBase FindFormat(string name)
    {
      // Searches the unfiltered merge, ignoring case, and returns null on no match. name must not
      // be null, because Equals is called on it.
      return allFormats.FirstOrDefault(x => name.Equals(x.Name, StringComparison.OrdinalIgnoreCase));
    }

    public InputOutputFormatScale FindScaleFormat(double scale)
    {
      // Matches within 1e-06 and returns the first hit in ValidScaleFormats order, or null.
      return ValidScaleFormats.FirstOrDefault(x => Math.Abs(scale - x.Scale) < 1e-06);
    }

    public InputOutputFormatSize FindSizeFormat(double width, double length, double maxDeviation)
    {
      // Both differences must be strictly below maxDeviation, so a maxDeviation of 0 never
      // matches. Example: width 210.4 and length 297 with maxDeviation 0.5 match a 210 by 297
      // entry. The search covers unfiltered sizes, and the first match wins.
      return allSizeFormats.FirstOrDefault(x => Math.Abs(width - x.Width) < maxDeviation && Math.Abs(length - x.Length) < maxDeviation);
    }

    public InputOutputFormatSize FindSizeFormat(double width, double length, SizeMethodType sizeMethod, double maxDeviation)
    {
      return allSizeFormats.FirstOrDefault(x => Math.Abs(width - x.Width) < maxDeviation && Math.Abs(length - x.Length) < maxDeviation && x.SizeMethod == sizeMethod);
    }

    public double GetWidthFromProfileName(string profileName)
    {
      // Uses an exact, case-sensitive name; unknown names give 0.0.
      var format = allSizeFormats.FirstOrDefault(x => x.Name.Equals(profileName));
      return format != null ? format.Width : 0.0;
    }

    private static bool IsValid(InputOutputFormatSize format)
    {
      // FIXEDSIZE needs both dimensions above 1e-06, AUTOWIDTH only the length and AUTOLENGTH only
      // the width. AUTOSIZE always passes, and any other value is logged and rejected.
      switch (format.SizeMethod)
      {
        case SizeMethodType.FIXEDSIZE:
          return format.Width > 1e-06 && format.Length > 1e-06;
        case SizeMethodType.AUTOWIDTH:
          return format.Length > 1e-06;
        case SizeMethodType.AUTOLENGTH:
          return format.Width > 1e-06;
        case SizeMethodType.AUTOSIZE:
          return true;
        default:
          Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Invalid size method {0}.", format.SizeMethod));
          return false;
      }
    }

    private static bool IsValid(InputOutputFormatScale format)
    {
      return format.AutoScale || format.Scale > 1e-06;
    }

    public static bool RecalculateOutputScale(InputOutputFormatSize inputSize, InputOutputFormatSize outputSize, InputOutputFormatScale outputScale)
    {
      // Returns false and leaves outputScale untouched when either size fails IsValid. Otherwise
      // it returns true, and writes outputScale unless the output is AUTOSIZE. The scale is a
      // percentage.
      if (!IsValid(inputSize) || !IsValid(outputSize))
        return false;

      switch (outputSize.SizeMethod)
      {
        case SizeMethodType.FIXEDSIZE:
          // FIXEDSIZE output takes the smaller ratio. Example: input 100 wide by 200 long and
          // output 150 wide by 200 long give min(1.0, 1.5) * 100 = 100.
          if (inputSize.Length > 1e-06 && outputSize.Length > 1e-06 && inputSize.Width > 1e-06 && outputSize.Width > 1e-06)
            outputScale.Scale = Math.Min(outputSize.Length / inputSize.Length, outputSize.Width / inputSize.Width) * 100.0;
          else
            outputScale.Scale = 0.0;

          // AutoScale is false only for a FIXEDSIZE input; any automatic input method marks it
          // true, whatever ratio was written above.
          switch (inputSize.SizeMethod)
          {
            case SizeMethodType.FIXEDSIZE:
              outputScale.AutoScale = false;
              break;
            case SizeMethodType.AUTOWIDTH:
            case SizeMethodType.AUTOLENGTH:
            case SizeMethodType.AUTOSIZE:
              outputScale.AutoScale = true;
              break;
            default:
              Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Invalid input size method {0}.", inputSize.SizeMethod));
              break;
          }

          break;
        case SizeMethodType.AUTOWIDTH:
          // Scales by length only. Example: input length 297 and output length 420 give about
          // 141.4.
          if (inputSize.Length > 1e-06 && outputSize.Length > 1e-06)
            outputScale.Scale = outputSize.Length / inputSize.Length * 100.0;
          else
            outputScale.Scale = 0.0;

          // AutoScale stays false when the input length is given (FIXEDSIZE or AUTOWIDTH) and
          // becomes true when it is automatic.
          switch (inputSize.SizeMethod)
          {
            case SizeMethodType.FIXEDSIZE:
            case SizeMethodType.AUTOWIDTH:
              outputScale.AutoScale = false;
              break;
            case SizeMethodType.AUTOLENGTH:
            case SizeMethodType.AUTOSIZE:
              outputScale.AutoScale = true;
              break;
            default:
              Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Invalid input size method {0}.", inputSize.SizeMethod));
              break;
          }

          break;
        case SizeMethodType.AUTOLENGTH:
          // Mirrors the AUTOWIDTH case, using width instead of length.
          if (inputSize.Width > 1e-06 && outputSize.Width > 1e-06)
            outputScale.Scale = outputSize.Width / inputSize.Width * 100.0;
          else
            outputScale.Scale = 0.0;

          switch (inputSize.SizeMethod)
          {
            case SizeMethodType.FIXEDSIZE:
            case SizeMethodType.AUTOLENGTH:
              outputScale.AutoScale = false;
              break;
            case SizeMethodType.AUTOWIDTH:
            case SizeMethodType.AUTOSIZE:
              outputScale.AutoScale = true;
              break;
            default:
              Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Invalid input size method {0}.", inputSize.SizeMethod));
              break;
          }

          break;
        // No scale is derived; outputScale stays unchanged and the method still returns true.
        case SizeMethodType.AUTOSIZE:
          break;
        default:
          Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Invalid output size method {0}.", outputSize.SizeMethod));
          break;
      }

      return true;
    }

    /// <summary>
    /// With AutoScale set, the output size is left as it is and the method still returns true.
    /// Otherwise it is written from the input size and the scale.
    /// </summary>
    public static bool RecalculateOutputSize(InputOutputFormatSize inputSize, InputOutputFormatScale outputScale, InputOutputFormatSize outputSize)
    {
      if (!IsValid(inputSize) || !IsValid(outputScale))
        return false;

      if (outputScale.AutoScale)
        return true;

      // Each dimension becomes input * scale / 100, or 0 when the input side or the scale is not
      // above 1e-06. Example: input width 210 at scale 141.4 gives about 297.
      if (inputSize.Length > 1e-06 && outputScale.Scale > 1e-06)
        outputSize.Length = inputSize.Length * outputScale.Scale / 100;
      else
        outputSize.Length = 0;

      if (inputSize.Width > 1e-06 && outputScale.Scale > 1e-06)
        outputSize.Width = inputSize.Width * outputScale.Scale / 100;
      else
        outputSize.Width = 0;

      // The output takes the input's size method, so an automatic input side stays automatic,
      // holding 0.
      outputSize.SizeMethod = inputSize.SizeMethod;

      return true;
    }

    private List<InputOutputFormatSize> GetPossiblePaperSizes(AutoSizeMethodType method)
    {
      // Picks unfiltered sizes of a series and its _L counterpart. Software and unknown methods
      // are logged and give null, which SnapWidth and FindPossibleLengths do not check, so their
      // callers must pass a snap method.
      switch (method)
      {
        case AutoSizeMethodType.SnapToIsoA:
          return allSizeFormats.Where(p => p.PaperSerie == PaperSeriesType.ISOA || p.PaperSerie == PaperSeriesType.ISOA_L).ToList();
        case AutoSizeMethodType.SnapToIsoB:
          return allSizeFormats.Where(p => p.PaperSerie == PaperSeriesType.ISOB || p.PaperSerie == PaperSeriesType.ISOB_L).ToList();
        case AutoSizeMethodType.SnapToAnsi:
          return allSizeFormats.Where(p => p.PaperSerie == PaperSeriesType.ANSI || p.PaperSerie == PaperSeriesType.ANSI_L).ToList();
        case AutoSizeMethodType.SnapToArch:
          return allSizeFormats.Where(p => p.PaperSerie == PaperSeriesType.ARCH || p.PaperSerie == PaperSeriesType.ARCH_L).ToList();
        case AutoSizeMethodType.Software:
        default:
          Log.WriteLine(Log.Level.Error, $"Invalid AutoSizeMethod ({method})");
          return null;
      }
    }

    /// <summary>
    /// create a list that contains the requested available widths for a given type.
    /// then finds the closest width to the one we have
    /// </summary>
    public double SnapWidth(double width, AutoSizeMethodType method, double maxWidth)
    {
      // Only distinct widths strictly below maxWidth minus 1e-06 count, and the one nearest to
      // width wins; ties keep list order. Example: widths 210, 297 and 420 with maxWidth 400 and
      // width 300 give 297. First throws when no width qualifies.
      return GetPossiblePaperSizes(method).Select(p => p.Width).Distinct().Where(p => p + 1e-06 < maxWidth).OrderBy(p => Math.Abs(width - p)).First();
    }

    public List<double> FindPossibleLengths(double width, AutoSizeMethodType method)
    {
      var rollDims = GetPossiblePaperSizes(method);

      // Keeps the lengths of entries whose width lies within one millimetre of the given width,
      // after conversion by ConvertToCurrent.
      var validLengths = rollDims.Where(x => Math.Abs(x.Width - width) < GalretiaUnits.Scan.ConvertToCurrent(1, unitType.mm)).Select(x => x.Length).ToList();

      if (method != AutoSizeMethodType.SnapToIsoA)
        return validLengths;

      var a4 = GalretiaUnits.Scan.ConvertToCurrent(210, unitType.mm);
      var a3 = GalretiaUnits.Scan.ConvertToCurrent(297, unitType.mm);

      // widthDelta is the distance from width to its nearest multiple of a step. If width sits
      // closer to a multiple of a4 than to one of a3, lengths step by a3, otherwise by a4. Example
      // in mm: width 420 is 0 away from 2 * 210 but 123 away from 297, so the step is 297.
      Func<double, double> widthDelta = x => Math.Abs(width - (Math.Round(width / x) * x));
      var min = widthDelta(a4) < widthDelta(a3) ? a3 : a4;
      var deltaRounding = GalretiaUnits.Scan.ConvertToCurrent(5, unitType.mm);

      // Adds the first 16 multiples of the step, dropping any within 5 mm of an existing length;
      // Union removes exact duplicates, and the result is sorted ascending.
      var possibleLengths = Enumerable.Range(1, 16).Select(x => x * min).Where(x => !validLengths.Any(y => Math.Abs(x - y) < deltaRounding)).ToList();
      return validLengths.Union(possibleLengths).OrderBy(x => x).ToList();
    }

    public bool HasUniquePaperSize(double minWidth, double maxWidth, AutoSizeMethodType method)
    {
      // True only when exactly one distinct width lies in the range. A null result from the search
      // gives false; it comes from a series with no sizes or a method other than a snap method.
      var possibleSnapTo = FindPossibleSnapTo(minWidth, maxWidth, method);

      if (possibleSnapTo == null)
        return false;

      return possibleSnapTo.Count == 1;
    }

    public double FindBestSnapTo(double minWidth, double maxWidth, AutoSizeMethodType method)
    {
      // Returns the largest width in range, or maxWidth when none qualifies. Example: widths 210,
      // 297, 420 and 594 with a range of 250 to 500 give 420.
      var possibleSnapTo = FindPossibleSnapTo(minWidth, maxWidth, method);

      if (possibleSnapTo == null || possibleSnapTo.Count == 0)
        return maxWidth;

      return possibleSnapTo.First();
    }

    private List<double> FindPossibleSnapTo(double minWidth, double maxWidth, AutoSizeMethodType method)
    {
      // Returns null when the series has no sizes or the method is not a snap method. It returns
      // an empty list when no width falls between minWidth and maxWidth, each widened by 1e-06.
      // The widths are distinct and come in descending order.
      var rollDims = GetPossiblePaperSizes(method);

      if (rollDims == null || rollDims.Count() <= 0)
        return null;

      return rollDims.Select(p => p.Width).Distinct().OrderBy(p => p).Reverse().Where(p => p >= minWidth - 1e-06 && p <= maxWidth + 1e-06).ToList();
    }

    #endregion
  }
}
