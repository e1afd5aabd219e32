/*
 * Kinds of tags a file or folder pattern can contain; FilePatternFormat maps each kind to its
 * literal tag text and help text.
 */
namespace IxnoRel.Features
{
	public enum FileTagType
	{
		Date,
		Time,
		YearWithoutCentury,
		Year,
		MonthNumeric,
		MonthAbbreviated,
		MonthFull,
		DayNumeric,
		DayAbbreviated,
		DayFull,
		Hour24,
		Hour12,
		Minute,
		Second,
		User,
		Domain,
		Machine,
		MyPictures,
	}
}
