using IxnoRel.Features;

namespace TELSALIA.Logic.IO.FileSystem
{
    /// <summary>
    /// The date, time and system tags of a file or folder name pattern. Each takes the value of the
    /// same tag in <see cref="FileTagType"/>, whose tag texts FilePatternFormat holds.
    /// </summary>
    public enum PathTagType
    {
        Date = (int)FileTagType.Date,
        Time = (int)FileTagType.Time,
        Year2Digit = (int)FileTagType.YearWithoutCentury,
        Year = (int)FileTagType.Year,
        Month = (int)FileTagType.MonthNumeric,
        MonthAbbreviated = (int)FileTagType.MonthAbbreviated,
        MonthNamed = (int)FileTagType.MonthFull,
        MonthDay = (int)FileTagType.DayNumeric,
        WeekDay = (int)FileTagType.DayAbbreviated,
        WeekDayNamed = (int)FileTagType.DayFull,
        Hour_24 = (int)FileTagType.Hour24,
        Hour_12 = (int)FileTagType.Hour12,
        Min = (int)FileTagType.Minute,
        Second = (int)FileTagType.Second,
        UserName = (int)FileTagType.User,
        UserDomain = (int)FileTagType.Domain,
        Machine = (int)FileTagType.Machine,
        MyPictures = (int)FileTagType.MyPictures,
    }
}
