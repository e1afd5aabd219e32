/*
 * Works out the product edition from the scanner's license and a trial clock, and derives feature
 * gates from it. Edition starts as Trial until Update runs. Update also restarts a stopwatch, so
 * the remaining trial counts from the seconds the scanner reported plus the time elapsed since
 * then. Gates are tiered: None allows nothing and Free allows only running. ScanArchive adds file,
 * history, SMTP, set, batch and cloud features, and Trial, Repro and ScanArchive2ReproUpgrade also
 * add copy and touch.
 */
namespace IxnoRel.Features
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using IxnoRel.Primitives;
    using IxnoRel.TaskEngine;
    using IxnoRel.TaskEngine.Interfaces;

    public static class ProductInformation
    {
        public enum EditionEnum
        {
            None,
            Trial,
            Free,
            ScanArchive,
            Repro,
            ScanArchive2ReproUpgrade,
        }

        private static TimeSpan       oobAtUpdate;
        private static Stopwatch      oobWatch = new Stopwatch();
        private static TimeSpan TrialPeriod = TimeSpan.FromHours(15);

        public static EditionEnum Edition { get; private set; } = EditionEnum.Trial;

        /// <summary>
        /// A null or demo scanner gets Repro without any license check. An unsupported license
        /// gives None and returns false. In both of these early returns, IsFreeEditionAllowed keeps
        /// its previous value.
        /// </summary>
        public static bool Update(IScannerPropertyInterface scanner)
        {
            if (scanner == null || scanner.IsDemoScanner)
            {
                Edition = EditionEnum.Repro;
                return true;
            }
            if (!scanner.CobraSoftwareLicenseSupported)
            {
                Edition = EditionEnum.None;
                return false;
            }
            IsFreeEditionAllowed = scanner.Family.AllowFreeEdition;

            LicenseInfo license = scanner.CobraSoftwareLicense;
            // The scanner's reported seconds and the stopwatch restart must come before
            // TrialExpired is read below, because TrialLeft is computed from both.
            oobAtUpdate = TimeSpan.FromSeconds(license.OobSeconds);
            oobWatch.Restart();
            if (license.HasLicense)
            {
                Edition = license.CopyAllowed ? EditionEnum.Repro : EditionEnum.ScanArchive;
            }
            else
            {
                // Without a license, families that allow a free edition get Trial only while the
                // user has opted in and the trial has not expired, otherwise Free. Other families
                // get Trial until it expires, then None.
                if (IsFreeEditionAllowed)
                {
                    Edition = OptInTrialEnabled && !TrialExpired ? EditionEnum.Trial : EditionEnum.Free;
                }
                else
                {
                    Edition = TrialExpired ? EditionEnum.None : EditionEnum.Trial;
                }
            }
            return true;
        }

        public static bool OptInTrialEnabled
        {
            // Stored in the user section under OptInTrial, with a default of false.
            get => UserInfo.Instance.GetValue(UserInfo.SectionType.User, @"OptInTrial", false);
            set => UserInfo.Instance.SetValue(UserInfo.SectionType.User, @"OptInTrial", value);
        }

        /// <summary>
        /// Remaining trial is 15 h minus the reported seconds minus the time since Update, floored
        /// at zero. Example: 10 h reported and 30 min since Update leave 4.5 h.
        /// </summary>
        private static TimeSpan TrialLeft => new[] {TrialPeriod - oobAtUpdate - oobWatch.Elapsed, TimeSpan.FromSeconds(0) }.Max();
        public static bool     TrialExpired => TrialLeft.TotalSeconds <= 0;

        /// <summary>
        /// Convert.ToInt32 rounds to the nearest hour, with ties going to even, so 4.5 h shows as
        /// 4. Before expiry the result is at least 1, so 20 minutes left shows as 1.
        /// </summary>
        public static int TrialHoursLeft => TrialExpired ? 0 : Math.Max(1,Convert.ToInt32(TrialLeft.TotalHours));
        public static bool IsFreeEditionAllowed { get; private set; }

        private static bool isNone()              => Edition == EditionEnum.None;
        private static bool isFree()              => Edition == EditionEnum.Free;

        private static bool isScanArchive()           => Edition == EditionEnum.ScanArchive;
        private static bool hasScanArchiveFeatures() => !isNone() && !isFree();
        private static bool hasReproFeatures()       => hasScanArchiveFeatures() && !isScanArchive();

        public static bool IsFreeEdition => isFree();
        public static bool IsNoEdition => isNone();

        public static bool UseFreeEditionUI()
        {
            return isFree();
        }

        public static bool AllowRunning()
        {
            return !isNone();
        }

        public static bool AllowFileTask()
        {
            return hasScanArchiveFeatures();
        }

        public static bool AllowHistory()
        {
            return hasScanArchiveFeatures();
        }

        public static bool AllowSmtp()
        {
            return hasScanArchiveFeatures();
        }

        public static bool AllowSet()
        {
            return hasScanArchiveFeatures();
        }
        public static bool AllowBatch()
        {
            return hasScanArchiveFeatures();
        }
        public static bool AllowCopyTask()
        {
            return hasReproFeatures();
        }
        public static bool AllowTouch()
        {
            return hasReproFeatures();
        }
        public static bool AllowCloudFeatures => hasScanArchiveFeatures();
    }
}
