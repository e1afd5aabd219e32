/*
 * Turns command-line arguments into read-only properties that other code reads after ReadArguments
 * runs. Options start with '-' or '/', have that marker stripped and are matched without regard to
 * case. Any other argument that names an existing file becomes File. Options apply in order, so a
 * later mode option overwrites an earlier one, while flags such as Embedded only ever turn on.
 * Unknown options are ignored.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Nextimage
{
    class CmdArguments
    {
        /// <summary>
        /// Nullable, but ReadArguments always sets it to NormalMode before parsing, so it is null
        /// only if ReadArguments was never called.
        /// </summary>
        internal ApplicationModes? startInMode { get; private set; }
        /// <summary>
        /// Defaults to 0. It becomes null when the value after a "ws" option can't be parsed.
        /// </summary>
        internal int? useScannerHandle { get; private set; }
        internal bool SingleInstance { get; private set; }
        internal TwainArgumentType TwainArgument { get; private set; }

        internal bool RunResident { get; private set; }

        internal bool StartIconized { get; private set; }

        internal bool AllowRdFeatures { get; private set; }

        internal bool Embedded { get; private set; }
        internal string File { get; private set; }

        /// <summary>
        /// Always returns true; the result of each ReadArgument call, including false from the help
        /// option, is discarded.
        /// </summary>
        public bool ReadArguments(String[] args)
        {

            startInMode = ApplicationModes.NormalMode;
            useScannerHandle = 0;

            foreach (var raw in args)
            {
                // Trimming only affects option detection. The file test and the stored File use
                // the untrimmed raw text, and the last existing file named wins.
                var arg = raw.Trim();
                if (arg.Length > 0 && (arg[0] == '-' || arg[0] == '/'))
                {
                    //Remove the option marker
                    arg = arg.Substring(1);
                    ReadArgument(arg);
                }
                else if (System.IO.File.Exists(raw))
                {
                    File = raw;
                }
            }

            return true;
        }


        private bool ReadArgument(string arg)
        {
            // Help shows a message box and continues parsing the remaining arguments.
            if (arg.Equals("?", StringComparison.OrdinalIgnoreCase) || arg.Equals("help", StringComparison.OrdinalIgnoreCase))
                return ShowValidArguments();

            // Any option starting with "ws" matches. The handle is read from the fourth character
            // on, so "ws:42" gives 42, while "ws" or "ws5" throws inside the try and leaves the
            // handle null.
            if (arg.StartsWith("ws", StringComparison.OrdinalIgnoreCase))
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

            else if (arg.Equals("scan", StringComparison.OrdinalIgnoreCase))
                startInMode = ApplicationModes.OneTouchScan;

            else if (arg.Equals("print", StringComparison.OrdinalIgnoreCase))
                startInMode = ApplicationModes.OneTouchPrint;

            else if (arg.Equals("email", StringComparison.OrdinalIgnoreCase))
                startInMode = ApplicationModes.OneTouchEmail;

            else if (arg.Equals("start", StringComparison.OrdinalIgnoreCase))
                startInMode = ApplicationModes.OneTouchStart;

            else if (arg.Equals("twain", StringComparison.OrdinalIgnoreCase))
            {
                startInMode = ApplicationModes.TwainMode;
                TwainArgument = TwainArgumentType.Twain;
            }
            else if (arg.Equals("autoscan", StringComparison.OrdinalIgnoreCase))
            {
                startInMode = ApplicationModes.TwainAuto;
                TwainArgument = TwainArgumentType.Autoscan;
            }
            else if (arg.Equals("uionly", StringComparison.OrdinalIgnoreCase))
            {
                startInMode = ApplicationModes.TwainUionly;
                TwainArgument = TwainArgumentType.UIOnly;
            }
            else if (arg.Equals("rd", StringComparison.OrdinalIgnoreCase))
            {
                AllowRdFeatures = true;
            }
            else if (arg.Equals("iconized", StringComparison.OrdinalIgnoreCase))
                StartIconized = true;

            else if (arg.Equals("rt", StringComparison.OrdinalIgnoreCase))
            {
                // "rt" combines the twain start mode with starting iconized.
                startInMode = ApplicationModes.TwainMode;
                TwainArgument = TwainArgumentType.Twain;
                StartIconized = true;
            }
            else if (arg.Equals("nrt", StringComparison.OrdinalIgnoreCase))
            {
                startInMode = ApplicationModes.Terminate;
            }

            else if (arg.Equals("embedded",StringComparison.OrdinalIgnoreCase))
                Embedded = true;
            
            // Unmatched options fall through every branch and change nothing.
            return true;
        }


        /// <summary>
        /// Lists only the help, scan, print and email options in a modal message box and returns
        /// false.
        /// </summary>
        public bool ShowValidArguments()
        {
            string strHelp = "Options:\n" +
                             string.Format("{0}\t{1}\n", "-? -help", "show this message") +
                             string.Format("{0}\t{1}\n", "-scan", "start scan to file") +
                             string.Format("{0}\t{1}\n", "-print", "start scan to print") +
                             string.Format("{0}\t{1}\n", "-email", "start scan to email") ;
 
            System.Windows.Forms.MessageBox.Show(strHelp);

            return false;
        }
    }
}
