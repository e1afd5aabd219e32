/*
 * Turns command-line arguments into start-up settings. Each argument is trimmed; switches starting
 * with '-' or '/' go through ReadArgument, which sets the mode, TWAIN, window and instance
 * properties, and any other argument naming an existing file becomes File. Arguments are read in
 * order, so a later mode switch overrides an earlier one and the last existing file wins.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Nextimage
{
    internal class CmdArguments
    {
        internal ApplicationModes? startInMode { get; private set; }
        internal int? useScannerHandle { get; private set; }
        internal bool SingleInstance { get; private set; }
        internal TwainArgumentType TwainArgument { get; private set; }
        internal bool StartIconized { get; private set; }
        internal bool AllowRdFeatures { get; private set; }
        internal bool Embedded { get; private set; }
        internal string File { get; private set; }

        public bool ReadArguments(string[] args)
        {
            // Defaults are set before the loop, so with no arguments the mode is NormalMode and
            // the scanner handle is 0; the method always returns true.
            startInMode = ApplicationModes.NormalMode;
            useScannerHandle = 0;

            foreach (var argument in args)
            {
                var cleanArg = argument.Trim();
                if (cleanArg.Length > 0 && (cleanArg[0] == '-' || cleanArg[0] == '/'))
                {
                    cleanArg = cleanArg.Substring(1);
                    ReadArgument(cleanArg);
                }
                else if (System.IO.File.Exists(argument))
                {
                    // The untrimmed argument is stored, since the existence check was made on it
                    // and not on cleanArg.
                    File = argument;
                }
            }

            return true;
        }

        internal bool ReadArgument(string arg)
        {
            // Switches are matched case-insensitively; unknown ones fall through the switch
            // without effect.
            arg = arg.ToLower();
            switch (arg)
            {
                case "?":
                case "help":
                    return ShowValidArguments();
                case "scan":
                    startInMode = ApplicationModes.OneTouchScan;
                    break;
                case "print":
                    startInMode = ApplicationModes.OneTouchPrint;
                    break;
                case "email":
                    startInMode = ApplicationModes.OneTouchEmail;
                    break;
                case "start":
                    startInMode = ApplicationModes.OneTouchStart;
                    break;
                case "twain":
                    startInMode = ApplicationModes.TwainMode;
                    TwainArgument = TwainArgumentType.Twain;
                    break;
                case "autoscan":
                    startInMode = ApplicationModes.TwainAuto;
                    TwainArgument = TwainArgumentType.Autoscan;
                    break;
                case "uionly":
                    startInMode = ApplicationModes.TwainUionly;
                    TwainArgument = TwainArgumentType.UIOnly;
                    break;
                case "rd":
                    AllowRdFeatures = true;
                    break;
                case "iconized":
                    StartIconized = true;
                    break;
                // rt is the twain switch and iconized combined in one argument.
                case "rt":
                    startInMode = ApplicationModes.TwainMode;
                    TwainArgument = TwainArgumentType.Twain;
                    StartIconized = true;
                    break;
                case "nrt":
                    startInMode = ApplicationModes.Terminate;
                    break;
                case "embedded":
                    Embedded = true;
                    break;
            }

            // This check runs after the switch for every argument. It sets SingleInstance and
            // reads the handle from the fourth character on, e.g. "ws:12" gives 12; when that text
            // is missing or not a number ("ws" alone, "ws:x") the exception is caught and the
            // handle becomes null.
            if (arg.StartsWith("ws"))
            {
                SingleInstance = true;
                try
                {
                    useScannerHandle = Convert.ToInt32(arg.Substring(3));
                }
                catch
                {
                    useScannerHandle = null;
                }
            }
            return true;
        }

        /// <summary>
        /// Lists only five of the switches handled above; the dialog blocks until closed, and the
        /// method then returns false.
        /// </summary>
        public bool ShowValidArguments()
        {
            MessageBox.Show("Options:\n" +
                            string.Format("{0}\t{1}\n", "-? -help", "show this message") +
                            string.Format("{0}\t{1}\n", "-scan", "start scan to file") +
                            string.Format("{0}\t{1}\n", "-print", "start scan to print") +
                            string.Format("{0}\t{1}\n", "-email", "start scan to email") +
                            string.Format("{0}\t{1}\n", "-start", "click Scan/Copy button"));
            return false;
        }
    }
}
