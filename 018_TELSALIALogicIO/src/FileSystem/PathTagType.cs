using IxnoRel.Features;

namespace TELSALIA.Logic.IO.FileSystem
{
    /// <summary>
    /// The date, time and system tags of a file or folder name pattern. Each takes the value of the
    /// same tag in <see cref="FileTagType"/>, whose tag texts FilePatternFormat holds.
    /// </summary>
    public enum PathTagType
    {
        Date = FileTagType.Date,
        Time = FileTagType.Time,
        Year2Digit = FileTagType.YearWithoutCentury,
        Year = FileTagType.Year,
        Month = FileTagType.MonthNumeric,
        MonthAbbreviated = FileTagType.MonthAbbreviated,
        MonthNamed = FileTagType.MonthFull,
        MonthDay = FileTagType.DayNumeric,
        WeekDay = FileTagType.DayAbbreviated,
        WeekDayNamed = FileTagType.DayFull,
        Hour_24 = FileTagType.Hour24,
        Hour_12 = FileTagType.Hour12,
        Min = FileTagType.Minute,
        Second = FileTagType.Second,
        UserName = FileTagType.User,
        UserDomain = FileTagType.Domain,
        Machine = FileTagType.Machine,
        MyPictures = FileTagType.MyPictures,
    }
}
