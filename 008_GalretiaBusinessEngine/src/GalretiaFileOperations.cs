/*
 * Drives a task engine that loads an image file, runs detection tasks on it and applies edit
 * settings, in a quick preview mode and a full final mode. InitializeOperations creates the engine
 * and the state objects, and the engine's completion event then advances the shared state machine.
 * Parameter objects are created lazily under _thisLock. Each one reports changes to
 * OnFileTaskParamChanged, which queues detector updates, copies detected values into the adjust
 * parameters, pushes edit settings back to the engine and tracks changes against the current file
 * preset. UpdateFileEditSettings, UpdateColorManagement and BuildFileAnalysisStack all read
 * _bFinalFileEdit to choose between the preview path and the final-resolution path.
 */
using System;
using System.Text;
using System.Globalization;
using GalretiaLog;
using QuaveBex;
using Galretia.BusinessEngine.TaskEngineWrapper;
using Galretia.BusinessEngine.StateMachine;


namespace Galretia.BusinessEngine
{
    /// <summary>
    /// Owns the file-to-file task engine and every parameter set tied to it. The states, guards and
    /// actions it creates receive this instance, so they can reach the engine and the parameters
    /// through the members below.
    /// </summary>
    public class GalretiaFileOperations : GalretiaOperationsBase
    {
        /// <summary>
        /// Created once by InitializeOperations, which throws if this is already set, and closed in
        /// Close. Most code reaches it through FileTE, which waits until the engine reports it is
        /// open.
        /// </summary>
        internal TaskEngine _fileTE = null;                         // Instance
        /// <summary>
        /// Needed before a parameter change arrives, because OnFileTaskParamChanged, TheFilePresets
        /// and the profile-list handlers all dereference it.
        /// </summary>
        private GalretiaGeneralOperations generalOperations = null;      // reference from init
        /// <summary>
        /// When true, UpdateFileEditSettings applies crop, scale, rotation and color management
        /// instead of the preview defaults. BuildFileAnalysisStack also skips detectors whose
        /// results are already known.
        /// </summary>
        internal bool _bFinalFileEdit = false;                      // are we operating as the full resolution engine?

        // Guards and Actions instances
        internal FileGuards fileGuards = null;
        /// <summary>
        /// Built in the constructor, so the GeneralOperations setter can pass the reference on
        /// without a null check.
        /// </summary>
        internal FileActions fileActions = null;

        // States instances
        internal FileEmpty fileEmptyState = null;
        /// <summary>
        /// The five state objects are created in InitializeOperations and closed in Close, so Close
        /// expects InitializeOperations to have run first.
        /// </summary>
        internal LoadingFile loadingFile = null;
        internal AnalysingFile analysingFile = null;
        internal FileEdit fileEdit = null;
        internal FinalFileEdit finalFileEdit = null;

        // ----------- General consts/vars:
        private string _currentlyLoadedFile = null;
        /// <summary>
        /// Lazily built by TheFileAdjustParams, which also stores it in the base field m_adjust.
        /// Close detaches the change handler from it.
        /// </summary>
        private ParamsFileAdjust _theFileAdjustParams = null;
        /// <summary>
        /// Lazily built from the engine by InputFileSpecs. HaveLoadedFile, the destination and
        /// original parameters, and the crop conversion read its size, resolution and scan modes.
        /// </summary>
        private GalretiaInputFileSpecs _inputFileSpecs = null;
        /// <summary>
        /// Re-entrancy flag for the printer-profile handler. It is true only while that handler
        /// resets the scan side's list.
        /// </summary>
        private bool _inCall_FilePrinterSpecs_evNotifyPrinterProfileListChanged = false;
        /// <summary>
        /// Lazily built by TheFilePresets, which passes generalOperations, so that reference must
        /// already be set.
        /// </summary>
        private GalretiaFilePresets _theFilePresets = null;
        /// <summary>
        /// Set by CheckFileParameterChanged. Nothing in this class clears it; only the property
        /// setter does.
        /// </summary>
        private bool _bIsFileParameterChangedSinceLastSave = false;
        /// <summary>
        /// The two flags below play the same re-entrancy role for the CLC and output ICC
        /// profile-list handlers.
        /// </summary>
        private bool _inCall_FileColorManagement_evNotifyClcProfileListChanged = false;
        private bool _inCall_FileColorManagement_evNotifyOutputIccProfileListChanged = false;

        // ----------- getters and setters
        internal GalretiaGeneralOperations GeneralOperations
        {
            get { return generalOperations; }
            set 
            { 
                generalOperations = value;

                // Keeps the actions object in step, so that code there works with the same general
                // operations instance as this class.
                this.fileActions.generalOperations = value;
            }
        }
        /// <summary>
        /// A non-empty value is one of the three conditions HaveLoadedFile needs before it reports
        /// a loaded file.
        /// </summary>
        internal string CurrentlyLoadedFile
        {
            get { return _currentlyLoadedFile; }
            set { _currentlyLoadedFile = value; }
        }

        // --------------------------------------------- Constructor ------------------------------------

        internal GalretiaFileOperations(GalretiaBusinessLogicEvents Events, CommonOperationsVariables CommonVars)
            : base(Events, CommonVars)
        {
            // The guards and actions share CommonOperationsVars with this instance. The actions
            // also get the event hub, so that it can raise business-logic events.
            this.fileGuards = new FileGuards(this, CommonOperationsVars);
            this.fileActions = new FileActions(this, CommonOperationsVars, events);
        }

        // --------------------------------------------- Initialization ------------------------------------
        internal override void Close()
        {
            // The engine is closed first, before the states, guards and actions that drive it. The
            // null check covers a Close that runs without InitializeOperations ever having been
            // called.
            if (null != _fileTE) { _fileTE.Close(); }
            
            // These calls assume InitializeOperations has created the states; each one is
            // dereferenced without a check.
            this.fileEmptyState.Close();
            this.loadingFile.Close();
            this.analysingFile.Close();
            this.fileEdit.Close();
            this.finalFileEdit.Close();            
            
            // Guards and actions come from the constructor, so they are always present here.
            this.fileGuards.Close();
            this.fileActions.Close();

            // Each lazily created parameter set was subscribed on first access. Only the sets that
            // were actually built are unsubscribed, hence the null checks. Removing a newly
            // constructed delegate works because delegate equality compares the target and the
            // method.
            if (null != this.m_destinationParams)
            {
                this.m_destinationParams.ParamChanged -= new EventHandler<ParamEventArgs>(OnFileTaskParamChanged);
            }

            if (null != this.m_regionParams)
            {
                this.m_regionParams.ParamChanged -= new EventHandler<ParamEventArgs>(OnFileTaskParamChanged);
            }

            if (null != this._theFileAdjustParams)
            {
                this._theFileAdjustParams.ParamChanged -= new EventHandler<ParamEventArgs>(OnFileTaskParamChanged);
            }

            // The base cleanup runs last, after this class has released its own subscriptions.
            base.Close();
        }

        /// <summary>
        /// Must run exactly once, before any engine-dependent property is used. A second call
        /// throws, because _fileTE is then already set.
        /// </summary>
        internal void InitializeOperations()
        {
            using (new LogRegion())
            {
                if (null != _fileTE) { throw new System.InvalidOperationException("The operation is not supported at this point."); }
                // The error handler is wired before anything else touches the new engine.
                _fileTE = new TaskEngine();
                _fileTE.NotifyTEErrorMessageHandler += new 
                            TaskEngineWrapper.TaskEngine.ErrorMessageHandler(TEErrorMessageHandler);
                
                // The detection results are bound to this engine. m_detection must exist before
                // TheFileAdjustParams is first read, because the adjust parameters receive it at
                // construction.
                this.m_detection = new GalretiaDetectionResults(_fileTE);
                // The completion handler is attached before OpenAsync starts. This ensures the
                // Initialized completion is not missed.
                _fileTE.TaskComplete += this.fileTE_TaskCompleted;
                
                // It is important to open the proper instance in case of duplex.
                _fileTE.OpenAsync(TaskEngine.Task.FileToFile);
                // The states are created only after the engine open has been requested. They all
                // share this instance, CommonOperationsVars and the event hub.
                fileEmptyState = new FileEmpty(this, CommonOperationsVars, events);
                loadingFile = new LoadingFile(this, CommonOperationsVars, events);
                analysingFile = new AnalysingFile(this, CommonOperationsVars, events);
                fileEdit = new FileEdit(this, CommonOperationsVars, events);
                finalFileEdit = new FinalFileEdit(this, CommonOperationsVars, events);

            } // using 
        }
        
        // ------ Instances, TaskEngine and enums
        // file TE instance
        internal TaskEngine FileTE
        {
            // Blocks the calling thread by polling every 100 ms until the engine reports it is
            // open. A first access on the thread that must complete the open would therefore wait
            // for as long as the open takes.
            get
            {
                if (null == _fileTE) { using (new LogRegion()) { } }

                while (false == _fileTE.IsOpen)
                {
                    System.Threading.Thread.Sleep(100);
                } // endwhile
                return _fileTE;
            }
        }

        // Handle TaskEngine Events
        void fileTE_TaskCompleted(object sender, TaskEngine.TaskCompleteEventArgs e)
        {
            // quick lock:
            lock (_thisLock)
            {
                using (new LogRegion())
                {
                    // Any error on the completed task, including the initialization task, sets the
                    // shared unresolved-error flag. A clean completion clears it.
                    CommonOperationsVars._bUnresolvedError = (null != e.Error);

                    // The Initialized completion only marks the engine as ready and lets
                    // CheckIfInitialized decide on the overall start-up. It returns early, so the
                    // state machine is not advanced for it.
                    if (TaskEngine.Task.Initialized == e.Task)
                    {
                        CommonOperationsVars._bFileTEInitialized = true;
                        CheckIfInitialized(e);

                        return;
                    } // endif. init
                    else
                    {
                        // Every other task completion moves the shared state machine forward,
                        // through Cancel when the task was cancelled and through TaskDone
                        // otherwise.
                        if (e.Cancelled)
                        {
                            CommonOperationsVars.TheStateMachine.Cancel();
                        }
                        else
                        {
                            CommonOperationsVars.TheStateMachine.TaskDone();
                        } // endif Cancelled
                    } // endif. the rest

                } // using
            } // w. lock
        }

        // ------------------------------ File  dimensions
        internal int DataWidthFile
        {
            // Reads the engine's data size and keeps only the width. An exception thrown by the
            // engine or its data manager is swallowed and reported as 0.
            get
            {
                int valWidth = 0;
                try
                {
                    int dummy;
                    // GetDataSize returns both dimensions; the height is discarded here.
                    _fileTE.DataManager.GetDataSize(out valWidth, out dummy);
                }
                catch (Exception)
                {
                    return 0;
                }
                return valWidth;
            }
        }

        /// <summary>
        /// Same query as DataWidthFile, but it keeps the height. Any exception again yields 0.
        /// </summary>
        internal int DataHeightFile
        {
            get
            {
                int valWidth = 0;
                int valHeight = 0;
                try
                {
                    _fileTE.DataManager.GetDataSize(out valWidth, out valHeight);
                }
                catch (Exception)
                {
                    return 0;
                }
                return valHeight;
            }
        }


        /// <summary>
        /// Gets whether application loaded a file.
        /// </summary>
        public bool HaveLoadedFile
        {
            // A file counts as loaded only when a file name is recorded and the input specs report
            // a non-zero width and length. A name with a zero-sized image, for example, gives
            // false.
            get
            {
                if (    false == string.IsNullOrEmpty(CurrentlyLoadedFile)
                        && 0 != InputFileSpecs.Width
                        && 0 != InputFileSpecs.Length)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        // ----------------------------------- Parameters ---------------------------------
        // (Re) init and external data wrt parameters
        
        // Destination
        internal override ParamsDestination TheDestinationParams
        {
            // Created on first access under _thisLock. It needs the output specs, the printer
            // specs and the open engine, so reaching it can block inside FileTE.
            get
            {
                lock (_thisLock)
                {
                    if (null == m_destinationParams)
                    {
                        using (new LogRegion())
                        {
                            // The fifth argument is passed as false for every parameter set
                            // created here. The input specs are set right after construction.
                            m_destinationParams = new ParamsDestination(TheOutputFileSpecs, PrinterSpecs, FileTE, "FILE-DESTINATION", false);
                            ((ParamsDestination)m_destinationParams).InputFileSpecs = InputFileSpecs; // needed by ParamsDestination for Fixed rotation.

                            // Callback so we get informed of internal changes.
                            m_destinationParams.ParamChanged += OnFileTaskParamChanged; // attach delegate to handle param changes
                        }
                    } // endif
                }

                // Returned outside the lock. After the first call the field is never reset here,
                // so the same instance comes back every time.
                return m_destinationParams;
            } // end get
        }


        // Original
        internal override ParamsOriginal TheOriginalParams
        {
            get
            {
                lock (_thisLock)
                {
                    // Built lazily like the destination parameters and linked to the same input
                    // file specs. Its changes also flow into OnFileTaskParamChanged.
                    if (null == m_originalParams)
                    {
                        using (new LogRegion())
                        {
                            m_originalParams = new ParamsOriginal("FILE-ORIGINAL", false);

                            // Callback so we get informed of internal changes.
                            m_originalParams.ParamChanged += OnFileTaskParamChanged; // attach delegate to handle param changes

                            // Should be initialized by the init from GeneralOperations
                            m_originalParams.FileSpecs = InputFileSpecs;
                        }
                    } // endif

                }

                return m_originalParams;
            } // end get

        }


        // Scan regions
        internal override ParamsScanRegions TheRegionParams
        {
            get
            {
                lock (_thisLock)
                {
                    // The first access also creates the original and destination parameters if
                    // needed. The nested getters take _thisLock again, which C# allows on the same
                    // thread because lock is re-entrant.
                    if (null == m_regionParams)
                    {
                        using (new LogRegion())
                        {
                            // Built from the original and destination parameters, and then stored
                            // back into both of them. All three therefore refer to the same region
                            // object.
                            m_regionParams = new ParamsScanRegions(null,
                                this, TheOriginalParams, TheDestinationParams);

                            //  Callback so we get informed of internal changes.
                            m_regionParams.ParamChanged += OnFileTaskParamChanged; // attach delegate to handle param changes

                            // now these are interlocked:
                            TheOriginalParams.TheRegionParams = m_regionParams;
                            TheDestinationParams.TheRegionParams = m_regionParams;
                        }
                    } // endif

                }

                return m_regionParams;
            } // end get

        }

        internal ParamsFileAdjust TheFileAdjustParams
        {
            get
            {
                lock (_thisLock)
                {
                    // The adjust parameters take the input specs and the detection results.
                    // m_detection therefore has to exist first, which InitializeOperations
                    // ensures.
                    if (null == _theFileAdjustParams)
                    {
                        using (new LogRegion())
                        {
                            // The same object is also published as m_adjust. Base-class code that
                            // works on m_adjust thus sees this file-specific instance.
                            _theFileAdjustParams = new ParamsFileAdjust(InputFileSpecs, m_detection);

                            // Callback so we get informed of internal changes.
                            _theFileAdjustParams.ParamChanged += OnFileTaskParamChanged; // attach delegate to handle param changes

                            // Base, all others connect to this one.
                            this.m_adjust = _theFileAdjustParams;

                        }
                    } // endif

                }

                return _theFileAdjustParams;
            } // end get

        }



        /// <summary>
        /// Built once from the open engine under the lock. TheDestinationParams reads it, so either
        /// can trigger the first engine wait.
        /// </summary>
        internal override GalretiaOutputFileSpecs TheOutputFileSpecs
        {
            get
            {
                lock (_thisLock)
                {
                    if (null == m_outputFileSpecs)
                    {
                        using (new LogRegion())
                        {
                            m_outputFileSpecs = new GalretiaOutputFileSpecs(FileTE);
                        }
                    }
                    return m_outputFileSpecs;
                }
            } // end get
        } // end property


        /// <summary>
        /// Built once from the open engine under the lock and shared with the destination, original
        /// and adjust parameters.
        /// </summary>
        internal GalretiaInputFileSpecs InputFileSpecs
        {
            get
            {
                lock (_thisLock)
                {
                    if (null == _inputFileSpecs)
                    {
                        using (new LogRegion())
                        {
                            _inputFileSpecs = new GalretiaInputFileSpecs(FileTE);
                        }
                    }
                    return _inputFileSpecs;
                }
            } // end get
        } // end property

        /// <summary>
        /// Created on first access. Its profile-list change event is hooked so that the scan-side
        /// printer list can be kept in step.
        /// </summary>
        internal override GalretiaPrinterSpecs PrinterSpecs
        {
            get
            {
                lock (_thisLock)
                {
                    if (null == m_printerSpecs)
                    {
                        using (new LogRegion())
                        {
                            m_printerSpecs = new GalretiaPrinterSpecs(FileTE);

                            // This subscription is never removed in Close.
                            m_printerSpecs.evNotifyPrinterProfileListChanged +=
                                new GalretiaPrinterSpecs.NotifyPrinterProfileListChangedHandler(_filePrinterSpecs_evNotifyPrinterProfileListChanged);
                        }
                    } // endif
                    return m_printerSpecs;
                } // lock
            } // end get
        } // end property

        // _filePrinterSpecs_evNotifyPrinterProfileListChanged
        void _filePrinterSpecs_evNotifyPrinterProfileListChanged()
        {
            // Resetting the scan side's list can raise this same notification again. The flag
            // makes a nested call do nothing until the outer call finishes.
            if ( ! _inCall_FilePrinterSpecs_evNotifyPrinterProfileListChanged )
            {
                _inCall_FilePrinterSpecs_evNotifyPrinterProfileListChanged = true;

                // Reaches the scan operations through generalOperations, so the GeneralOperations
                // property must be set before a printer list change can arrive.
                this.generalOperations.scanOperations.PrinterSpecs.ResetList();

                // A forced notification on the scan printer name makes listeners of the scan
                // destination refresh against the newly reset list.
                this.generalOperations.scanOperations.TheDestinationParams.
                    PrinterName.ForceNotifyValueChanged();

                _inCall_FilePrinterSpecs_evNotifyPrinterProfileListChanged = false;
            }
        }

        /// <summary>
        /// Unlike the other lazy getters, this one returns the field after the lock is released.
        /// The construction itself still happens only once under _thisLock.
        /// </summary>
        internal GalretiaFilePresets TheFilePresets
        {
            get
            { 
                lock (_thisLock)
                {
                    if (null == _theFilePresets)
                    {
                        using (new LogRegion())
                        {
                            _theFilePresets = new GalretiaFilePresets(this, generalOperations);
                        }
                    } // endif
                } // lock
                return _theFilePresets;
            } // end get
        }

        // Callback so we can act to params changes - scan edit
        internal void OnFileTaskParamChanged(object sender, ParamEventArgs a)
        {
            // Single handler for every parameter set created here. It runs its steps in a fixed
            // order: the change-since-save flag, queued detector updates, the per-id special
            // cases, an engine settings refresh and then preset tracking.
            using (new GalretiaLog.LogRegion(@"id: " + a.paramId))
            {
                // Forced changes skip the change-since-save flag, the FILE_MODE correction and the
                // engine refresh. They still go through the detector queues and the preset check.
                PARAMETER_ID paramID = a.paramId;

                // File changes screwing things up:
                CheckFileParameterChanged(paramID, a.bForced);

                // Check for histogram, bw levels and palette updates
                generalOperations.QueueUpdatePaletteIfNeccessary(paramID);
                // These calls only queue work, and generalOperations decides whether the id is
                // relevant, so this handler does not wait for detection.
                generalOperations.QueueUpdateBwLevelsIfNeccessary(paramID);
                generalOperations.QueueUpdateHistogramIfNeccessary(paramID);

                // The special cases below copy detected values into the adjust parameters, or keep
                // destination and adjust values consistent.
                switch (paramID)
                {
                    // ------- File special cases, copied from generic params: --------

                    // A forced change might have changed the histogram mode on us
                    // and we need to fix it before it does not happen:
                    case PARAMETER_ID.FILE_MODE:

                        // Update the histomode in detection results:
                        m_detection.HistogramModeCurrent = this.TheDestinationParams.ScanMode.Value;

                        // For a user change, the destination scan mode is forced back to the
                        // adjust scan mode whenever the two differ. History recording is switched
                        // off for this write and then restored to its previous state, so the
                        // correction leaves no undo step of its own.
                        if (false == a.bForced && TheDestinationParams.ScanMode.Value != this.TheFileAdjustParams.ScanMode.Value)
                        {
                            // Saving and restoring the flag keeps history off if it was already
                            // off when this handler was entered.
                            bool bInHistory = HistoryActionManager.TheHistoryActionManager.HistoryEnabled;
                            HistoryActionManager.TheHistoryActionManager.HistoryEnabled = false;
                            TheDestinationParams.ScanMode.Value = this.TheFileAdjustParams.ScanMode.Value;
                            HistoryActionManager.TheHistoryActionManager.HistoryEnabled = bInHistory;
                        }
                        break;

                    // When auto index color is on and a color map has been detected, the map is
                    // copied into the adjust parameters. AddNextToHistory is false around the
                    // write, so the automatic value is not recorded as a user step.
                    case PARAMETER_ID.FILE_AUTO_INDEXCOLOR:
                        if (this.TheFileAdjustParams.AutoIndexedColor.Value && 
                                m_detection.ColorMapDetected)
                        {
                            HistoryActionManager.TheHistoryActionManager.AddNextToHistory = false;
                            this.TheFileAdjustParams.IndexedColorMap.Value = m_detection.ColorMap;
                            HistoryActionManager.TheHistoryActionManager.AddNextToHistory = true;
                        }
                        break;
                            
                    // Auto align either queues an alignment detection when no angle is known yet,
                    // or copies the known angle straight into Align without a history step.
                    case PARAMETER_ID.FILE_AUTOALIGN:
                            if (this.TheFileAdjustParams.AutoAlign.Value)
                            {
                                if (false == m_detection.AlignmentDetected)
                                {
                                    // schedule update and do not wait for results here if it is auto align 
                                    // and we don't have a value
                                    generalOperations.QueueUpdateAlignment();
                                }
                                else
                                {
                                    HistoryActionManager.TheHistoryActionManager.AddNextToHistory = false;
                                    this.TheFileAdjustParams.Align.Value = m_detection.Alignment;
                                    HistoryActionManager.TheHistoryActionManager.AddNextToHistory = true;
                                }
                            }
                            break;

                    // Runs only when inheriting is switched on and a display name exists. It
                    // copies the input file's format, file name and directory into the destination
                    // as history values, and then submits them together.
                    case PARAMETER_ID.DEST_INHERIT_FILENAME:
                            if (TheDestinationParams.InheritFilename.Value &&
                                 false == string.IsNullOrEmpty(InputFileSpecs.CurrentFileNameDisplay))
                            {
                                // A format the destination cannot write falls back to the
                                // destination's default format, so the inherited format is always
                                // one of its valid values.
                                if (TheDestinationParams.FileFormat.ValidEnums.Contains(InputFileSpecs.FileFormat))
                                {
                                    TheDestinationParams.FileFormat.AddValueToHistory(InputFileSpecs.FileFormat);
                                }
                                else
                                {
                                    // set to default if file format not in valid enums
                                    TheDestinationParams.FileFormat.AddValueToHistory(TheDestinationParams.FileFormat.Default);
                                }

                                // For a display name such as C:\scans\page.tif, the file name
                                // becomes page.tif and the path becomes C:\scans.
                                TheDestinationParams.FileName.AddValueToHistory(System.IO.Path.GetFileName(
                                        InputFileSpecs.CurrentFileNameDisplay));

                                TheDestinationParams.FilePath.AddValueToHistory(System.IO.Path.GetDirectoryName(
                                        InputFileSpecs.CurrentFileNameDisplay));

                                
                                // The three values added above are committed together here.
                                HistoryActionManager.SubmitHistoryActions(false);
                            }
                            break;

                    // The two enhance cases copy the detected black or white level once detection
                    // has produced one, without a history step. Until a level is detected, nothing
                    // changes.
                    case PARAMETER_ID.FILE_AUTO_ENHANCE_BLACK:
                            if (this.TheFileAdjustParams.AutoEnhanceBlack.Value && m_detection.BwLevelDetected)
                            {
                                HistoryActionManager.TheHistoryActionManager.AddNextToHistory = false;
                                this.TheFileAdjustParams.EnhanceBlack.Value = m_detection.BwLevelBlack;
                                HistoryActionManager.TheHistoryActionManager.AddNextToHistory = true;
                            }
                            break;
                    case PARAMETER_ID.FILE_AUTO_ENHANCE_WHITE:
                            if (this.TheFileAdjustParams.AutoEnhanceWhite.Value && m_detection.BwLevelDetected)
                            {
                                HistoryActionManager.TheHistoryActionManager.AddNextToHistory = false;
                                this.TheFileAdjustParams.EnhanceWhite.Value = m_detection.BwLevelWhite;
                                HistoryActionManager.TheHistoryActionManager.AddNextToHistory = true;
                            }
                            break;

                    default:
                            break;
                }// endswitch - the "real" settings.

                // Parameters affecting the edited image: refresh the engine settings.
                if ((int)paramID > 1280 && (int)paramID < 1347 && HaveLoadedFile && false == a.bForced)
                {
                    // Reached only for a user change whose numeric id lies strictly between 1280
                    // and 1347, that is 1281 to 1346, and only while a file is loaded. The
                    // engine's edit settings are then rebuilt from the current parameters.
                    UpdateFileEditSettings();
                }

                // -- in case we are in file, and it is a preset time, we need to verify 
                // whether any param got changed wrt. a preset.
                if (    this.CommonOperationsVars._inStateGroup == StateGroup.StateGroupFile 
                     && null != TheFilePresets.CurrentPreset )
                {
                    // The starting value is the overall changed-from-preset status. It is kept
                    // unchanged when a lookup returns a value other than 1 or 0.
                    bool bPresetStatus = TheFilePresets.IsChangedFromCurrentPreset;

                    // A null here means the current preset holds no value for this id, and then
                    // the preset state is left alone.
                    object checkValue = TheFilePresets.GetPresetValueFromId(paramID);

                    // still won't be 100% sure, if presets do not follow exactly tghe values. But this works now and the app has
                    // a notion of running off a preset or not, which will then be checked.

                    if ( null != checkValue )
                    {
                        // Check whether param id is in adjust, output or original sections:
                        // check translateParams definitions to see which params is in which params class.
                        // CustomParams for output size and resolution :

                        int retCase = TheFileAdjustParams.IsThisAChangedValueYouKnow(paramID, ref checkValue);
                        // Each parameter set returns -1 for an id it does not own. They are asked
                        // in a fixed order, adjust, original, destination and then custom, and the
                        // first owner answers.
                        if (-1 == retCase)
                        {
                            retCase = TheOriginalParams.IsThisAChangedValueYouKnow(paramID, ref checkValue);
                        }
                        if (-1 == retCase)
                        {
                            retCase = TheDestinationParams.IsThisAChangedValueYouKnow(paramID, ref checkValue);
                        }
                        if (-1 == retCase)
                        {
                            retCase = generalOperations.TheCustomParams.IsThisAChangedValueYouKnow(paramID, ref checkValue);
                        }

                        // A result of 1 marks the id as changed against the preset and a result of
                        // 0 marks it as matching. Both are decided by comparing the preset value
                        // passed by reference.
                        if (1 == retCase) { bPresetStatus = true; }
                        else if (0 == retCase) { bPresetStatus = false; }

                        // overwrite or leave as is - in case we didn't find it.
                        if (-1 != retCase)
                        {
                            // Updated only when some parameter set recognized the id. An id that
                            // no set owns leaves the preset tracking untouched.
                            TheFilePresets.SetPresetIdChangeState(paramID, bPresetStatus);
                        }

                    } // endif checkValue

                } // endif StateGroupFile and CurrentPreset
            } // using LogRegion..

        } // end OnFileTaskParamChanged

        /// <summary>
        /// Set to true by CheckFileParameterChanged, and cleared only through this setter.
        /// </summary>
        internal bool FileParameterChangedSinceLastSave
        {
            // Note that these params are ONLY reset when a file load happens, nothing else!!
            get { return _bIsFileParameterChangedSinceLastSave; }
            set { _bIsFileParameterChangedSinceLastSave = value; }
        }
        /// <summary>
        /// Marks the file as edited since the last save, but only for user changes made while the
        /// state machine is in the file state group. Forced changes and changes in other groups
        /// never set the flag.
        /// </summary>
        private void CheckFileParameterChanged(PARAMETER_ID id, bool bForced)
        {
            // see whether we are in file mode, and the parameter affects ours

            // If it is a forced change by the app, we don't need to care, but in case
            // of the user changing the parameters, we need to check:

            if ((StateGroup.StateGroupFile == CommonOperationsVars._inStateGroup) &&
                  (false == bForced))
            {
                // The ids listed below cover crop geometry, image adjustments and output size. Any
                // other id, for example a destination file name, leaves the flag as it is.
                switch (id)
                {
                    // Since this is called from restore original params as well,
                    // we can safely assume the source of the param change did success in
                    // there, too.
                    // In contrast to this, this is not the case for adjust params restore.
                    // However, setting the flag to true has no side effect and this is the 
                    // safest way to implement this new requirement.

                    // --------------------------- Original Params

                    case PARAMETER_ID.ORIGINAL_WIDTH:
                    case PARAMETER_ID.ORIGINAL_LENGHT:
                    case PARAMETER_ID.ORIGINAL_YOFFSET:
                    case PARAMETER_ID.ORIGINAL_XOFFSET:
                    case PARAMETER_ID.ORIGINAL_PAPERSIZE:

                    // --------------------------- Adjust Params
                    case PARAMETER_ID.FILE_MODE:
                    case PARAMETER_ID.FILE_INVERT:
                    case PARAMETER_ID.FILE_MIRROR:
                    case PARAMETER_ID.FILE_THRESHOLD:
                    case PARAMETER_ID.FILE_BLUR:
                    case PARAMETER_ID.FILE_LEVEL:
                    case PARAMETER_ID.FILE_WHITEPOINT:
                    case PARAMETER_ID.FILE_WHITEPOINTR:
                    case PARAMETER_ID.FILE_WHITEPOINTG:
                    case PARAMETER_ID.FILE_WHITEPOINTB:
                    case PARAMETER_ID.FILE_BLACKPOINT:
                    case PARAMETER_ID.FILE_BLACKPOINTR:
                    case PARAMETER_ID.FILE_BLACKPOINTG:
                    case PARAMETER_ID.FILE_BLACKPOINTB:
                    case PARAMETER_ID.FILE_UNSHARP_RADIUS:
                    case PARAMETER_ID.FILE_UNSHARP_INTENSITY:
                    case PARAMETER_ID.FILE_UNSHARP_THRESHOLD:
                    case PARAMETER_ID.FILE_GAMMA:
                    case PARAMETER_ID.FILE_INDEXCOLOR_MAP:
                    case PARAMETER_ID.FILE_SATURATION:
                    case PARAMETER_ID.FILE_BALANCE:
                    case PARAMETER_ID.FILE_BALANCER:
                    case PARAMETER_ID.FILE_BALANCEG:
                    case PARAMETER_ID.FILE_BALANCEB:
                    case PARAMETER_ID.FILE_BRIGHTNESS:
                    case PARAMETER_ID.FILE_CONTRAST:
                    case PARAMETER_ID.FILE_DESPECLE:
                    case PARAMETER_ID.FILE_HOLEFILLING:
                    case PARAMETER_ID.FILE_ENHANCE_GRAY:
                    case PARAMETER_ID.FILE_ENHANCE_WHITE:
                    case PARAMETER_ID.FILE_AUTO_ENHANCE_WHITE:
                    case PARAMETER_ID.FILE_AUTO_ENHANCE_BLACK:
                    case PARAMETER_ID.FILE_ENHANCE_BLACK:
                    case PARAMETER_ID.FILE_ALIGN:
                    case PARAMETER_ID.FILE_FIXED_ROTATION:

                    // --------------------------- Destination Params
                    case PARAMETER_ID.DEST_OUTPUTSCALE:
                    case PARAMETER_ID.DEST_OUTPUTWIDTH:
                    case PARAMETER_ID.DEST_OUTPUTLENGTH:
                    case PARAMETER_ID.DEST_OUTPUTYOFFSET:
                    case PARAMETER_ID.DEST_OUTPUTXOFFSET:
                        {
                            // The flag is only ever raised here. A later change back to the saved
                            // value does not clear it.
                            FileParameterChangedSinceLastSave = true;
                            break;
                        }

                    default:
                        {
                            break;
                        }
                }
            } // endif - FILE_TE MODE // bForced
        } // endfunc



        // --------- Build TE properties
        internal QuaveBex.GalretiaError.ErrorCodesIxnoRel UpdateFileEditSettings()
        {
            // Rebuilds the engine properties from the current parameters. In preview mode it sets
            // only the mode filter, the fill color, neutral transform values and the filter
            // settings. Final mode adds color management, crop, scale, the expected output size
            // and rotation. It returns GALRETIA_CANCEL when the crop is empty and
            // GALRETIA_RETURN_OK otherwise.
            using (new LogRegion())
            {
                // Handle the file editing TE properties. Aequivalent to the GalretiaEdit.cpp, Edit::GetParams().
                TaskEngine _tec = FileTE;

                // The zoom factor stays 1.0 in final mode. In preview, the UI supplies it through
                // the event, and the filter settings below are passed this factor.
                double ViewerZoomFactor = 1.0;
                if (!_bFinalFileEdit)
                {
                    ViewerZoomFactor = events.FireRetrieveFileViewerZoomFactor();
                }

                // The filter is first switched on and then set to its computed value below. The
                // engine thus always receives the property before the final decision.
                _tec.SetProperty("FM_propModeFilterEnabled", true);

                // The mode filter is skipped when no file is loaded, or when the target scan mode
                // equals the file's native mode, because no conversion is needed then.
                bool filterEnabled = true;
                if (HaveLoadedFile)
                {
                    // In preview only, an indexed-color target on a native 24-bit file also skips
                    // the filter when IndexedColorShowInViewer is off. The viewer then shows the
                    // unconverted image.
                    if (InputFileSpecs.CurrentScanMode == InputFileSpecs.NativeScanMode)
                    {
                        filterEnabled = false;
                    }
                    else
                        if (false == _bFinalFileEdit)
                        {
                            // index color on a 24b image in viewer is an expensive conversion, avoid...
                            if (InputFileSpecs.CurrentScanMode == SCANMODE.COLORINDEXED &&
                                 false == TheFileAdjustParams.IndexedColorShowInViewer.Value &&
                                 InputFileSpecs.NativeScanMode == SCANMODE.COLOR24BIT)
                            {
                                filterEnabled = false;
                            }
                        }
                }
                else
                {
                    // big speed impact
                    filterEnabled = false;
                }

                // Example: a file loaded in 24-bit color and edited to gray gives true, while the
                // same file edited to 24-bit color gives false.
                _tec.SetProperty("FM_propModeFilterEnabled", filterEnabled);


                // fill color
                SetBackgroundColor(_tec, TheFileAdjustParams.FillColor.Value);

                // Common settings: Color management
                XmlProfileColorManagement profileColorManagement = null;
                // Color management is configured only for the final pass. In preview
                // profileColorManagement stays null, so the 24-bit branch below keeps a neutral
                // balance.
                if (_bFinalFileEdit)
                {
                    UpdateColorManagement(ref profileColorManagement);
                } // endif

                bool bHandled = true;

                // --------------------SP Transform-----------------------------------
                if (false == _bFinalFileEdit)
                {
                    // Preview always uses no rotation and zero fit sizes, whatever the crop or
                    // alignment values are.
                    _tec.SetProperty("TE_Rotate", 0.0);

                    _tec.SetProperty("FM_propFitFilterWidth", 0);
                    _tec.SetProperty("FM_propFitFilterLength", 0);
                }
                else
                {
                    // Crop: Compute width and xub in pixels.
                    int iWidth = System.Convert.ToInt32(
                                GalretiaUnits.Convert(TheOriginalParams.Width.Value,
                                                GalretiaUnits.CurrentUnits,
                                                GalretiaUnits.unitType.pixels,
                                                InputFileSpecs.Resolution));
                    // Each crop value is converted from the current display units to pixels at the
                    // input file's resolution. Convert.ToInt32 rounds to the nearest integer, with
                    // halves going to the even neighbour.
                    int iLeft = System.Convert.ToInt32(
                                    GalretiaUnits.Convert(TheOriginalParams.XOffset.Value,
                                                     GalretiaUnits.CurrentUnits,
                                                     GalretiaUnits.unitType.pixels,
                                                     InputFileSpecs.Resolution));
                    int iHeight = System.Convert.ToInt32(
                                    GalretiaUnits.Convert(TheOriginalParams.Length.Value,
                                                     GalretiaUnits.CurrentUnits,
                                                     GalretiaUnits.unitType.pixels,
                                                     InputFileSpecs.Resolution));
                    int iTop = System.Convert.ToInt32(
                                    GalretiaUnits.Convert(TheOriginalParams.YOffset.Value,
                                                     GalretiaUnits.CurrentUnits,
                                                     GalretiaUnits.unitType.pixels,
                                                     InputFileSpecs.Resolution));

                    FileTE.SetProperty("TE_CropTop", iTop);
                    FileTE.SetProperty("TE_CropLeft", iLeft);
                    FileTE.SetProperty("TE_CropWidth", iWidth);
                    FileTE.SetProperty("TE_CropHeight", iHeight);

                    // The crop properties are written before this check. A zero width or height
                    // therefore leaves them set on the engine while the method returns
                    // GALRETIA_CANCEL and skips everything after.
                    if ((0 == iHeight) || (0 == iWidth))
                    {
                        return GalretiaError.ErrorCodesIxnoRel.GALRETIA_CANCEL;
                    } // endif
                    ////// end Crop

                    // Output resolution
                    double dResolution = TheDestinationParams.OutputScale.Value;

                    // One output scale value is used for both axes, and it is read as a percentage
                    // in the size estimate below.
                    FileTE.SetProperty("FM_propScaleX", dResolution);
                    FileTE.SetProperty("FM_propScaleY", dResolution);

                    // The estimate is pixel count times the squared scale fraction. Example: a
                    // crop of 2000 by 1000 pixels at scale 50 gives 2,000,000 × 0.5 × 0.5 =
                    // 500,000.
                    CommonOperationsVars.ExpectedTotalBytes = System.Convert.ToInt64(
                                        ((System.Convert.ToInt64(iHeight * iWidth))
                                                * dResolution / 100.0)
                                                * dResolution / 100.0);

                    // Post scanmode corrections... bw 1bps, index 8bps
                    switch (TheFileAdjustParams.ScanMode.Value)
                    {
                        // The estimate is adjusted by target mode. Both black-and-white modes
                        // halve it, so 500,000 becomes 250,000, and indexed color triples it, so
                        // 500,000 becomes 1,500,000. Other modes keep the base value.
                        case SCANMODE.BWTHRESHOLD:
                        case SCANMODE.BWADAPTIVE:
                            CommonOperationsVars.ExpectedTotalBytes /= 2;
                            break;
                        case SCANMODE.COLORINDEXED:
                            CommonOperationsVars.ExpectedTotalBytes *= 3;
                            break;
                        default:
                            break;
                    } // end:switch


                    // ------------- Rotate - alignment -----------------
                    double dAngle = TheFileAdjustParams.Align.Value + TheFileAdjustParams.FixedRotation.Value;
                    // Alignment and fixed rotation are sent separately when their sum is not
                    // essentially zero. Example: align 0.5 with fixed 90 sends 0.5 and 90. A sum
                    // within 0.000001 of zero, including an align of -90 against a fixed 90, takes
                    // the second branch and sends only a zero rotation and the mirror flag.
                    if (Math.Abs(dAngle) > 0.000001)
                    {
                        double dAlign = TheFileAdjustParams.Align.Value;
                        FileTE.SetProperty("TE_AlignmentAngle", dAlign);
                        int iFixedRotation = (int)TheFileAdjustParams.FixedRotation.Value;
                        FileTE.SetProperty("TE_FixedRotation", iFixedRotation);
                        FileTE.SetProperty("TE_Mirror", TheFileAdjustParams.Mirror.Value);
                    }
                    else
                    {
                        // Mirror is still applied when there is no rotation.
                        _tec.SetProperty("TE_Rotate", 0.0);
                        _tec.SetProperty("TE_Mirror", TheFileAdjustParams.Mirror.Value);
                    }
                } // endif

                // The filter settings come from the adjust scan mode. An unknown mode only logs an
                // error and leaves the previous filter properties on the engine.
                if (bHandled) //
                {
                    // ----------- filter specifics
                    switch (TheFileAdjustParams.ScanMode.Value)
                    {
                        default:
                            GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR,
                                string.Format(CultureInfo.InvariantCulture,
                                    "Invalid scanmode {0}.", TheFileAdjustParams.ScanMode.Value));
                            break;
                        case SCANMODE.BWTHRESHOLD:
                                UpdateSettings.BwThreshold(_tec, TheFileAdjustParams, ViewerZoomFactor, false);
                                break;
                        case SCANMODE.BWADAPTIVE:
                                UpdateSettings.BwAdaptive(_tec, TheFileAdjustParams, ViewerZoomFactor, false);
                                break;
                        case SCANMODE.GRAYTONE: // Grayscale
                                UpdateSettings.Grayscale(_tec, TheFileAdjustParams, ViewerZoomFactor, false);
                                break;
                        case SCANMODE.COLOR24BIT: // Color
                            {
                                // The file path starts with a neutral balance. It is changed only
                                // when the final pass has produced an ICC-type profile, which then
                                // adjusts the three factors by reference.
                                double[] balanceRgb = { 1, 1, 1 }; // no color balance on file

                                // Check for valid profile...
                                if (null != profileColorManagement
                                        && XmlProfileColorManagement.TYPE_ICC  == profileColorManagement.Type)
                                {
                                    profileColorManagement.BalanceLuminosityAdjusted(
                                            ref balanceRgb[0], ref balanceRgb[1], ref balanceRgb[2]);
                                } // endif
                                UpdateSettings.Color(_tec, TheFileAdjustParams, ViewerZoomFactor, false, balanceRgb);
                                break;
                            } // endblock COLOR24BIT
                        case SCANMODE.COLORINDEXED:
                            {
                                // Indexed color is shown in the viewer in final mode every time.
                                // In preview it is shown only when IndexedColorShowInViewer is set
                                // and the color map has at least one input entry.
                                bool bShowInViewerEnabled = ( _bFinalFileEdit || (
                                    (true == TheFileAdjustParams.IndexedColorShowInViewer.Value) && 
                                    ( 0 < TheFileAdjustParams.IndexedColorMap.Value.DictInput2Index.Count ) ));

                                UpdateSettings.IndexedColor(_tec, TheFileAdjustParams,  false, bShowInViewerEnabled);
                                break;
                            } // endblock COLORINDEXED
                    } // endswitch scanmode 
                } // endif bHandled
            } // using
            // Reached on every path except the empty crop, including the unknown scan mode case.
            return GalretiaError.ErrorCodesIxnoRel.GALRETIA_RETURN_OK;
        } // end: UpdateEdtingSettings

        /// <summary>
        /// Built on first access from the printer specs, the destination parameters and the open
        /// engine. Both of its profile-list events are hooked so that the scan side can be kept in
        /// step.
        /// </summary>
        internal GalretiaColorManagement TheColorManagement
        {
            get
            {
                lock (_thisLock)
                {
                    if (null == m_colorManagement)
                    {
                        using (new LogRegion())
                        {
                            // The last argument is true for this file-side instance.
                            m_colorManagement = new GalretiaColorManagement(PrinterSpecs, TheDestinationParams,FileTE, true);

                            m_colorManagement.evNotifyClcProfileListChanged +=
                                new GalretiaColorManagement.NotifyClcProfileListChangedHandler(
                                    _fileColorManagement_evNotifyClcProfileListChanged );

                            m_colorManagement.evNotifyOutputIccProfileListChanged +=
                                new GalretiaColorManagement.NotifyOutputIccProfileListChangedHandler(
                                    _fileColorManagement_evNotifyOutputIccProfileListChanged );
                        }
                    } // endif
                    return m_colorManagement;
                } // lock
            } // end get
        }

        // _fileColorManagement_evNotifyClcProfileListChanged
        void _fileColorManagement_evNotifyClcProfileListChanged()
        {
            // As with the printer handler, the flag makes a nested notification raised during the
            // scan-side reset return without doing anything.
            if ( ! _inCall_FileColorManagement_evNotifyClcProfileListChanged )
            {
                _inCall_FileColorManagement_evNotifyClcProfileListChanged = true;

                this.generalOperations.scanOperations.TheColorManagement.Clc.ResetList();

                _inCall_FileColorManagement_evNotifyClcProfileListChanged = false;
            }
        }

        // _fileColorManagement_evNotifyOutputIccProfileListChanged
        void _fileColorManagement_evNotifyOutputIccProfileListChanged()
        {
            // Same guard pattern for the output ICC list. Each flag is cleared again after its
            // reset returns.
            if ( ! _inCall_FileColorManagement_evNotifyOutputIccProfileListChanged )
            {
                _inCall_FileColorManagement_evNotifyOutputIccProfileListChanged = true;

                this.generalOperations.scanOperations.TheColorManagement.IccOutput.ResetList();

                _inCall_FileColorManagement_evNotifyOutputIccProfileListChanged = false;
            }
        }


        /// <summary>
        /// Called only from the final pass of UpdateFileEditSettings. It sets the engine's
        /// color-management mode and profile properties, and the printer media, from the
        /// destination parameters and the profile selected by UseColorManagement.
        /// </summary>
        internal override void UpdateColorManagement(ref XmlProfileColorManagement profileColorManagement)
        {
            // Delegate access for simplicity
            ParamsDestination destinationParams = TheDestinationParams;
            GalretiaColorManagement ccm = TheColorManagement;
            GalretiaPrinterSpecs ps = PrinterSpecs;
            ParamsAdjustBase fileAdjust = TheFileAdjustParams;

            // File modes
            if (false == UseColorManagement(destinationParams, fileAdjust, ccm, ref profileColorManagement))
            {
                // No color management
                FileTE.SetProperty("FM_propColorManagementMode", "ColorManagementModeNone");

                // Pass pm - no cm - this would give us the correct media in TE, but not the printer profile (via GetClcPrinterProfileFromPrinter this is 
                // always set to the name of printer/MEDIA which is invalid when cm none is given

                if (ps.IsMediaNameSupported)
                {
                    // Without color management, the media name comes straight from the destination
                    // parameter. This is done only when the printer specs say they support media
                    // names.
                    ps.MediaName = destinationParams.PrintMediaName.Value;
                }

            } // endif nocm
            else
            {
                if (ps.IsMediaNameSupported)
                {
                    // With color management, the media comes from the selected profile's id
                    // instead.
                    ps.MediaNameVal = profileColorManagement.PrinterMediaId;
                }

                switch (fileAdjust.ScanMode.Value )
                {
                    // Black-and-white targets always turn color management off, even when a
                    // profile was selected.
                    case SCANMODE.BWTHRESHOLD://bw (we don't have color management for it):
                    case SCANMODE.BWADAPTIVE:
                        FileTE.SetProperty("FM_propColorManagementMode", "ColorManagementModeNone");
                        break;

                    // The default label shares this block, so any scan mode other than the two
                    // black-and-white ones, indexed color included, is configured from the
                    // destination's color-management mode.
                    default:
                    case SCANMODE.GRAYTONE:
                    case SCANMODE.COLOR24BIT:
                            {
                                switch (destinationParams.PrintColorManagementMode.Value)
                                {
                                    case COLORMANAGEMENTMODE.CLC:
                                        FileTE.SetProperty("FM_propColorManagementMode", "ColorManagementModeCLC");

                                        // Metamerisms correction -- has no impact in TEA-2 / disabled for now.
                                        FileTE.SetProperty("FM_propCLCCorrectMetamerisms", false);

                                        // File name of CLC profile
                                        FileTE.SetProperty("FM_propCLCFile", profileColorManagement.FilePath);

                                        //Ink level
                                        System.Diagnostics.Debug.Assert((0 <= profileColorManagement.InkLevel &&
                                                                            100 >= profileColorManagement.InkLevel),
                                                "profile color management inkLevel should be in 0..100 range, not " +
                                                profileColorManagement.InkLevel);

                                        // Ink level is scaled from 0–100 to 0–255 and truncated.
                                        // For example, 80 gives 80 × 255 / 100 = 204. It is
                                        // written only when the engine supports the property.
                                        if (FileTE.IsPropertySupported("IMG_IO_P_INKLEVEL"))
                                        {
                                            FileTE.SetProperty("IMG_IO_P_INKLEVEL",
                                                    (int)(profileColorManagement.InkLevel * 255 / 100));
                                        }
                                        break;
                                    case COLORMANAGEMENTMODE.ICC:
                                        FileTE.SetProperty("FM_propColorManagementMode", "ColorManagementModeICC");

                                        // Get file name from factory name, note that original selection
                                        // is stored but file name not if custom ICC file is selected.
                                        string iccInputFile = GalretiaColorManagementInputIcc.GetFileName(
                                                                destinationParams.PrintICCFileSource.Value);

                                        // The ICC source file name is looked up from the stored
                                        // source selection, and the destination ICC file is the
                                        // selected profile's path.
                                        FileTE.SetProperty("FM_propICCFileSource", iccInputFile);
                                        FileTE.SetProperty("FM_propICCFileDestination", profileColorManagement.FilePath);

                                        // The render intent is passed to the engine as a string
                                        // produced by GetIccRenderIntentString.
                                        string strRenderIntent = GetIccRenderIntentString(destinationParams.PrintICCRenderIntent.Value);
                                        FileTE.SetProperty("FM_propICCRenderIntent", strRenderIntent);

                                        System.Diagnostics.Debug.Assert((0 <= profileColorManagement.InkLevel && 
                                                                            100 >= profileColorManagement.InkLevel),
                                                "profile color management inkLevel should be in 0..100 range, not " +
                                                profileColorManagement.InkLevel);
                                        if (FileTE.IsPropertySupported("IMG_IO_P_INKLEVEL"))
                                        {
                                            FileTE.SetProperty("IMG_IO_P_INKLEVEL",
                                                    (int)(profileColorManagement.InkLevel * 255 / 100));
                                        }
                                        break;
                                    default:
                                        GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR,
                                            string.Format(CultureInfo.InvariantCulture,
                                                "Invalid color management mode {0}",
                                                destinationParams.PrintColorManagementMode.Value));
                                        break;
                                } // endswitch
                            } // endblock - color management

                            break;
                            // Index color done by above call.
                }
            } // endelse - some cm
        }

        // ---------------------------- Built in operations ---
        internal bool BuildFileAnalysisStack()
        {
            // Rebuilds the detector task stack from scratch on every call. Each detector is pushed
            // only when its auto-update is enabled and its setting asks for it, and its earlier
            // result is cleared first. In final mode, detectors whose results are already known
            // are kept and not pushed again, so preview results carry over into the final pass.
            // The method returns true in every case.
            using (new LogRegion())
            {
                // Clear stack
                m_detection.DetectorStack.Clear();

                // Cross over: Add if auto align
                if (generalOperations._bEnableAutoUpdateAutoAlign)
                {
                    // This is the last call that had AutoAlign set. 
                    if (false == _bFinalFileEdit || (false == m_detection.AlignmentDetected))
                    {
                        // Clear if in final - only when tgere we did not
                        // know alignment, Alignment changes need never be acknowledged though.
                        m_detection.AlignmentClear();

                        // The alignment result is cleared whenever this block runs. It is pushed
                        // for detection only when AutoAlign is on, so turning AutoAlign off still
                        // drops any stale angle.
                        if (TheFileAdjustParams.AutoAlign.Value)
                        {
                            m_detection.DetectorStack.Push(TaskEngine.Task.DetectAlignment);
                        }
                    } // endif Align
                }

                // Add BW enhance levels if needed ( Empiric: Only if less than editor wide - too noisy, too) 
                if (generalOperations._bEnableAutoUpdateBWLevel )
                {
                    // if we have a final res call and have detected bw enhance levels already
                    if (false == _bFinalFileEdit || (false == m_detection.BwLevelDetected))
                    {
                        // not in final
                        // Clear if in final - only when tgere we did not
                        // know bw enhance levels, the results never its still valid.
                        m_detection.BwLevelClear();

                        // Determining whether we shall autoenhance. This is needed by three places, thus put into one place. 

                        if (this.generalOperations.DoAutoBWLevelFile())
                        {
                            m_detection.DetectorStack.Push(TaskEngine.Task.DetectBWLevel);
                        }
                    } // endif Align
                }

                // Add histogram
                if (generalOperations._bEnableAutoUpdateAutoPalette)
                {
                    // not in final
                    // Clear if in final - only when tgere we did not
                    // know alignment, the results never change

                    if (false == _bFinalFileEdit || (false == m_detection.ColorMapDetected))
                    {
                        // The color-map result is cleared before the decision, so a LUT detection
                        // is pushed only when generalOperations says auto index color applies to
                        // this file.
                        m_detection.ColorMapClear();

                        if (generalOperations.DoAutoIndexColorOnFile())
                        {
                            m_detection.DetectorStack.Push(TaskEngine.Task.DetectLUT);
                        }
                    }
                } // endif

                // Add histogram  - always - only for non-bw ending up in indexcolor and gray.
                if (generalOperations._bEnableAutoUpdateHistogram && (false == _bFinalFileEdit) &&
                        SCANMODE.BWTHRESHOLD != InputFileSpecs.NativeScanMode &&
                        SCANMODE.BWADAPTIVE != InputFileSpecs.NativeScanMode)
                {
                    // The histogram is detected only in preview, and only for files whose native
                    // mode is not one of the two black-and-white modes. Its old result is cleared
                    // right after the push.
                    m_detection.DetectorStack.Push(TaskEngine.Task.DetectHistogram);

                    // Clear if in final - only when there we did not
                    // know, the results never change
                    m_detection.HistogramClear();
                } // endif

                // Clear the dimension:
                m_detection.SizeClear();

            } // using (new LogRegion)

            // Size results are cleared on every call, whichever detectors were pushed.
            return true;
        }



    }



}
