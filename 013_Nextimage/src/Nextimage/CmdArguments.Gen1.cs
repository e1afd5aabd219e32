/*
 * Turns command-line arguments into read-only settings. ReadArguments first sets the mode to
 * NormalMode and the scanner handle to 0. Each argument starting with '-' or '/' loses that first
 * character and is matched case-insensitively by ReadArgument. Any other argument that names an
 * existing file becomes File. Arguments are handled in order, so a later mode switch overwrites an
 * earlier one, e.g. "-scan -print" ends in OneTouchPrint.
 */
using System.Windows.Forms;
using IxnoRel.StateMachine;

namespace NEXTImage {
    class CmdArguments {

        /// <summary>
        /// startInMode and useScannerHandle stay null until ReadArguments runs; the other settings
        /// are already final defaults here.
        /// </summary>
        internal CmdArguments() {
            startInMode = null; //start-state machine in this mode
            useScannerHandle = null;
            SingleInstance = false;
            TwainArgument = TwainArgumentType.Off;
            RunResident = false;
            StartIconized = false;
            AllowRdFeatures = false;
            Embedded = false;
            File = null;
        }

        #region Properties
        /// <summary>
        /// Set by scan, print, email, twain, autoscan, uionly, rt and nrt; the last of these on the
        /// command line wins.
        /// </summary>
        internal ApplicationModes? startInMode { get; private set; }

        /// <summary>
        /// After ReadArguments this is 0 when no ws switch was given, and null when a ws switch had
        /// no readable number.
        /// </summary>
        internal int? useScannerHandle { get; private set; }

        internal bool SingleInstance { get; private set; }

        internal TwainArgumentType TwainArgument { get; private set; }

        internal bool RunResident { get; private set; }

        /// <summary>
        /// Set by either "iconized" or "rt".
        /// </summary>
        internal bool StartIconized { get;  private set; }
        
        internal bool AllowRdFeatures { get; private set; }

        internal bool Embedded { get; private set; }

        /// <summary>
        /// With several existing files on the command line, the last one is kept.
        /// </summary>
        internal string File { get; private set; }

		#endregion
		/// <summary>
		/// Returns true in every case; the false result of the help switch is not passed on, and
		/// parsing continues after it.
		/// </summary>
		public bool ReadArguments(string[] args)
        {
            // set default Arguments.
            startInMode = ApplicationModes.NormalMode;
            // A handle of 0 marks "no ws switch", which keeps it apart from null, meaning "ws
            // switch with a bad number".
            useScannerHandle = (int) 0;
            // parsing the commandline arguments
            foreach (string arg in args)
            {
                string work = arg.Trim();
                // An empty or all-blank argument has no character 0, so this index throws
                // IndexOutOfRangeException out of ReadArguments.
                if ((work[0] == '-') || (work[0] == '/'))
                {
                    // Only one prefix character is removed, so "--scan" becomes "-scan", which
                    // matches no switch and is ignored.
                    work = work.Substring(1);
                    ReadArgument(work);
                }
                else
                {
                    // The untrimmed argument is checked, and a non-switch argument that is not an
                    // existing file is dropped without notice.
                    if (System.IO.File.Exists(arg))
                    {
                        File = arg;
                    }
                }
            }

            return true;
        }

        //
        // parsing of a command-line argument
        // results is stored in member variables startInMode, useScannerHandle and SingleInstance
        //
        private bool ReadArgument(string arg)
        {
            if (arg.Equals("?", System.StringComparison.OrdinalIgnoreCase) || arg.Equals("help", System.StringComparison.OrdinalIgnoreCase))
            {
                return ShowValidArguments();
            }
            // This is a prefix match, so any switch starting with "ws" counts. Substring(3) skips
            // "ws" and one more character: "ws:42" gives 42, and "ws12" gives 2. A bare "ws" makes
            // Substring throw, and "ws:x" fails to convert; both end in the catch and leave the
            // handle null while SingleInstance stays true.
            if (arg.StartsWith("ws", System.StringComparison.OrdinalIgnoreCase))
            {
                this.SingleInstance = true;
                try
                {
                    this.useScannerHandle = System.Convert.ToInt32(arg.Substring(3));
                }
                catch (System.Exception)
                {
                    this.useScannerHandle = null;
                }
            }
            else
            {
                // The remaining switches must match exactly; an unknown switch falls through every
                // branch and changes nothing.
                if (arg.Equals("scan", System.StringComparison.OrdinalIgnoreCase))
                {
                    this.startInMode = ApplicationModes.OneTouchScan;
                }
                else
                {
                    if (arg.Equals("print", System.StringComparison.OrdinalIgnoreCase))
                    {
                        this.startInMode = ApplicationModes.OneTouchPrint;
                    }
                    else
                    {
                        if (arg.Equals("email", System.StringComparison.OrdinalIgnoreCase))
                        {
                            this.startInMode = ApplicationModes.OneTouchEmail;
                        }
                        else
                        {   
                            // "start" is accepted as a switch but changes no setting.
                            if (arg.Equals("start", System.StringComparison.OrdinalIgnoreCase))
                            {
                                // just ignore
                            }
                            else
                            {
                                // The twain switches set both the mode and TwainArgument, so a
                                // later "scan" changes the mode but leaves TwainArgument as it
                                // was.
                                if (arg.Equals("twain", System.StringComparison.OrdinalIgnoreCase))
                                {
                                    this.startInMode = ApplicationModes.TwainMode;
                                    TwainArgument = TwainArgumentType.Twain;
                                }
                                else
                                {
                                    if (arg.Equals("autoscan", System.StringComparison.OrdinalIgnoreCase))
                                    {
                                        this.startInMode = ApplicationModes.TwainAuto;
                                        TwainArgument = TwainArgumentType.Autoscan;
                                    }
                                    else
                                    {
                                        if (arg.Equals("uionly", System.StringComparison.OrdinalIgnoreCase))
                                        {
                                            this.startInMode = ApplicationModes.TwainUionly;
                                            TwainArgument = TwainArgumentType.UIOnly;
                                        }
                                        else
                                        {
                                            if (arg.Equals("rd", System.StringComparison.OrdinalIgnoreCase))
                                            {
                                                AllowRdFeatures = true;
                                            }
                                            else
                                            {
                                                if (arg.Equals("iconized", System.StringComparison.OrdinalIgnoreCase))
                                                {
                                                    StartIconized = true;
                                                }
                                                else
                                                {
                                                    // "rt" is the same as "twain" plus "iconized".
                                                    if (arg.Equals("rt", System.StringComparison.OrdinalIgnoreCase))
                                                    {
                                                        this.startInMode = ApplicationModes.TwainMode;
                                                        TwainArgument = TwainArgumentType.Twain;
                                                        StartIconized = true;
                                                    }
                                                    else
                                                    {
                                                        if (arg.Equals("nrt", System.StringComparison.OrdinalIgnoreCase))
                                                        {
                                                            this.startInMode = ApplicationModes.Terminate;
                                                        }
                                                        else
                                                        {
                                                            if (arg.Equals("embedded", System.StringComparison.OrdinalIgnoreCase))
                                                            {
                                                                Embedded = true; // Embedded specific stuff
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Every switch other than help returns true, including unknown ones.
            return true;
        }

        //
        // display the valid command-line arguments
        //
        public bool ShowValidArguments()
        {
            // not localized since these command-line arguments may not be altered !         
            string str = "Options:\n" + 
                string.Format("{0}\t{1}\n", "-? -help" , "show this message") +
                string.Format("{0}\t{1}\n", "-scan", "start scan to file") +
                string.Format("{0}\t{1}\n", "-print", "start scan to print") +
                string.Format("{0}\t{1}\n", "-email", "start scan to email");
            // The box is modal and has no owner, so parsing stops until the user closes it.
            System.Windows.Forms.MessageBox.Show(str);
            return false;
        }
    }
}
