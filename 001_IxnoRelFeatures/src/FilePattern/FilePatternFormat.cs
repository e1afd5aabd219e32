/*
 * Expands file and folder path patterns by replacing tags with live values: user, domain, machine
 * and (outside the embedded edition) the My Pictures folder first, then date and time parts, then
 * one numeric counter tag such as <007> in the file name, which becomes the next free number found
 * in the target folder. FormatString and IsFormatValid run the first two steps in the same order,
 * so every bracketed tag except the counter is gone before GetAutoCountTag runs; otherwise it
 * would see several '<' and reject the pattern. All tag texts come from the shared idToText table.
 * In Batch mode the scanned count is kept in the static BatchCount until ResetBatchCount clears
 * it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using TELSALIA.Logic.OS;
using IxnoRel.Features.Properties;
using GalretiaLog;
using Microsoft.VisualBasic;
using System.IO;

namespace IxnoRel.Features.FilePattern
{
	public class FilePatternFormat
	{
		public static List<FileTagType> GetValidFileTags()
		{
			List<FileTagType> result = new List<FileTagType>()
			                           	{
			                           		FileTagType.Date,
			                           		FileTagType.Time,
			                           		FileTagType.YearWithoutCentury,
			                           		FileTagType.Year,
			                           		FileTagType.MonthNumeric,
			                           		FileTagType.MonthAbbreviated,
			                           		FileTagType.MonthFull,
			                           		FileTagType.DayNumeric,
			                           		FileTagType.DayAbbreviated,
			                           		FileTagType.DayFull,
			                           		FileTagType.Hour24,
			                           		FileTagType.Hour12,
			                           		FileTagType.Minute,
			                           		FileTagType.Second,
			                           		FileTagType.User,
			                           		FileTagType.Domain,
			                           		FileTagType.Machine,
			                           	};
			return result;
		}

		/// <summary>
		/// Same tags as GetValidFileTags, plus MyPictures, which is added only outside the embedded
		/// edition; FormatStaticInfoTag expands that tag under the same condition.
		/// </summary>
		public static List<FileTagType> GetValidFolderTags()
		{
			List<FileTagType> result = new List<FileTagType>()
			                           	{
			                           		FileTagType.Date,
			                           		FileTagType.Time,
			                           		FileTagType.YearWithoutCentury,
			                           		FileTagType.Year,
			                           		FileTagType.MonthNumeric,
			                           		FileTagType.MonthAbbreviated,
			                           		FileTagType.MonthFull,
			                           		FileTagType.DayNumeric,
			                           		FileTagType.DayAbbreviated,
			                           		FileTagType.DayFull,
			                           		FileTagType.Hour24,
			                           		FileTagType.Hour12,
			                           		FileTagType.Minute,
			                           		FileTagType.Second,
			                           		FileTagType.User,
			                           		FileTagType.Domain,
			                           		FileTagType.Machine,
			                           	};

			if (!SystemOptions.IsEmbeddedEdition)
			{
				result.Add(FileTagType.MyPictures);
			}
			return result;
		}

		/// <summary>
		/// The tag replacements run first so that only the counter tag keeps angle brackets; the
		/// result is false only when GetAutoCountTag throws FileTagFormatException, so an empty
		/// path or one without any '&lt;' counts as valid.
		/// </summary>
		public static bool IsFormatValid(string path)
		{
			path = FormatStaticInfoTag(path);
			path = FormatDateTimeTag(path);

			try
			{
				GetAutoCountTag(path);
				return true;
			}
			catch (FileTagFormatException)
			{
				return false;
			}

		}

		public static string FormatString(string fullPath)
		{
			fullPath = FormatStaticInfoTag(fullPath);
			fullPath = FormatDateTimeTag(fullPath);
			fullPath = FormatAutoCount(fullPath);

			return fullPath;
		}

		/// <summary>
		/// An unknown tag is logged and yields an empty string instead of throwing; GetTagInfo does
		/// the same.
		/// </summary>
		public static string GetTagInfoHelpString(FileTagType tag)
		{
			if (idToText.ContainsKey(tag))
			{
				return idToText[tag].help;
			}

			Log.WriteLine(Log.Level.ERROR, string.Format(CultureInfo.InvariantCulture, "Invalid tag {0}.", tag));
			return "";
		}

		public static string GetTagInfo(FileTagType tag)
		{
			if (idToText.ContainsKey(tag))
			{
				return idToText[tag].text;
			}

			Log.WriteLine(Log.Level.ERROR, string.Format(CultureInfo.InvariantCulture, "Invalid tag {0}.", tag));
			return "";

		}

		/// <summary>
		/// An empty pattern returns "" before any replacement is tried.
		/// </summary>
		private static string FormatDateTimeTag(string path)
		{
			if (path == "")
			{
				return "";
			}

			DateTime dtmNow = DateTime.Now;
			// Separators are replaced by symbols allowed in file names,
			// so:
			//  Date separator symbol: "-"
			//  Time separator symbol: "."
			System.Globalization.DateTimeFormatInfo dtFormat =
				(System.Globalization.DateTimeFormatInfo)System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.Clone();
			// A '/' or ':' in a format string is replaced by these separators, so "yyyy/MM/dd"
			// gives year-month-day joined by "-" and "HH:mm:ss" gives, for example, 14.05.09.
			dtFormat.TimeSeparator = ".";
			dtFormat.DateSeparator = "-";

			// The Strings.Replace calls with CompareMethod.Text match the tag without regard to
			// case, so <date> also works; the other tags use case-sensitive string.Replace, which
			// keeps <MM> (month) and <mm> (minute) apart.
			path = Strings.Replace(path, GetTagInfo(FileTagType.Date), dtmNow.ToString("yyyy/MM/dd", dtFormat), 1, -1, CompareMethod.Text);
			path = path.Replace(GetTagInfo(FileTagType.DayAbbreviated), dtmNow.ToString("ddd", dtFormat));
			path = path.Replace(GetTagInfo(FileTagType.DayFull), dtmNow.ToString("dddd", dtFormat));
			path = path.Replace(GetTagInfo(FileTagType.DayNumeric), dtmNow.ToString("dd", dtFormat));
			// "hhtt" gives the 12-hour value followed by the culture's AM/PM designator, for
			// example 02PM under an English culture.
			path = path.Replace(GetTagInfo(FileTagType.Hour12), dtmNow.ToString("hhtt", dtFormat));
			path = path.Replace(GetTagInfo(FileTagType.Hour24), dtmNow.ToString("HH", dtFormat));
			path = path.Replace(GetTagInfo(FileTagType.Minute), dtmNow.ToString("mm", dtFormat));
			path = path.Replace(GetTagInfo(FileTagType.MonthAbbreviated), dtmNow.ToString("MMM", dtFormat));
			path = path.Replace(GetTagInfo(FileTagType.MonthFull), dtmNow.ToString("MMMM", dtFormat));
			path = path.Replace(GetTagInfo(FileTagType.MonthNumeric), dtmNow.ToString("MM", dtFormat));
			path = path.Replace(GetTagInfo(FileTagType.Second), dtmNow.ToString("ss", dtFormat));
			path = Strings.Replace(path, GetTagInfo(FileTagType.Time), dtmNow.ToString("HH:mm:ss", dtFormat), 1, -1, CompareMethod.Text);
			path = path.Replace(GetTagInfo(FileTagType.Year), dtmNow.ToString("yyyy", dtFormat));
			path = path.Replace(GetTagInfo(FileTagType.YearWithoutCentury), dtmNow.ToString("yy", dtFormat));
			return path;
		}

		public static string FormatStaticInfoTag(string path)
		{
			if (path == "")
			{
				// no pattern defined 
				return "";
			}

			path = Strings.Replace(path, GetTagInfo(FileTagType.User), System.Environment.UserName, 1, -1, CompareMethod.Text);
			path = Strings.Replace(path, GetTagInfo(FileTagType.Domain), System.Environment.UserDomainName, 1, -1, CompareMethod.Text);
			path = Strings.Replace(path, GetTagInfo(FileTagType.Machine), System.Environment.MachineName, 1, -1, CompareMethod.Text);
			
			if (!SystemOptions.IsEmbeddedEdition)
			{
				path = Strings.Replace(path, GetTagInfo(FileTagType.MyPictures), System.Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), 1, -1, CompareMethod.Text);
			}
			return path;
		}

		#region Auto Count
    
		/// <summary>
		/// When true, FormatAutoCount reuses BatchCount and scans the folder only while BatchCount
		/// is zero or negative.
		/// </summary>
		public static bool Batch { get; set; }

		public static long BatchCount { get; set; }

		/// <summary>
		/// Sets -1 so that the next batch FormatAutoCount scans the folder again.
		/// </summary>
		public static void ResetBatchCount()
		{
			BatchCount = -1;
		}

		/// <summary>
		/// Builds a counter tag padded to the given width, e.g. digits 3 and number 7 give
		/// "&lt;007&gt;"; zero digits is logged and yields "".
		/// </summary>
		public static string GetTagAutoCount(uint digits, uint number)
		{
			if (digits == 0)
			{
				Log.WriteLine(Log.Level.ERROR, "uiDigits == 0");
				return "";
			}
			return "<" + number.ToString("D" + digits) + ">";
		}

		public static string GetTagAutoCountHelpString(uint digits, uint number)
		{
			return
				string.Format((Resource.FilePatternFormat_FieldCounter),
				digits.ToString(), number.ToString("D" + digits));
		}

		/// <summary>
		/// Tag is null when the path has no counter; Digits is the width of the number between the
		/// brackets and Number its value.
		/// </summary>
		private struct FileAutoFormatInfo
		{
			public string Tag { get; set; }
			public int Digits { get; set; }
			public long Number { get; set; }
		}

		/// <summary>
		/// A path without a counter tag is returned unchanged.
		/// </summary>
		private static string FormatAutoCount(string path)
		{
			FileAutoFormatInfo info = GetAutoCountTag(path);

			if (info.Tag == null)
			{
				return path;
			}

			long current;
			if (Batch)
			{
				if (BatchCount <= 0)
				{
					BatchCount = DetermineCurrentCount(path, info);
				}
				current = BatchCount;
			}
			else
			{
				current = DetermineCurrentCount(path, info);
			}

			// Checked before adding one, so the highest count raises AUTO_COUNT_LIMIT_REACHED
			// instead of an overflow.
			if (current == long.MaxValue)
			{
				throw new FileTagFormatException(FileTagFormatError.AUTO_COUNT_LIMIT_REACHED);
			}

			current = checked(current + 1);
			// The padding width is the tag's width, but larger numbers are not cut: with <007> and
			// 12 as the highest existing number, the result is 013, and 1000 stays 1000.
			return Strings.Replace(path, info.Tag, current.ToString("D" + info.Digits), 1, -1, CompareMethod.Text);
		}

		/// <summary>
		/// Finds the highest counter already used in the target folder, and never goes below Number
		/// - 1, so with a missing or empty folder the first name gets the tag's own number. The
		/// path needs at least one '/' or '\\'; otherwise Substring gets -1 and throws.
		/// </summary>
		private static long DetermineCurrentCount(string path, FileAutoFormatInfo info)
		{
			int tagStart = path.IndexOf('<');
			// tagEnd counts the characters after '>', not an index, so numbers of any length are
			// found by cutting tagStart characters from the front and tagEnd from the back of each
			// full path.
			int tagEnd = path.Length - path.IndexOf('>') - 1;

			int lastFolderSeparatorIndex = path.LastIndexOfAny("/\\".ToCharArray());
			string folder = path.Substring(0, lastFolderSeparatorIndex);

			if (!Directory.Exists(folder))
			{
				return info.Number - 1;
			}

			long maxFound = -1;
			string fileFilter = path.Substring(lastFolderSeparatorIndex + 1);
			// "?*" requires at least one character where the counter stood.
			fileFilter = Strings.Replace(fileFilter, info.Tag, "?*", 1, -1, CompareMethod.Text);
			foreach (string s in Directory.EnumerateFiles(folder, fileFilter))
			{
				long number;
				// The offsets apply because EnumerateFiles returns the folder joined to the file
				// name, so the prefix before the number has the same length as in the pattern. For
				// C:\s\img<007>.jpg, tagStart is 8 and tagEnd is 4; for C:\s\img12.jpg (length 14)
				// the cut gives "12". Names whose middle part does not parse are skipped.
				if ((s.Length - tagStart - tagEnd > 0) && long.TryParse(s.Substring(tagStart, s.Length - tagStart - tagEnd), out number))
				{
					// only the highest number found is needed
					maxFound = Math.Max(maxFound, number);
				}
			}

			return Math.Max(maxFound, info.Number - 1);
		}

		/// <summary>
		/// Any '&lt;' left here must belong to the counter tag, because the other tags are replaced
		/// first.
		/// </summary>
		private static FileAutoFormatInfo GetAutoCountTag(string path)
		{
			// path can contain zero (-> empty result returned), one or multiple (->exception). And only at the end of path!
			FileAutoFormatInfo result = new FileAutoFormatInfo();
			if (path.IndexOf('<') < 0)
			{
				return result;
			}

			if (path.IndexOf('<') != path.LastIndexOf('<'))
			{
				throw new FileTagFormatException(FileTagFormatError.MULTIPLE_AUTO_COUNT);
			}

			// A '<' before the last folder separator means the counter sits in a folder part,
			// which the folder scan cannot handle.
			if (path.IndexOf('<') < path.LastIndexOfAny("/\\".ToCharArray()))
			{
				throw new FileTagFormatException(FileTagFormatError.AUTO_COUNT_IN_FOLDER);
			}

			int tagStart = path.IndexOf('<');
			// The search starts at the '<', so a '>' earlier in the path does not count.
			int tagEnd = path.IndexOf('>', tagStart);
			if (tagEnd < 0)
			{
				throw new FileTagFormatException(FileTagFormatError.UNKNOWN_TAG);
			}
			result.Tag = path.Substring(tagStart, tagEnd - tagStart + 1);

			// Strips the brackets: "<007>" gives "007", so Digits is 3 and Number is 7; "<>"
			// raises EMPTY_TAG and text that is not a number raises UNKNOWN_TAG.
			string strNumber = result.Tag.Substring(1, result.Tag.Length - 2);
			if (strNumber.Length <= 0)
			{
				throw new FileTagFormatException(FileTagFormatError.EMPTY_TAG);
			}
			result.Digits = strNumber.Length;

			try
			{
				result.Number = Convert.ToInt64(strNumber);
			}
			catch (Exception)
			{
				throw new FileTagFormatException(FileTagFormatError.UNKNOWN_TAG);
			}

			return result;
		}

		#endregion 

		#region insert here data
		/// <summary>
		/// Pairs a tag's literal text as written in patterns with its localized help text.
		/// </summary>
		private struct FileTagTexts
		{
			public FileTagTexts(string text, string help)
			{
				this.text = text;
				this.help = help;
			}
			public string text;
			public string help;
		}

		/// <summary>
		/// Every tag text includes its brackets, so no tag is part of another (for example,
		/// &lt;ddd&gt; does not match inside &lt;dddd&gt;), and the replacement order in
		/// FormatDateTimeTag does not change the result.
		/// </summary>
		private static Dictionary<FileTagType, FileTagTexts> idToText = new Dictionary<FileTagType, FileTagTexts>()
		{
			{FileTagType.Date, new FileTagTexts("<DATE>", Resource.FilePatternFormat_FieldDate)},
			{FileTagType.DayAbbreviated, new FileTagTexts("<ddd>", Resource.FilePatternFormat_FieldDayAbbreviated)},
			{FileTagType.DayFull, new FileTagTexts("<dddd>", Resource.FilePatternFormat_FieldDayFull)},
			{FileTagType.DayNumeric, new FileTagTexts("<dd>", Resource.FilePatternFormat_FieldDayNumeric)},
			{FileTagType.Hour12, new FileTagTexts("<hh>", Resource.FilePatternFormat_FieldHour12)},
			{FileTagType.Hour24, new FileTagTexts("<HH>", Resource.FilePatternFormat_FieldHour24)},
			{FileTagType.Minute, new FileTagTexts("<mm>", Resource.FilePatternFormat_FieldMinute)},
			{FileTagType.MonthAbbreviated, new FileTagTexts("<MMM>", Resource.FilePatternFormat_FieldMonthAbbreviated)},
			{FileTagType.MonthFull, new FileTagTexts("<MMMM>", Resource.FilePatternFormat_FieldMonthFull)},
			{FileTagType.MonthNumeric, new FileTagTexts("<MM>", Resource.FilePatternFormat_FieldMonth)},
			{FileTagType.Second, new FileTagTexts("<ss>", Resource.FilePatternFormat_FieldSecond)},
			{FileTagType.Time, new FileTagTexts("<TIME>", Resource.FilePatternFormat_FieldTime)},
			{FileTagType.Year, new FileTagTexts("<yyyy>", Resource.FilePatternFormat_FieldYear)},
			{FileTagType.YearWithoutCentury, new FileTagTexts("<yy>", Resource.FilePatternFormat_FieldYearNoCentury) },
			{FileTagType.User, new FileTagTexts("<USER>", Resource.FilePatternFormat_FieldUser)},
			{FileTagType.Domain, new FileTagTexts("<DOMAIN>",Resource.FilePatternFormat_FieldDomain)},
			{FileTagType.Machine, new FileTagTexts("<MACHINE>",Resource.FilePatternFormat_FieldMachine)},
			{FileTagType.MyPictures, new FileTagTexts("<MYPICTURES>",Resource.FilePatternFormat_FieldMyPictures)},};
		#endregion
	}
}
