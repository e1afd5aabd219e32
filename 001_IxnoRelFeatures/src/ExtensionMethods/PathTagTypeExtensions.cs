/*
 * Maps each path tag kind to a localized description string taken from the resources.
 */
using System.Globalization;
using TELSALIA.Logic.IO.FileSystem;
using IxnoRel.Features.Properties;

namespace IxnoRel.Features.ExtensionMethods
{
  public static class PathTagTypeExtensions
  {
    public static string Description(this PathTagType pathTag)
    {
      // Each case returns the resource property directly, so the text follows the resource culture
      // in effect at call time and nothing is cached here.
      switch (pathTag)
      {
        case PathTagType.Date:
          return Resource.FilePatternFormat_FieldDate;
        case PathTagType.Time:
          return Resource.FilePatternFormat_FieldTime;
        case PathTagType.Year2Digit:
          return Resource.FilePatternFormat_FieldYearNoCentury;
        case PathTagType.Year:
          return Resource.FilePatternFormat_FieldYear;
        case PathTagType.Month:
          return Resource.FilePatternFormat_FieldMonth;
        case PathTagType.MonthAbbreviated:
          return Resource.FilePatternFormat_FieldMonthAbbreviated;
        case PathTagType.MonthNamed:
          return Resource.FilePatternFormat_FieldMonthFull;
        case PathTagType.MonthDay:
          return Resource.FilePatternFormat_FieldDayNumeric;
        // The pairing does not follow the names alone: WeekDay maps to the abbreviated day text
        // and MonthDay to the numeric day text.
        case PathTagType.WeekDay:
          return Resource.FilePatternFormat_FieldDayAbbreviated;
        case PathTagType.WeekDayNamed:
          return Resource.FilePatternFormat_FieldDayFull;
        case PathTagType.Hour_24:
          return Resource.FilePatternFormat_FieldHour24;
        case PathTagType.Hour_12:
          return Resource.FilePatternFormat_FieldHour12;
        case PathTagType.Min:
          return Resource.FilePatternFormat_FieldMinute;
        case PathTagType.Second:
          return Resource.FilePatternFormat_FieldSecond;
        case PathTagType.UserName:
          return Resource.FilePatternFormat_FieldUser;
        case PathTagType.UserDomain:
          return Resource.FilePatternFormat_FieldDomain;
        case PathTagType.Machine:
          return Resource.FilePatternFormat_FieldMachine;
        case PathTagType.MyPictures:
          return Resource.FilePatternFormat_FieldMyPictures;
        // Any value not listed above is logged as an error and yields an empty string instead of
        // throwing, so callers get a blank description.
        default:
          // Invariant culture keeps the log text the same whatever the user's locale.
          GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR, string.Format(CultureInfo.InvariantCulture, "Invalid tag {0}.", pathTag));
          return "";
      }
    }
  }
}
