/*
 * Reads monthly XML accounting logs from a folder under common application data and selects their
 * "scan" and "log" entries that pass a LogFilter. It then either writes them into one merged XML
 * file or sums them into counts and areas. Both public operations hold a named system-wide mutex,
 * waiting at most 30 seconds, while reading files, and release it in a finally block.
 * GetMonthlyFiles first narrows files by their year-month names, then Filter checks each entry's
 * success, account and time. Failures are logged and returned as InternalFailure or null instead
 * of thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using GalretiaLog;
using VelnoTia;
using IxnoRel.Primitives;

namespace Galretia.SetupPanel.Accounting
{
    /// <summary>
    /// Totals built by CountUtilization; the areas are square feet when the current units are
    /// inches and square meters otherwise.
    /// </summary>
    public class LogUtilization
    {
        public int Scans { get; set; }
        public int Prints { get; set; }
        public double ScanArea { get; set; }
        public double PrintArea { get; set; }
    }


    public class LogParser
    {
        private readonly Func<bool> m_isCancelledCallback;
        /// <summary>
        /// Named mutex, so export and counting are serialized with any other thread or process that
        /// opens the same name.
        /// </summary>
        private const string MutexName = "GalretiaAccountMutex";

        public enum ExportResult
        {
            Success,
            FailedToSave,
            Cancelled,
            NothingToExport,
            InternalFailure
        }


        /// <summary>
        /// A null callback is replaced by one that never cancels, so the export loop can call it
        /// without a check.
        /// </summary>
        public LogParser(Func<bool> isCancelledCallback)
        {
            m_isCancelledCallback = isCancelledCallback ?? (() => false);
        }

        /// <summary>
        /// Builds CommonApplicationData\&lt;Oem&gt;\&lt;Product&gt;\Account fresh on every call.
        /// </summary>
        private static string MonthlyJobLogsFolderPath()
        {
            string monthlyJobLogFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            monthlyJobLogFolder = Path.Combine(monthlyJobLogFolder, VelnoTiaModule.WideSystem.Oem.ToString());
            monthlyJobLogFolder = Path.Combine(monthlyJobLogFolder, VelnoTiaModule.WideSystem.Product);
            monthlyJobLogFolder = Path.Combine(monthlyJobLogFolder, "Account");
            return monthlyJobLogFolder;
        }

        /// <summary>
        /// Wraps the given content in a root "scans" element under a UTF-8 declaration.
        /// </summary>
        private static XDocument CreateXDocument(object content)
        {
            var document = new XDocument(new XDeclaration("1.0", "utf-8", "yes"),
                                new XElement("scans", content));
            return document;
        }

        private static void MergeInfoXDocument(XDocument target, IEnumerable<XElement> elements)
        {
            target.Root.Add(elements);
        }


        /// <summary>
        /// Keeps only files named as two dash-separated integers read as year and month, inside the
        /// filter's month range. The filter must not be null here, unlike in Filter. With the
        /// default filter (years 1 to 9999), every name that parses is kept.
        /// </summary>
        private static string[] GetMonthlyFiles(LogFilter filter)
        {
            var infos = new List<string>();

            if (Directory.Exists(MonthlyJobLogsFolderPath()))
            {
                // Sorted as strings, not numbers, so Y-10 comes before Y-2 and the merged export
                // follows that order.
                var files =
                    Directory.GetFiles(MonthlyJobLogsFolderPath())
                             .OrderBy(
                                  x => x
                             )
                             .ToArray();

                foreach (var logFile in files)
                {
                    string monthJobLogFile = Path.GetFileNameWithoutExtension(logFile);
                    var parts = monthJobLogFile.Split('-');
                    int year;
                    int month;
                    if (parts.Length == 2 && int.TryParse(parts[0], out year) && int.TryParse(parts[1], out month))
                    {
                        // Years before the start year are skipped; in the start year itself,
                        // months before the start month are skipped.
                        if (year <= filter.StartDate.Year)
                        {
                            if (year != filter.StartDate.Year) continue;
                            if (month < filter.StartDate.Month) continue;
                        }
                        // The same rule applied to the end: later years are dropped, and in the
                        // end year so are later months.
                        if (year >= filter.EndDate.Year)
                        {
                            if (year != filter.EndDate.Year) continue;
                            if (month > filter.EndDate.Month) continue;
                        }
                        infos.Add(logFile);
                    }
                }
            }

            return infos.ToArray();
        }

        /// <summary>
        /// Returns NothingToExport only when no monthly file could be loaded. It returns Success
        /// once any file loads, even if no entry matched, and InternalFailure on a mutex timeout or
        /// any exception, including a failed save.
        /// </summary>
        public ExportResult ExportWithFilter(LogFilter filter, string destinationFile)
        {
            try
            {
                using (var mutex = new Mutex(false, MutexName))
                {
                    bool hasHandle = mutex.WaitOne(TimeSpan.FromSeconds(30.0));
                    if (!hasHandle) return ExportResult.InternalFailure;
                    try
                    {

                    XDocument doc = null;
                    var retVal = ExportResult.NothingToExport;
                    string[] fileNames = GetMonthlyFiles(filter);
                    foreach (string fileName in fileNames)
                    {
                        // Cancellation is checked once per file; the finally block releases the
                        // mutex on this return as well.
                        if (m_isCancelledCallback()) return ExportResult.Cancelled;
                        XDocument xdoc = GetXDocument(fileName);
                        if (xdoc != null)
                        {
                            // Matches "scan" and "log" elements at any depth under the root. A
                            // missing or malformed time or success element throws inside Filter
                            // and aborts the whole export.
                            var elements = (from p in xdoc.Element("scans").Descendants()
                                            where (p.Name == "scan" || p.Name == "log") && Filter(p, filter)
                                select p).ToList();

                            // The first loaded file creates the output document, and entries from
                            // later files are appended to its root.
                            if (doc == null)
                            {
                                doc = CreateXDocument(elements);
                            }
                            else
                            {
                                MergeInfoXDocument(doc, elements);
                            }
                        }
                    }

                    bool reportCreated = doc != null;
                    if (reportCreated)
                    {
                        doc.Save(destinationFile);
                        retVal = ExportResult.Success;
                    }
                    doc = null;
                    return retVal;
                    }
                    finally
                    {
                        mutex.ReleaseMutex();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(Log.Level.Error, "Failed to export statistics data");
                Log.LogException(ex);
                return ExportResult.InternalFailure;
            }
        }

        /// <summary>
        /// A null filter passes every entry. Only "scan" entries need success "1". A null Account
        /// accepts any account, while an empty Account also accepts entries with no account
        /// element. Both time bounds are inclusive, so an EndDate at 00:00:00 excludes the rest of
        /// that day.
        /// </summary>
        private static bool Filter(XElement elem, LogFilter filter)
        {
            if (filter == null) return true;

            if (elem.Name == "scan" && elem.Element("success").Value != "1") return false;

            if (filter.Account != null)
            {
                var xElement = elem.Element("account");
                if (xElement == null)
                {
                    if (filter.Account != "") return false;
                }
                else 
                {
                    if (!xElement.Value.Equals(filter.Account)) return false;
                }
            }

            // The time must match "yyyy-MM-dd HH:mm:ss" exactly in invariant culture; any other
            // format throws FormatException.
            string timeString = elem.Element("time").Value;
            var time = DateTime.ParseExact(timeString, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            if (time < filter.StartDate) return false;
            if (filter.EndDate < time) return false;

            return true;
        }

        /// <summary>
        /// Returns zero totals when no files match, and null on a mutex timeout or any exception.
        /// Unlike the export, this method does not check for cancellation.
        /// </summary>
        public LogUtilization CountUtilization(LogFilter filter)
        {
            try
            {
                using (var mutex = new Mutex(false, MutexName))
                {
                    bool hasHandle = mutex.WaitOne(TimeSpan.FromSeconds(30.0));
                    if (!hasHandle) return null;
                    try
                    {

                    LogUtilization retVal = new LogUtilization();
                    var fileNames = GetMonthlyFiles(filter);
                    foreach (string fileName in fileNames)
                    {
                        var xdoc = GetXDocument(fileName);
                        if (xdoc != null)
                        {
                            var elements = (from p in xdoc.Element("scans").Descendants()
                                            where (p.Name == "scan" || p.Name == "log") && Filter(p, filter)
                                            select p).ToList();

                            // Deferred query, so ExtractUtilization runs again for each Count and
                            // Sum below.
                            var utilizations = from e in elements select ExtractUtilization(e);

                            retVal.ScanArea += utilizations.Where(x => x.IsScan).Sum(x => x.Area);
                            // Stitched patches are meant to count as one scan. Every entry with
                            // imageStitching is subtracted and every lastPatch is added back:
                            // three stitched patches ending in lastPatch, plus one plain scan,
                            // give 4 − 3 + 1 = 2.
                            retVal.Scans +=
                             utilizations.Count(x => x.IsScan) - utilizations.Count(x => x.IsStitch) +
                             utilizations.Count(x => x.LastPatch);

                            // Every non-scan entry, that is, each matching "log", counts as one
                            // print.
                            retVal.PrintArea += utilizations.Where(x => !x.IsScan).Sum(x => x.Area);
                            retVal.Prints += utilizations.Count(x => !x.IsScan);
                            xdoc = null;
                        }
                    }
                    return retVal;
                    }
                    finally
                    {
                        mutex.ReleaseMutex();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(Log.Level.Error, "Failed to update statistics data");
                Log.LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// An unreadable or invalid file is logged and gives null, so callers skip it instead of
        /// failing the whole run.
        /// </summary>
        private static XDocument GetXDocument(string filePath)
        {
            try
            {
                return XDocument.Load(filePath);
            }
            catch (Exception ex)
            {
                Log.LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// Per-entry result that CountUtilization aggregates.
        /// </summary>
        private struct ScanUtilization
        {
            public double Area;
            public bool IsScan;
            public bool IsStitch;
            public bool LastPatch;
        }

        /// <summary>
        /// Reads width and length in millimeters. If either value fails to parse, the area stays 0
        /// but the entry is still counted; a missing width or length element throws. The converted
        /// values are divided by 12 for inches and by 100 for centimeters, giving feet or meters.
        /// </summary>
        private static ScanUtilization ExtractUtilization(XElement xElement)
        {
            var retVal = new ScanUtilization
                            {
                                IsScan = xElement.Name == "scan"
                            };

            int width;
            int length;
            if (int.TryParse(xElement.Element("width").Value, out width) &&
                int.TryParse(xElement.Element("length").Value, out length))
            {
                const int dpi = 100;
                if (GalretiaUnits.CurrentUnits == unitType.inch)
                {
                    double widthFeet = GalretiaUnits.Convert(width, unitType.mm, unitType.inch, dpi) / 12;
                    double lengthFeet = GalretiaUnits.Convert(length, unitType.mm, unitType.inch, dpi) / 12;
                    retVal.Area = widthFeet * lengthFeet;
                }
                else
                {
                    double widthM = GalretiaUnits.Convert(width, unitType.mm, unitType.cm, dpi) / 100;
                    double lengthM = GalretiaUnits.Convert(length, unitType.mm, unitType.cm, dpi) / 100;
                    retVal.Area = widthM * lengthM;
                }
            }

            retVal.IsStitch = xElement.Element("imageStitching") != null;
            // LastPatch can only be true for a stitched entry.
            retVal.LastPatch = retVal.IsStitch && xElement.Element("lastPatch") != null;

            return retVal;
        }
    }
}
