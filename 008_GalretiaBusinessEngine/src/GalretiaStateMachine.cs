/*
 * Connects the abstract StateMachineBase to the rest of the engine. Every guard, action, entry and
 * exit hook that the base class calls is overridden here and passed on to an event, so the
 * transition logic stays in the base and the concrete behaviour lives in whoever subscribes.
 * Guards are single-subscriber predicates, and they answer false when unset or when more than one
 * handler is attached. Actions may have any number of subscribers, and they are skipped with an
 * error log when none is attached. Entry and exit hooks also keep the public StateMachineState in
 * step, while the public trigger methods at the end hand an event number to the base Send; calling
 * the three Check methods after wiring and before the first trigger reports every listed event
 * left without a subscriber.
 */
using System;

using System.Xml.XPath;

using GalretiaLog;

namespace Galretia.BusinessEngine {
    /// <summary>
    /// Holds no transition table of its own. Each protected override below does nothing except
    /// route the base call through GenericGuard, GenericAction, GenericEntryHandler or
    /// GenericExitHandler to the event with the matching name. Adding a hook to the base therefore
    /// means adding an event, an override of the same form and, for the null report, a line in the
    /// matching Check method.
    /// </summary>
    public class GalretiaStateMachine : StateMachineBase {
        #region Enum

        /// <summary>
        /// Values are fixed explicitly, 0 through 16, so casting StateMachineState to int always
        /// yields the same number for a given state. Transit is the only member with no entry
        /// override mapped to it.
        /// </summary>
        public enum StateMachineStateEnum {
            /// <summary>
            /// Reported only in the gap after an exit hook: GenericExitHandler writes it after the
            /// exit event has run, and the next GenericEntryHandler call replaces it with the state
            /// being entered.
            /// </summary>
            Transit = 0,
            ScanEmpty = 1,
            Prescanning = 2,
            AnalysingPrescan = 3,
            PrescanEdit = 4,
            DetailScanning = 5,
            DetailEdit = 6,
            FinalScanning = 7,
            MovingOriginal = 8,
            BatchProcessingScan = 9,
            FileEmpty = 10,
            LoadingFile = 11,
            FileEdit = 12,
            AnalysingFile = 13,
            FinalFileEdit = 14,
            SetEdit = 15,
            /// <summary>
            /// This is the member that EntryFinalSetEdit stores. Code that watches
            /// StateMachineState for the final set-edit step must therefore compare against
            /// FileSetEdit.
            /// </summary>
            FileSetEdit = 16,
        };

        #endregion Enum

        /// <summary>
        /// Starts at ScanEmpty, so before any entry hook has run the machine reports ScanEmpty
        /// rather than Transit. After that, only GenericEntryHandler and GenericExitHandler change
        /// it, through the private setter.
        /// </summary>
        StateMachineStateEnum _stateMachineState = StateMachineStateEnum.ScanEmpty;
        /// <summary>
        /// Read-only outside this class. It changes only when an Entry or Exit override runs, so it
        /// reflects the last hook called rather than any event merely sent.
        /// </summary>
        public StateMachineStateEnum StateMachineState {
            get { return _stateMachineState; }
            private set { _stateMachineState = value; }
        }

        #region Guard

        /// <summary>
        /// Signature for guard predicates. A handler receives the same args array the base passed
        /// to the guard override and returns the bool that override gives back. The delegate is
        /// internal, so only code in this assembly can subscribe guard handlers.
        /// </summary>
        internal delegate bool GuardEventHandler(object[] args);

        #region Event

        /// <summary>
        /// Each guard event backs the override with the same name minus the Guard suffix. Attach
        /// exactly one handler: GenericGuard refuses to call a guard that has none or has two or
        /// more, and answers false instead.
        /// </summary>
        internal event GuardEventHandler IsAllReadyForPrescanGuard;
        internal event GuardEventHandler ShouldPrescanBeforeFinalScanGuard;
        internal event GuardEventHandler ShouldAnalyseGuard;
        internal event GuardEventHandler HaveLoadedFileGuard;
        internal event GuardEventHandler ErrorOccuredDuringPrescanGuard;
        internal event GuardEventHandler ShouldAnalysePrescanAfterCancelGuard;
        internal event GuardEventHandler ShouldSwitchToPrescanEditAfterCancelGuard;
        internal event GuardEventHandler ShouldFinalScanGuard;
        internal event GuardEventHandler OkToDetailScanGuard;
        internal event GuardEventHandler HaveDetailScanGuard;
        internal event GuardEventHandler PrescanEditValidateEjectGuard;
        internal event GuardEventHandler PrescanEditValidateRejectGuard;
        internal event GuardEventHandler PrescanEditValidateLoadOriginalGuard;
        internal event GuardEventHandler IsPrescanNeededBeforeFinalScanGuard;
        internal event GuardEventHandler ErrorOccuredDuringDetailScanGuard;
        internal event GuardEventHandler DetailEditValidateEjectGuard;
        internal event GuardEventHandler DetailEditValidateRejectGuard;
        internal event GuardEventHandler ErrorOccuredDuringFinalScanGuard;
        internal event GuardEventHandler ShouldBatchScanGuard;
        internal event GuardEventHandler ShouldSwitchToPrescanAfterFinalScanGuard;
        internal event GuardEventHandler SwitchToFileEditAfterFinalScanGuard;
        internal event GuardEventHandler SwitchToPrescanAfterCancelFinalScanGuard;
        internal event GuardEventHandler ShouldBatchWithPrescanGuard;

        /// <summary>
        /// File-side guards. They follow the same one-handler rule as the scan guards above and are
        /// checked by the same CheckGuards method.
        /// </summary>
        internal event GuardEventHandler IsOkToLoadFileGuard;
        internal event GuardEventHandler IsPrescanAvailableGuard;

        internal event GuardEventHandler ShouldAnalyseFileGuard;
        internal event GuardEventHandler ShouldAnalysisFileBeforeFinalFileEditGuard;


        internal event GuardEventHandler ShouldSwitchToFileEditGuard;
        internal event GuardEventHandler OkToCloseFileGuard;

        internal event GuardEventHandler ShouldFinalFileEditGuard;
        internal event GuardEventHandler SwitchToFileEditGuard;
        internal event GuardEventHandler SwitchToFileEditAfterCancelFinalFileEditGuard;

        internal event GuardEventHandler IsAfterFinalScanGuard;

        internal event GuardEventHandler ShouldSwitchToDetailEditGuard;
        internal event GuardEventHandler ShouldSwitchToDetailEditAfterCancelGuard;
        #endregion Event

        #region Check

        /// <summary>
        /// Writes one error line for each guard event that has no subscriber. It neither throws nor
        /// changes any state, so a missing guard otherwise shows up only later, as a false answer
        /// from GenericGuard. It cannot see the case of several subscribers, which GenericGuard
        /// rejects at call time.
        /// </summary>
        internal void CheckGuards() {
            Log.WriteLineIf(IsAllReadyForPrescanGuard == null, Log.Level.Error, "IsAllReadyForPrescanGuard == null");
            Log.WriteLineIf(ShouldPrescanBeforeFinalScanGuard == null, Log.Level.Error, "ShouldPrescanBeforeFinalScanGuard == null");
            Log.WriteLineIf(ShouldAnalyseGuard == null, Log.Level.Error, "ShouldAnalyseGuard == null");
            Log.WriteLineIf(HaveLoadedFileGuard == null, Log.Level.Error, "HaveLoadedFileGuard == null");
            Log.WriteLineIf(ErrorOccuredDuringPrescanGuard == null, Log.Level.Error, "ErrorOccuredDuringPrescanGuard == null");
            Log.WriteLineIf(ShouldAnalysePrescanAfterCancelGuard == null, Log.Level.Error, "ShouldAnalysePrescanAfterCancelGuard == null");
            Log.WriteLineIf(ShouldSwitchToPrescanEditAfterCancelGuard == null, Log.Level.Error, "ShouldSwitchToPrescanEditAfterCancelGuard == null");
            Log.WriteLineIf(ShouldFinalScanGuard == null, Log.Level.Error, "ShouldFinalScanGuard == null");
            Log.WriteLineIf(OkToDetailScanGuard == null, Log.Level.Error, "OkToDetailScanGuard == null");
            Log.WriteLineIf(HaveDetailScanGuard == null, Log.Level.Error, "HaveDetailScanGuard == null");
            Log.WriteLineIf(PrescanEditValidateEjectGuard == null, Log.Level.Error, "PrescanEditValidateEjectGuard == null");
            Log.WriteLineIf(PrescanEditValidateRejectGuard == null, Log.Level.Error, "PrescanEditValidateRejectGuard == null");
            Log.WriteLineIf(PrescanEditValidateLoadOriginalGuard == null, Log.Level.Error, "PrescanEditValidateLoadOriginalGuard == null");
            Log.WriteLineIf(IsPrescanNeededBeforeFinalScanGuard == null, Log.Level.Error, "IsPrescanNeededBeforeFinalScanGuard == null");
            Log.WriteLineIf(ErrorOccuredDuringDetailScanGuard == null, Log.Level.Error, "ErrorOccuredDuringDetailScanGuard == null");
            Log.WriteLineIf(DetailEditValidateEjectGuard == null, Log.Level.Error, "DetailEditValidateEjectGuard == null");
            Log.WriteLineIf(DetailEditValidateRejectGuard == null, Log.Level.Error, "DetailEditValidateRejectGuard == null");
            Log.WriteLineIf(ErrorOccuredDuringFinalScanGuard == null, Log.Level.Error, "ErrorOccuredDuringFinalScanGuard == null");
            Log.WriteLineIf(ShouldBatchScanGuard == null, Log.Level.Error, "ShouldBatchScanGuard == null");
            Log.WriteLineIf(ShouldSwitchToPrescanAfterFinalScanGuard == null, Log.Level.Error, "ShouldSwitchToPrescanAfterFinalScanGuard == null");
            Log.WriteLineIf(SwitchToFileEditAfterFinalScanGuard == null, Log.Level.Error, "SwitchToFileEditAfterFinalScanGuard == null");
            Log.WriteLineIf(SwitchToPrescanAfterCancelFinalScanGuard == null, Log.Level.Error, "SwitchToPrescanAfterCancelFinalScanGuard == null");
            Log.WriteLineIf(ShouldBatchWithPrescanGuard == null, Log.Level.Error, "ShouldBatchWithPrescanGuard == null");

            Log.WriteLineIf(IsOkToLoadFileGuard == null, Log.Level.Error, "IsOkToLoadFileGuard == null");
            Log.WriteLineIf(IsPrescanAvailableGuard == null, Log.Level.Error, "IsPrescanAvailableGuard == null");
            Log.WriteLineIf(ShouldAnalyseFileGuard == null, Log.Level.Error, "ShouldAnalyseFileGuard == null");
            Log.WriteLineIf(ShouldAnalysisFileBeforeFinalFileEditGuard == null, Log.Level.Error, "ShouldAnalysisFileBeforeFinalFileEditGuard == null");
            Log.WriteLineIf(ShouldSwitchToFileEditGuard == null, Log.Level.Error, "ShouldSwitchToFileEditGuard == null");
            Log.WriteLineIf(OkToCloseFileGuard == null, Log.Level.Error, "OkToCloseFileGuard == null");
            Log.WriteLineIf(ShouldFinalFileEditGuard == null, Log.Level.Error, "ShouldFinalFileEditGuard == null");
            Log.WriteLineIf(SwitchToFileEditGuard == null, Log.Level.Error, "SwitchToFileEditGuard == null");
            Log.WriteLineIf(SwitchToFileEditAfterCancelFinalFileEditGuard == null, Log.Level.Error, "SwitchToFileEditAfterCancelFinalFileEditGuard == null");
            Log.WriteLineIf(IsAfterFinalScanGuard == null, Log.Level.Error, "IsAfterFinalScanGuard == null");
            Log.WriteLineIf(ShouldSwitchToDetailEditGuard == null, Log.Level.Error, "ShouldSwitchToDetailEditGuard == null");
            Log.WriteLineIf(ShouldSwitchToDetailEditAfterCancelGuard == null, Log.Level.Error, "ShouldSwitchToDetailEditAfterCancelGuard == null");
        }

        /// <summary>
        /// Shared body of every guard override. The null check must come first, because calling
        /// GetInvocationList on a null delegate would throw. The count check runs before any
        /// invocation, so no handler runs at all when several are attached. Example: two handlers
        /// on ShouldAnalyseGuard give an invocation list of length 2. The method logs an error and
        /// returns false without calling either handler, so the base sees that guard as false.
        /// </summary>
        static private bool GenericGuard(GuardEventHandler guard, object[] args) {
            if (guard == null)
            {
                // An unset guard is treated as a no. The base receives false, and the transition
                // the guard protects is decided as if the handler had refused.
                Log.WriteLine(Log.Level.Error, "guard == null");
                return false;
            }

            // GetInvocationList returns one entry per subscribed handler, and GetLength(0) is the
            // length of that array. Any value above 1 means more than one subscriber. A multicast
            // delegate with a return value yields only the result of its last call, so allowing
            // several handlers would silently discard every earlier answer.
            if (guard.GetInvocationList().GetLength(0) > 1)
            {
                Log.WriteLine(Log.Level.Error, "Only one member allowed in delegate invocation list.");
                return false;
            }

            // Starts as false. If the handler throws, the exception leaves this method uncaught,
            // and the using block still disposes the LogRegion.
            bool result = false;
            // guard.Method.Name is the name of the subscribed handler's method, so the log region
            // shows which concrete check ran rather than the name of the override that called it.
            using (new LogRegion("Method: " + guard.Method.Name))
            {
                result = guard(args);
            }
            return result;
        }

        #endregion Check

        #region Override Guard

        /// <summary>
        /// Every guard override below has this exact form. The base's args array goes straight to
        /// the single handler on the matching event, and the result comes only from that handler,
        /// or is false when the event is unset or has more than one subscriber.
        /// </summary>
        protected override bool IsAllReadyForPrescan(object[] args) {
            return GenericGuard(IsAllReadyForPrescanGuard, args);
        }

        protected override bool ShouldPrescanBeforeFinalScan(object[] args) {
            return GenericGuard(ShouldPrescanBeforeFinalScanGuard, args);
        }

        protected override bool ShouldAnalyse(object[] args) {
            return GenericGuard(ShouldAnalyseGuard, args);
        }

        protected override bool ShouldAnalyseFile(object[] args) {
            return GenericGuard(ShouldAnalyseFileGuard, args);
        }

        protected override bool ShouldAnalysisFileBeforeFinalFileEdit(object[] args) {
            return GenericGuard(ShouldAnalysisFileBeforeFinalFileEditGuard, args);
        }

        protected override bool HaveLoadedFile(object[] args) {
            return GenericGuard(HaveLoadedFileGuard, args);
        }

        protected override bool ErrorOccuredDuringPrescan(object[] args) {
            return GenericGuard(ErrorOccuredDuringPrescanGuard, args);
        }

        protected override bool ShouldAnalysePrescanAfterCancel(object[] args) {
            return GenericGuard(ShouldAnalysePrescanAfterCancelGuard, args);
        }

        /// <summary>
        /// Reads OkToDetailScanGuard only. No guard override consults another guard or
        /// StateMachineState, so any combined condition has to be computed inside the subscribed
        /// handler.
        /// </summary>
        protected override bool OkToDetailScan(object[] args) {
            return GenericGuard(OkToDetailScanGuard, args);
        }

        protected override bool ShouldSwitchToPrescanAfterFinalScan(object[] args) {
            return GenericGuard(ShouldSwitchToPrescanAfterFinalScanGuard, args);
        }

        protected override bool SwitchToFileEditAfterFinalScan(object[] args) {
            return GenericGuard(SwitchToFileEditAfterFinalScanGuard, args);
        }

        protected override bool SwitchToPrescanAfterCancelFinalScan(object[] args) {
            return GenericGuard(SwitchToPrescanAfterCancelFinalScanGuard, args);
        }

        protected override bool ShouldFinalScan(object[] args) {
            return GenericGuard(ShouldFinalScanGuard, args);
        }

        protected override bool ShouldSwitchToPrescanEditAfterCancel(object[] args) {
            return GenericGuard(ShouldSwitchToPrescanEditAfterCancelGuard, args);
        }

        protected override bool HaveDetailScan(object[] args) {
            return GenericGuard(HaveDetailScanGuard, args);
        }

        protected override bool PrescanEditValidateEject(object[] args) {
            return GenericGuard(PrescanEditValidateEjectGuard, args);
        }

        protected override bool PrescanEditValidateReject(object[] args) {
            return GenericGuard(PrescanEditValidateRejectGuard, args);
        }

        protected override bool PrescanEditValidateLoadOriginal(object[] args) {
            return GenericGuard(PrescanEditValidateLoadOriginalGuard, args);
        }

        /// <summary>
        /// Separate from ShouldPrescanBeforeFinalScan above. Each reads its own event, so the two
        /// can be answered by different handlers, and one being unset does not affect the other.
        /// </summary>
        protected override bool IsPrescanNeededBeforeFinalScan(object[] args) {
            return GenericGuard(IsPrescanNeededBeforeFinalScanGuard, args);
        }

        protected override bool ErrorOccuredDuringDetailScan(object[] args) {
            return GenericGuard(ErrorOccuredDuringDetailScanGuard, args);
        }

        protected override bool DetailEditValidateEject(object[] args) {
            return GenericGuard(DetailEditValidateEjectGuard, args);
        }

        protected override bool DetailEditValidateReject(object[] args) {
            return GenericGuard(DetailEditValidateRejectGuard, args);
        }

        /// <summary>
        /// Like every guard here, this returns false when ErrorOccuredDuringFinalScanGuard is
        /// unset. Any exception thrown by the handler propagates to the base instead of being
        /// turned into true or false.
        /// </summary>
        protected override bool ErrorOccuredDuringFinalScan(object[] args) {
            return GenericGuard(ErrorOccuredDuringFinalScanGuard, args);
        }

        protected override bool ShouldBatchWithPrescan(object[] args) {
            return GenericGuard(ShouldBatchWithPrescanGuard, args);
        }

        protected override bool ShouldBatchScan(object[] args) {
            return GenericGuard(ShouldBatchScanGuard, args);
        }

        protected override bool IsOkToLoadFile(object[] args) {
            return GenericGuard(IsOkToLoadFileGuard, args);
        }

        /// <summary>
        /// File-side guard override, wired the same way as the scan guards. Its handler receives
        /// the args array exactly as the base passed it.
        /// </summary>
        protected override bool IsPrescanAvailable(object[] args) {
            return GenericGuard(IsPrescanAvailableGuard, args);
        }

        protected override bool ShouldSwitchToFileEdit(object[] args) {
            return GenericGuard(ShouldSwitchToFileEditGuard, args);
        }

        protected override bool OkToCloseFile(object[] args) {
            return GenericGuard(OkToCloseFileGuard, args);
        }

        protected override bool ShouldFinalFileEdit(object[] args) {
            return GenericGuard(ShouldFinalFileEditGuard, args);
        }

        protected override bool SwitchToFileEdit(object[] args) {
            return GenericGuard(SwitchToFileEditGuard, args);
        }

        protected override bool SwitchToFileEditAfterCancelFinalFileEdit(object[] args) {
            return GenericGuard(SwitchToFileEditAfterCancelFinalFileEditGuard, args);
        }

        protected override bool IsAfterFinalScan(object[] args) {
            return GenericGuard(IsAfterFinalScanGuard, args);
        }

        protected override bool ShouldSwitchToDetailEdit(object[] args) {
            return GenericGuard(ShouldSwitchToDetailEditGuard, args);
        }

        /// <summary>
        /// Last guard override. The set of overrides here must match the guard events above one for
        /// one, because an event with no override is never called, and an override with no
        /// subscriber always answers false.
        /// </summary>
        protected override bool ShouldSwitchToDetailEditAfterCancel(object[] args) {
            return GenericGuard(ShouldSwitchToDetailEditAfterCancelGuard, args);
        }

        #endregion Override Guard

        #endregion Guard


        #region Action
        /// <summary>
        /// Public, unlike the guard delegate, so action events can be subscribed from outside the
        /// assembly. Actions return nothing, so there is no single answer to protect: any number of
        /// handlers may be attached, and they run in the order they were subscribed.
        /// </summary>
        public delegate void ActionEventHandler(object[] args);

        #region Event
        /// <summary>
        /// Each action event backs the override with the same name minus the Action suffix.
        /// GenericAction raises it with the base's args array unchanged.
        /// </summary>
        public event ActionEventHandler PreparePrescanAction;
        public event ActionEventHandler PreparePrescanBeforeFinalScanAction;
        public event ActionEventHandler PrepareFinalScanAction;
        public event ActionEventHandler PrepareEjectFromScanEmptyAction;
        public event ActionEventHandler PrepareRejectFromScanEmptyAction;
        public event ActionEventHandler SwitchToFileEditFromScanEmptyAction;
        public event ActionEventHandler SwitchToFileEmptyFromScanEmptyAction;
        public event ActionEventHandler SwitchToFileEditFromPrescanEditAction;
        public event ActionEventHandler SwitchToFileEmptyFromPrescanEditAction;
        public event ActionEventHandler SwitchToFileEditFromDetailEditAction;
        public event ActionEventHandler SwitchToFileEmptyFromDetailEditAction;
        public event ActionEventHandler PrepareAnalyseAction;
        public event ActionEventHandler PrepareAnalyseBeforeFinalScanAction;
        public event ActionEventHandler FinalizePrescanAction;
        public event ActionEventHandler FinalizePrescanAfterCancelAction;
        public event ActionEventHandler CleanUpPrescanAfterCancelAction;
        public event ActionEventHandler SaveResultAndAnalyseAction;
        public event ActionEventHandler SaveResultAndPrepareFinalScanAction;
        public event ActionEventHandler SaveResultAndEditPrescanAction;
        public event ActionEventHandler AbortAnalysingAction;
        public event ActionEventHandler PrepareDetailAction;
        public event ActionEventHandler PrepareSwitchToDetailEditAction;
        public event ActionEventHandler PrepareEjectFromPrescanEditAction;
        public event ActionEventHandler PrepareRejectFromPrescanEditAction;
        public event ActionEventHandler PrepareLoadOriginalFromPrescanEditAction;
        public event ActionEventHandler FinalizeDetailScanAction;
        public event ActionEventHandler AbortDetailScanAction;
        public event ActionEventHandler SwitchToPrescanEditFromDetailEditAction;
        public event ActionEventHandler PrepareEjectFromDetailEditAction;
        public event ActionEventHandler PrepareRejectFromDetailEditAction;
        public event ActionEventHandler FinalizeFinalScanAndBatchScanAction;
        public event ActionEventHandler FinalizeFinalScanAction;
        public event ActionEventHandler FinalizeFinalScanAndSwitchToFileEditAction;
        public event ActionEventHandler CleanUpFinalScanAfterCancelAction;
        public event ActionEventHandler StartBatchScanWithPrescanAction;
        public event ActionEventHandler StartBatchScanAction;
        public event ActionEventHandler CleanUpBatchAfterCancelAction;
        public event ActionEventHandler PrepareLoadFileFromFileEmptyAction;
        public event ActionEventHandler SwitchToPrescanEditFromFileEmptyAction;
        public event ActionEventHandler SwitchToScanEmptyFromFileEmptyAction;
        public event ActionEventHandler PrepareAnalyseFileAction;
        public event ActionEventHandler FinalizeFileLoadAction;
        public event ActionEventHandler FinalizeFileLoadAfterCancelAction;
        public event ActionEventHandler CleanUpFileLoadAfterCancelAction;
        public event ActionEventHandler PrepareLoadFileFromFileEditAction;
        public event ActionEventHandler PrepareFinalFileEditAction;
        public event ActionEventHandler SwitchToPrescanEditFromFileEditAction;
        public event ActionEventHandler SwitchToScanEmptyFromFileEditAction;
        public event ActionEventHandler SwitchToScanEmptyFromPrescanEditAction;
        public event ActionEventHandler CloseFileFromFileEditAction;
        public event ActionEventHandler SaveResultAndAnalyseFileAction;
        public event ActionEventHandler SaveResultAndPrepareFinalFileEditAction;
        public event ActionEventHandler SaveResultAndEditFileAction;
        public event ActionEventHandler FinalizeFileAnalyseAfterCancelAction;
        public event ActionEventHandler AbortAnalysingFileAction;
        public event ActionEventHandler FinalizeFinalFileEditAction;
        public event ActionEventHandler CleanUpFinalFileEditAfterTaskDoneAction;
        public event ActionEventHandler CleanUpFinalFileEditAfterCancelAction;
        public event ActionEventHandler CleanUpPrescanAfterErrorAction;
        public event ActionEventHandler CleanUpDetailScanAfterErrorAction;
        public event ActionEventHandler CleanUpFinalScanAfterErrorAction;
        public event ActionEventHandler PrepareMoveAfterFinalScanAction;
        public event ActionEventHandler SaveResultAndDetailEditAction;
        public event ActionEventHandler FinalizeAnalysisAfterCancelAction;
        public event ActionEventHandler PrepareAnalyseFromDetailEditAction;

        /// <summary>
        /// Set-edit actions. They are forwarded through GenericAction in the same way as the scan
        /// and file actions above.
        /// </summary>
        public event ActionEventHandler SwitchToSetEditFromScanEmptyAction;
        public event ActionEventHandler SwitchToSetEditFromPrescanEditAction;
        public event ActionEventHandler SwitchToSetEditFromDetailEditAction;
        public event ActionEventHandler SwitchToSetEditFromFileEmptyAction;
        public event ActionEventHandler SwitchToSetEditFromFileEditAction;
        public event ActionEventHandler SwitchToPrescanEditFromSetEditAction;
        public event ActionEventHandler SwitchToScanEmptyFromSetEditAction;
        public event ActionEventHandler SwitchToFileEditFromSetEditAction;
        public event ActionEventHandler SwitchToFileEmptyFromSetEditAction;
        public event ActionEventHandler PrepareFinalSetEditAction;
        public event ActionEventHandler FinalizeFinalSetEditAction;
        public event ActionEventHandler CleanUpFinalSetEditAfterCancelAction;

        #endregion Event

        #region Check
        /// <summary>
        /// Logs an error for each listed action event that has no subscriber. Like CheckGuards, it
        /// only reports. There is no subscriber count check, because several handlers on one action
        /// are allowed.
        /// </summary>
        internal void CheckActions() {
            Log.WriteLineIf(PreparePrescanAction == null, Log.Level.Error, "PreparePrescanAction == null");
            Log.WriteLineIf(PreparePrescanBeforeFinalScanAction == null, Log.Level.Error, "PreparePrescanBeforeFinalScanAction == null");
            Log.WriteLineIf(PrepareFinalScanAction == null, Log.Level.Error, "PrepareFinalScanAction == null");
            Log.WriteLineIf(PrepareEjectFromScanEmptyAction == null, Log.Level.Error, "PrepareEjectFromScanEmptyAction == null");
            Log.WriteLineIf(PrepareRejectFromScanEmptyAction == null, Log.Level.Error, "PrepareRejectFromScanEmptyAction == null");
            Log.WriteLineIf(SwitchToFileEditFromScanEmptyAction == null, Log.Level.Error, "SwitchToFileEditFromScanEmptyAction == null");
            Log.WriteLineIf(SwitchToFileEmptyFromScanEmptyAction == null, Log.Level.Error, "SwitchToFileEmptyFromScanEmptyAction == null");
            Log.WriteLineIf(SwitchToFileEditFromPrescanEditAction == null, Log.Level.Error, "SwitchToFileEditFromPrescanEditAction == null");
            Log.WriteLineIf(SwitchToFileEmptyFromPrescanEditAction == null, Log.Level.Error, "SwitchToFileEmptyFromPrescanEditAction == null");
            Log.WriteLineIf(SwitchToFileEditFromDetailEditAction == null, Log.Level.Error, "SwitchToFileEditFromDetailEditAction == null");
            Log.WriteLineIf(SwitchToFileEmptyFromDetailEditAction == null, Log.Level.Error, "SwitchToFileEmptyFromDetailEditAction == null");
            Log.WriteLineIf(PrepareAnalyseAction == null, Log.Level.Error, "PrepareAnalyseAction == null");
            Log.WriteLineIf(PrepareAnalyseBeforeFinalScanAction == null, Log.Level.Error, "PrepareAnalyseBeforeFinalScanAction == null");
            Log.WriteLineIf(FinalizePrescanAction == null, Log.Level.Error, "FinalizePrescanAction == null");
            Log.WriteLineIf(FinalizePrescanAfterCancelAction == null, Log.Level.Error, "FinalizePrescanAfterCancelAction == null");
            Log.WriteLineIf(CleanUpPrescanAfterCancelAction == null, Log.Level.Error, "CleanUpPrescanAfterCancelAction == null");
            Log.WriteLineIf(SaveResultAndAnalyseAction == null, Log.Level.Error, "SaveResultAndAnalyseAction == null");
            Log.WriteLineIf(SaveResultAndPrepareFinalScanAction == null, Log.Level.Error, "SaveResultAndPrepareFinalScanAction == null");
            Log.WriteLineIf(SaveResultAndEditPrescanAction == null, Log.Level.Error, "SaveResultAndEditPrescanAction == null");
            Log.WriteLineIf(AbortAnalysingAction == null, Log.Level.Error, "AbortAnalysingAction == null");
            Log.WriteLineIf(PrepareDetailAction == null, Log.Level.Error, "PrepareDetailAction == null");
            Log.WriteLineIf(PrepareSwitchToDetailEditAction == null, Log.Level.Error, "PrepareSwitchToDetailEditAction == null");
            Log.WriteLineIf(PrepareEjectFromPrescanEditAction == null, Log.Level.Error, "PrepareEjectFromPrescanEditAction == null");
            Log.WriteLineIf(PrepareRejectFromPrescanEditAction == null, Log.Level.Error, "PrepareRejectFromPrescanEditAction == null");
            Log.WriteLineIf(PrepareLoadOriginalFromPrescanEditAction == null, Log.Level.Error, "PrepareLoadOriginalFromPrescanEditAction == null");
            Log.WriteLineIf(FinalizeDetailScanAction == null, Log.Level.Error, "FinalizeDetailScanAction == null");
            Log.WriteLineIf(AbortDetailScanAction == null, Log.Level.Error, "AbortDetailScanAction == null");
            Log.WriteLineIf(SwitchToPrescanEditFromDetailEditAction == null, Log.Level.Error, "SwitchToPrescanEditFromDetailEditAction == null");
            Log.WriteLineIf(PrepareEjectFromDetailEditAction == null, Log.Level.Error, "PrepareEjectFromDetailEditAction == null");
            Log.WriteLineIf(PrepareRejectFromDetailEditAction == null, Log.Level.Error, "PrepareRejectFromDetailEditAction == null");
            Log.WriteLineIf(FinalizeFinalScanAndBatchScanAction == null, Log.Level.Error, "FinalizeFinalScanAndBatchScanAction == null");
            Log.WriteLineIf(FinalizeFinalScanAction == null, Log.Level.Error, "FinalizeFinalScanAction == null");
            Log.WriteLineIf(FinalizeFinalScanAndSwitchToFileEditAction == null, Log.Level.Error, "FinalizeFinalScanAndSwitchToFileEditAction == null");
            Log.WriteLineIf(CleanUpFinalScanAfterCancelAction == null, Log.Level.Error, "CleanUpFinalScanAfterCancelAction == null");
            Log.WriteLineIf(StartBatchScanWithPrescanAction == null, Log.Level.Error, "StartBatchScanWithPrescanAction == null");
            Log.WriteLineIf(StartBatchScanAction == null, Log.Level.Error, "StartBatchScanAction == null");
            Log.WriteLineIf(CleanUpBatchAfterCancelAction == null, Log.Level.Error, "CleanUpBatchAfterCancelAction == null");
            Log.WriteLineIf(PrepareLoadFileFromFileEmptyAction == null, Log.Level.Error, "PrepareLoadFileFromFileEmptyAction == null");
            Log.WriteLineIf(SwitchToPrescanEditFromFileEmptyAction == null, Log.Level.Error, "SwitchToPrescanEditFromFileEmptyAction == null");
            Log.WriteLineIf(SwitchToScanEmptyFromFileEmptyAction == null, Log.Level.Error, "SwitchToScanEmptyFromFileEmptyAction == null");
            Log.WriteLineIf(PrepareAnalyseFileAction == null, Log.Level.Error, "PrepareAnalyseFileAction == null");
            Log.WriteLineIf(FinalizeFileLoadAction == null, Log.Level.Error, "FinalizeFileLoadAction == null");
            Log.WriteLineIf(FinalizeFileLoadAfterCancelAction == null, Log.Level.Error, "FinalizeFileLoadAfterCancelAction == null");
            Log.WriteLineIf(CleanUpFileLoadAfterCancelAction == null, Log.Level.Error, "CleanUpFileLoadAfterCancelAction == null");
            Log.WriteLineIf(PrepareLoadFileFromFileEditAction == null, Log.Level.Error, "PrepareLoadFileFromFileEditAction == null");
            Log.WriteLineIf(PrepareFinalFileEditAction == null, Log.Level.Error, "PrepareFinalFileEditAction == null");
            Log.WriteLineIf(SwitchToPrescanEditFromFileEditAction == null, Log.Level.Error, "SwitchToPrescanEditFromFileEditAction == null");
            Log.WriteLineIf(SwitchToScanEmptyFromFileEditAction == null, Log.Level.Error, "SwitchToScanEmptyFromFileEditAction == null");
            Log.WriteLineIf(SwitchToScanEmptyFromPrescanEditAction == null, Log.Level.Error, "SwitchToScanEmptyFromPrescanEditAction == null");
            Log.WriteLineIf(CloseFileFromFileEditAction == null, Log.Level.Error, "CloseFileFromFileEditAction == null");
            Log.WriteLineIf(SaveResultAndAnalyseFileAction == null, Log.Level.Error, "SaveResultAndAnalyseFileAction == null");
            Log.WriteLineIf(SaveResultAndPrepareFinalFileEditAction == null, Log.Level.Error, "SaveResultAndPrepareFinalFileEditAction == null");
            Log.WriteLineIf(SaveResultAndEditFileAction == null, Log.Level.Error, "SaveResultAndEditFileAction == null");
            Log.WriteLineIf(FinalizeFileAnalyseAfterCancelAction == null, Log.Level.Error, "FinalizeFileAnalyseAfterCancelAction == null");
            Log.WriteLineIf(AbortAnalysingFileAction == null, Log.Level.Error, "AbortAnalysingFileAction == null");
            Log.WriteLineIf(FinalizeFinalFileEditAction == null, Log.Level.Error, "FinalizeFinalFileEditAction == null");
            Log.WriteLineIf(CleanUpFinalFileEditAfterTaskDoneAction == null, Log.Level.Error, "CleanUpFinalFileEditAfterTaskDoneAction == null");
            Log.WriteLineIf(CleanUpFinalFileEditAfterCancelAction == null, Log.Level.Error, "CleanUpFinalFileEditAfterCancelAction == null");
            Log.WriteLineIf(CleanUpPrescanAfterErrorAction == null, Log.Level.Error, "CleanUpPrescanAfterErrorAction == null");
            Log.WriteLineIf(CleanUpDetailScanAfterErrorAction == null, Log.Level.Error, "CleanUpDetailScanAfterErrorAction == null");
            Log.WriteLineIf(CleanUpFinalScanAfterErrorAction == null, Log.Level.Error, "CleanUpFinalScanAfterErrorAction == null");
            Log.WriteLineIf(PrepareMoveAfterFinalScanAction == null, Log.Level.Error, "PrepareMoveAfterFinalScanAction == null");
            Log.WriteLineIf(SaveResultAndDetailEditAction == null, Log.Level.Error, "SaveResultAndDetailEditAction == null");
            Log.WriteLineIf(FinalizeAnalysisAfterCancelAction == null, Log.Level.Error, "FinalizeAnalysisAfterCancelAction == null");
            Log.WriteLineIf(PrepareAnalyseFromDetailEditAction == null, Log.Level.Error, "PrepareAnalyseFromDetailEditAction == null");
        }

        /// <summary>
        /// Shared body of every action override. A missing subscriber is logged and skipped, and
        /// the method returns normally to the base. If a handler throws, the using block still
        /// disposes the LogRegion and the exception propagates to the base. Handlers later in the
        /// same invocation list are then not called.
        /// </summary>
        static private void GenericAction(ActionEventHandler action, object[] args) {
            if (action == null)
            {
                Log.WriteLine(Log.Level.Error, "action == null");
                return;
            }

            // With several subscribers, Delegate.Method reports only the last method in the
            // invocation list. The region name therefore identifies one handler, while all of them
            // run inside the region.
            using (new LogRegion("Method: " + action.Method.Name))
            {
                action(args);
            }
        }
        #endregion Check

        #region Override Action

        /// <summary>
        /// Every action override below has this form. The args array is passed through untouched,
        /// so handlers and the base must agree on what it contains, because nothing here inspects
        /// or validates it.
        /// </summary>
        protected override void PreparePrescan(object[] args) {
            GenericAction(PreparePrescanAction, args);
        }

        protected override void PreparePrescanBeforeFinalScan(object[] args) {
            GenericAction(PreparePrescanBeforeFinalScanAction, args);
        }

        protected override void PrepareFinalScan(object[] args) {
            GenericAction(PrepareFinalScanAction, args);
        }

        protected override void PrepareEjectFromScanEmpty(object[] args) {
            GenericAction(PrepareEjectFromScanEmptyAction, args);
        }

        protected override void PrepareRejectFromScanEmpty(object[] args) {
            GenericAction(PrepareRejectFromScanEmptyAction, args);
        }

        protected override void SwitchToFileEditFromScanEmpty(object[] args) {
            GenericAction(SwitchToFileEditFromScanEmptyAction, args);
        }

        protected override void SwitchToFileEmptyFromScanEmpty(object[] args) {
            GenericAction(SwitchToFileEmptyFromScanEmptyAction, args);
        }

        protected override void SwitchToFileEditFromPrescanEdit(object[] args) {
            GenericAction(SwitchToFileEditFromPrescanEditAction, args);
        }

        protected override void SwitchToFileEmptyFromPrescanEdit(object[] args) {
            GenericAction(SwitchToFileEmptyFromPrescanEditAction, args);
        }

        protected override void SwitchToFileEditFromDetailEdit(object[] args) {
            GenericAction(SwitchToFileEditFromDetailEditAction, args);
        }

        protected override void SwitchToFileEmptyFromDetailEdit(object[] args) {
            GenericAction(SwitchToFileEmptyFromDetailEditAction, args);
        }

        /// <summary>
        /// Forwards to PrepareAnalyseAction. PrepareAnalyseBeforeFinalScan and
        /// PrepareAnalyseFromDetailEdit use separate events, so each path into analysis can be
        /// handled differently.
        /// </summary>
        protected override void PrepareAnalyse(object[] args) {
            GenericAction(PrepareAnalyseAction, args);
        }

        protected override void PrepareAnalyseBeforeFinalScan(object[] args) {
            GenericAction(PrepareAnalyseBeforeFinalScanAction, args);
        }

        protected override void FinalizePrescan(object[] args) {
            GenericAction(FinalizePrescanAction, args);
        }

        protected override void FinalizePrescanAfterCancel(object[] args) {
            GenericAction(FinalizePrescanAfterCancelAction, args);
        }

        protected override void CleanUpPrescanAfterCancel(object[] args) {
            GenericAction(CleanUpPrescanAfterCancelAction, args);
        }

        protected override void SaveResultAndAnalyse(object[] args) {
            GenericAction(SaveResultAndAnalyseAction, args);
        }

        protected override void SaveResultAndPrepareFinalScan(object[] args) {
            GenericAction(SaveResultAndPrepareFinalScanAction, args);
        }

        protected override void SaveResultAndEditPrescan(object[] args) {
            GenericAction(SaveResultAndEditPrescanAction, args);
        }

        protected override void AbortAnalysing(object[] args) {
            GenericAction(AbortAnalysingAction, args);
        }

        /// <summary>
        /// Like every action override, this does not depend on StateMachineState. If a handler
        /// needs to know where the machine stands, it reads the property itself. At action time the
        /// property holds whatever the most recent entry or exit hook set.
        /// </summary>
        protected override void PrepareDetail(object[] args) {
            GenericAction(PrepareDetailAction, args);
        }

        protected override void PrepareSwitchToDetailEdit(object[] args) {
            GenericAction(PrepareSwitchToDetailEditAction, args);
        }

        protected override void PrepareEjectFromPrescanEdit(object[] args) {
            GenericAction(PrepareEjectFromPrescanEditAction, args);
        }

        protected override void PrepareRejectFromPrescanEdit(object[] args) {
            GenericAction(PrepareRejectFromPrescanEditAction, args);
        }

        protected override void PrepareLoadOriginalFromPrescanEdit(object[] args) {
            GenericAction(PrepareLoadOriginalFromPrescanEditAction, args);
        }

        protected override void FinalizeDetailScan(object[] args) {
            GenericAction(FinalizeDetailScanAction, args);
        }

        protected override void AbortDetailScan(object[] args) {
            GenericAction(AbortDetailScanAction, args);
        }

        protected override void SwitchToPrescanEditFromDetailEdit(object[] args) {
            GenericAction(SwitchToPrescanEditFromDetailEditAction, args);
        }

        protected override void PrepareEjectFromDetailEdit(object[] args) {
            GenericAction(PrepareEjectFromDetailEditAction, args);
        }

        protected override void PrepareRejectFromDetailEdit(object[] args) {
            GenericAction(PrepareRejectFromDetailEditAction, args);
        }

        protected override void FinalizeFinalScanAndBatchScan(object[] args) {
            GenericAction(FinalizeFinalScanAndBatchScanAction, args);
        }

        protected override void FinalizeFinalScan(object[] args) {
            GenericAction(FinalizeFinalScanAction, args);
        }

        protected override void FinalizeFinalScanAndSwitchToFileEdit(object[] args) {
            GenericAction(FinalizeFinalScanAndSwitchToFileEditAction, args);
        }

        /// <summary>
        /// Cancel cleanup for final scanning has its own event, separate from the error cleanup in
        /// CleanUpFinalScanAfterError. A handler attached to one is not run for the other.
        /// </summary>
        protected override void CleanUpFinalScanAfterCancel(object[] args) {
            GenericAction(CleanUpFinalScanAfterCancelAction, args);
        }

        protected override void StartBatchScanWithPrescan(object[] args) {
            GenericAction(StartBatchScanWithPrescanAction, args);
        }

        protected override void StartBatchScan(object[] args) {
            GenericAction(StartBatchScanAction, args);
        }

        protected override void CleanUpBatchAfterCancel(object[] args) {
            GenericAction(CleanUpBatchAfterCancelAction, args);
        }

        /// <summary>
        /// File loading can be prepared from two places, FileEmpty here and FileEdit in
        /// PrepareLoadFileFromFileEdit. Each has its own event, so subscribers must be attached to
        /// both to cover both paths.
        /// </summary>
        protected override void PrepareLoadFileFromFileEmpty(object[] args) {
            GenericAction(PrepareLoadFileFromFileEmptyAction, args);
        }

        protected override void SwitchToPrescanEditFromFileEmpty(object[] args) {
            GenericAction(SwitchToPrescanEditFromFileEmptyAction, args);
        }

        protected override void SwitchToScanEmptyFromFileEmpty(object[] args) {
            GenericAction(SwitchToScanEmptyFromFileEmptyAction, args);
        }

        protected override void PrepareAnalyseFile(object[] args) {
            GenericAction(PrepareAnalyseFileAction, args);
        }

        
        protected override void FinalizeFileLoad(object[] args) {
            GenericAction(FinalizeFileLoadAction, args);
        }

        protected override void FinalizeFileLoadAfterCancel(object[] args) {
            GenericAction(FinalizeFileLoadAfterCancelAction, args);
        }

        protected override void CleanUpFileLoadAfterCancel(object[] args) {
            GenericAction(CleanUpFileLoadAfterCancelAction, args);
        }

        protected override void PrepareLoadFileFromFileEdit(object[] args) {
            GenericAction(PrepareLoadFileFromFileEditAction, args);
        }

        /// <summary>
        /// Forwards to PrepareFinalFileEditAction. With no subscriber, only an error log records
        /// that the preparation was skipped.
        /// </summary>
        protected override void PrepareFinalFileEdit(object[] args) {
            GenericAction(PrepareFinalFileEditAction, args);
        }

        protected override void SwitchToPrescanEditFromFileEdit(object[] args) {
            GenericAction(SwitchToPrescanEditFromFileEditAction, args);
        }

        protected override void SwitchToScanEmptyFromFileEdit(object[] args) {
            GenericAction(SwitchToScanEmptyFromFileEditAction, args);
        }

        protected override void SwitchToScanEmptyFromPrescanEdit(object[] args) {
            GenericAction(SwitchToScanEmptyFromPrescanEditAction, args);
        }

        protected override void CloseFileFromFileEdit(object[] args) {
            GenericAction(CloseFileFromFileEditAction, args);
        }

        protected override void SaveResultAndAnalyseFile(object[] args) {
            GenericAction(SaveResultAndAnalyseFileAction, args);
        }

        protected override void SaveResultAndPrepareFinalFileEdit(object[] args) {
            GenericAction(SaveResultAndPrepareFinalFileEditAction, args);
        }

        protected override void SaveResultAndEditFile(object[] args) {
            GenericAction(SaveResultAndEditFileAction, args);
        }

        protected override void FinalizeFileAnalyseAfterCancel(object[] args) {
            GenericAction(FinalizeFileAnalyseAfterCancelAction, args);
        }

        protected override void AbortAnalysingFile(object[] args) {
            GenericAction(AbortAnalysingFileAction, args);
        }

        protected override void FinalizeFinalFileEdit(object[] args) {
            GenericAction(FinalizeFinalFileEditAction, args);
        }

        protected override void CleanUpFinalFileEditAfterTaskDone(object[] args) {
            GenericAction(CleanUpFinalFileEditAfterTaskDoneAction, args);
        }

        protected override void CleanUpFinalFileEditAfterCancel(object[] args) {
            GenericAction(CleanUpFinalFileEditAfterCancelAction, args);
        }

        /// <summary>
        /// Error cleanups for prescan, detail scan and final scan are three separate events. Each
        /// needs its own subscriber, because GenericAction does nothing but log when one is unset.
        /// </summary>
        protected override void CleanUpPrescanAfterError(object[] args) {
            GenericAction(CleanUpPrescanAfterErrorAction, args);
        }

        protected override void CleanUpDetailScanAfterError(object[] args) {
            GenericAction(CleanUpDetailScanAfterErrorAction, args);
        }

        protected override void CleanUpFinalScanAfterError(object[] args) {
            GenericAction(CleanUpFinalScanAfterErrorAction, args);
        }

        /// <summary>
        /// Forwards to PrepareMoveAfterFinalScanAction, using the same null handling as every other
        /// action.
        /// </summary>
        protected override void PrepareMoveAfterFinalScan(object[] args) {
            GenericAction(PrepareMoveAfterFinalScanAction, args);
        }

        protected override void SaveResultAndDetailEdit(object[] args) {
            GenericAction(SaveResultAndDetailEditAction, args);
        }

        protected override void FinalizeAnalysisAfterCancel(object[] args) {
            GenericAction(FinalizeAnalysisAfterCancelAction, args);
        }

        protected override void PrepareAnalyseFromDetailEdit(object[] args) {
            GenericAction(PrepareAnalyseFromDetailEditAction, args);
        }

        /// <summary>
        /// Set-edit action overrides start here and follow the same pattern as the actions above.
        /// </summary>
        protected override void SwitchToSetEditFromScanEmpty(object[] args) {
            GenericAction(SwitchToSetEditFromScanEmptyAction, args);
        }

        protected override void SwitchToSetEditFromPrescanEdit(object[] args) {
            GenericAction(SwitchToSetEditFromPrescanEditAction, args);
        }

        protected override void SwitchToSetEditFromDetailEdit(object[] args) {
            GenericAction(SwitchToSetEditFromDetailEditAction, args);
        }

        protected override void SwitchToSetEditFromFileEmpty(object[] args) {
            GenericAction(SwitchToSetEditFromFileEmptyAction, args);
        }

        protected override void SwitchToSetEditFromFileEdit(object[] args) {
            GenericAction(SwitchToSetEditFromFileEditAction, args);
        }

        protected override void SwitchToPrescanEditFromSetEdit(object[] args) {
            GenericAction(SwitchToPrescanEditFromSetEditAction, args);
        }

        protected override void SwitchToScanEmptyFromSetEdit(object[] args) {
            GenericAction(SwitchToScanEmptyFromSetEditAction, args);
        }

        protected override void SwitchToFileEditFromSetEdit(object[] args) {
            GenericAction(SwitchToFileEditFromSetEditAction, args);
        }

        protected override void SwitchToFileEmptyFromSetEdit(object[] args) {
            GenericAction(SwitchToFileEmptyFromSetEditAction, args);
        }

        protected override void PrepareFinalSetEdit(object[] args) {
            GenericAction(PrepareFinalSetEditAction, args);
        }

        protected override void FinalizeFinalSetEdit(object[] args) {
            GenericAction(FinalizeFinalSetEditAction, args);
        }

        /// <summary>
        /// Last action override. A new base action needs an event, an override like this and a line
        /// in CheckActions to be reported when unset.
        /// </summary>
        protected override void CleanUpFinalSetEditAfterCancel(object[] args) {
            GenericAction(CleanUpFinalSetEditAfterCancelAction, args);
        }

        #endregion Override Action

        #endregion Action

        #region Entering Exiting

        #region Event

        /// <summary>
        /// Standard EventHandler events, raised with this machine as sender and EventArgs.Empty.
        /// Unlike actions, an unset entry event is skipped without any log, so subscribing is
        /// optional at run time.
        /// </summary>
        public event EventHandler EnteringAnalysingPrescan;
        public event EventHandler EnteringDetailEdit;
        public event EventHandler EnteringDetailScanning;
        public event EventHandler EnteringFinalScanning;
        public event EventHandler EnteringPrescanEdit;
        public event EventHandler EnteringPrescanning;
        public event EventHandler EnteringScanEmpty;
        public event EventHandler EnteringMovingOriginal;
        public event EventHandler EnteringBatchProcessingScan;
        public event EventHandler EnteringFileEmpty;
        public event EventHandler EnteringLoadingFile;
        public event EventHandler EnteringFileEdit;
        public event EventHandler EnteringAnalysingFile;
        public event EventHandler EnteringFinalFileEdit;
        public event EventHandler EnteringSetEdit;
        public event EventHandler EnteringFinalSetEdit;

        /// <summary>
        /// Raised by GenericExitHandler while StateMachineState still names the state being left.
        /// As with the entry events, a missing subscriber is skipped without a log.
        /// </summary>
        public event EventHandler ExitingAnalysingPrescan;
        public event EventHandler ExitingDetailEdit;
        public event EventHandler ExitingDetailScanning;
        public event EventHandler ExitingFinalScanning;
        public event EventHandler ExitingPrescanEdit;
        public event EventHandler ExitingPrescanning;
        public event EventHandler ExitingScanEmpty;
        public event EventHandler ExitingMovingOriginal;
        public event EventHandler ExitingBatchProcessingScan;
        public event EventHandler ExitingFileEmpty;
        public event EventHandler ExitingLoadingFile;
        public event EventHandler ExitingFileEdit;
        public event EventHandler ExitingAnalysingFile;
        public event EventHandler ExitingFinalFileEdit;
        public event EventHandler ExitingSetEdit;
        public event EventHandler ExitingFinalSetEdit;
        #endregion Event

        #region Check
        /// <summary>
        /// Reports each listed entry and exit event that has no subscriber. A missing one changes
        /// nothing at run time except this log line, because GenericEntryHandler and
        /// GenericExitHandler both skip a null handler.
        /// </summary>
        internal void CheckEntryExit() {
            Log.WriteLineIf(EnteringAnalysingPrescan == null, Log.Level.Error, "EnteringAnalysingPrescan == null");
            Log.WriteLineIf(EnteringDetailEdit == null, Log.Level.Error, "EnteringDetailEdit == null");
            Log.WriteLineIf(EnteringDetailScanning == null, Log.Level.Error, "EnteringDetailScanning == null");
            Log.WriteLineIf(EnteringFinalScanning == null, Log.Level.Error, "EnteringFinalScanning == null");
            Log.WriteLineIf(EnteringPrescanEdit == null, Log.Level.Error, "EnteringPrescanEdit == null");
            Log.WriteLineIf(EnteringPrescanning == null, Log.Level.Error, "EnteringPrescanning == null");
            Log.WriteLineIf(EnteringScanEmpty == null, Log.Level.Error, "EnteringScanEmpty == null");
            Log.WriteLineIf(EnteringMovingOriginal == null, Log.Level.Error, "EnteringMovingOriginal == null");
            Log.WriteLineIf(EnteringBatchProcessingScan == null, Log.Level.Error, "EnteringBatchProcessingScan == null");
            Log.WriteLineIf(EnteringFileEmpty == null, Log.Level.Error, "EnteringFileEmpty == null");
            Log.WriteLineIf(EnteringLoadingFile == null, Log.Level.Error, "EnteringLoadingFile == null");
            Log.WriteLineIf(EnteringFileEdit == null, Log.Level.Error, "EnteringFileEdit == null");
            Log.WriteLineIf(EnteringAnalysingFile == null, Log.Level.Error, "EnteringAnalysingFile == null");
            Log.WriteLineIf(EnteringFinalFileEdit == null, Log.Level.Error, "EnteringFinalFileEdit == null");

            Log.WriteLineIf(ExitingAnalysingPrescan == null, Log.Level.Error, "ExitingAnalysingPrescan == null");
            Log.WriteLineIf(ExitingDetailEdit == null, Log.Level.Error, "ExitingDetailEdit == null");
            Log.WriteLineIf(ExitingDetailScanning == null, Log.Level.Error, "ExitingDetailScanning == null");
            Log.WriteLineIf(ExitingFinalScanning == null, Log.Level.Error, "ExitingFinalScanning == null");
            Log.WriteLineIf(ExitingPrescanEdit == null, Log.Level.Error, "ExitingPrescanEdit == null");
            Log.WriteLineIf(ExitingPrescanning == null, Log.Level.Error, "ExitingPrescanning == null");
            Log.WriteLineIf(ExitingScanEmpty == null, Log.Level.Error, "ExitingScanEmpty == null");
            Log.WriteLineIf(ExitingMovingOriginal == null, Log.Level.Error, "ExitingMovingOriginal == null");
            Log.WriteLineIf(ExitingBatchProcessingScan == null, Log.Level.Error, "ExitingBatchProcessingScan == null");
            Log.WriteLineIf(ExitingFileEmpty == null, Log.Level.Error, "ExitingFileEmpty == null");
            Log.WriteLineIf(ExitingLoadingFile == null, Log.Level.Error, "ExitingLoadingFile == null");
            Log.WriteLineIf(ExitingFileEdit == null, Log.Level.Error, "ExitingFileEdit == null");
            Log.WriteLineIf(ExitingAnalysingFile == null, Log.Level.Error, "ExitingAnalysingFile == null");
            Log.WriteLineIf(ExitingFinalFileEdit == null, Log.Level.Error, "ExitingFinalFileEdit == null");
        }

        /// <summary>
        /// Sets StateMachineState before raising the event, so a handler reading the property
        /// already sees the state being entered. Example: EntryDetailScanning stores DetailScanning
        /// (5) and then raises EnteringDetailScanning, whose handler reads 5. The state is updated
        /// even when no handler is attached.
        /// </summary>
        private void GenericEntryHandler(StateMachineStateEnum state, EventHandler handler) {
            StateMachineState = state;
            if (handler != null)
            {
                // The region is named after the subscribed method, or the last one if several are
                // attached. It is opened only when there is a handler, so an unset event leaves no
                // trace in the log.
                using (new LogRegion("Method: " + handler.Method.Name))
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Mirror image of GenericEntryHandler. The event is raised first, while StateMachineState
        /// still holds the state being left, and only then is the property set to Transit. If the
        /// handler throws, the assignment is skipped and the old state stays visible.
        /// </summary>
        private void GenericExitHandler(EventHandler handler) {
            if (handler != null)
            {
                using (new LogRegion("Method: " + handler.Method.Name))
                {
                    handler(this, EventArgs.Empty);
                }
            }
            // From here until the next entry hook, the property reads Transit (0). Any code that
            // runs in that gap sees that the machine is between states.
            StateMachineState = StateMachineStateEnum.Transit;
        }
        #endregion Check

        #region Override Entry Exit


        /// <summary>
        /// Each entry override pairs one enum member with its Entering event. Changing a mapping
        /// here changes what StateMachineState reports for that state, because the state value
        /// comes from this argument and not from the base.
        /// </summary>
        protected override void EntryAnalysingPrescan() {
            GenericEntryHandler(StateMachineStateEnum.AnalysingPrescan, EnteringAnalysingPrescan);
        }
        
        protected override void EntryBatchProcessingScan() {
            GenericEntryHandler(StateMachineStateEnum.BatchProcessingScan, EnteringBatchProcessingScan);
        }

        protected override void EntryMovingOriginal() {
            GenericEntryHandler(StateMachineStateEnum.MovingOriginal, EnteringMovingOriginal);
        }

        protected override void EntryDetailEdit() {
            GenericEntryHandler(StateMachineStateEnum.DetailEdit, EnteringDetailEdit);
        }

        protected override void EntryDetailScanning() {
            GenericEntryHandler(StateMachineStateEnum.DetailScanning, EnteringDetailScanning);
        }

        protected override void EntryFinalScanning() {
            GenericEntryHandler(StateMachineStateEnum.FinalScanning, EnteringFinalScanning);
        }

        protected override void EntryPrescanEdit() {
            GenericEntryHandler(StateMachineStateEnum.PrescanEdit, EnteringPrescanEdit);
        }

        protected override void EntryPrescanning() {
            GenericEntryHandler(StateMachineStateEnum.Prescanning, EnteringPrescanning);
        }

        protected override void EntryScanEmpty() {
            GenericEntryHandler(StateMachineStateEnum.ScanEmpty, EnteringScanEmpty);
        }

        /// <summary>
        /// Stores FileEmpty (10) before raising EnteringFileEmpty. It works the same way as
        /// EntryScanEmpty, which stores ScanEmpty (1).
        /// </summary>
        protected override void EntryFileEmpty() {
            GenericEntryHandler(StateMachineStateEnum.FileEmpty, EnteringFileEmpty);
        }

        protected override void EntryLoadingFile() {
            GenericEntryHandler(StateMachineStateEnum.LoadingFile, EnteringLoadingFile);
        }

        protected override void EntryFileEdit() {
            GenericEntryHandler(StateMachineStateEnum.FileEdit, EnteringFileEdit);
        }

        protected override void EntryAnalysingFile() {
            GenericEntryHandler(StateMachineStateEnum.AnalysingFile, EnteringAnalysingFile);
        }

        protected override void EntryFinalFileEdit() {
            GenericEntryHandler(StateMachineStateEnum.FinalFileEdit, EnteringFinalFileEdit);
        }

        /// <summary>
        /// Stores SetEdit (15) and raises EnteringSetEdit. Like every entry event, that one may be
        /// left unset without any error.
        /// </summary>
        protected override void EntrySetEdit() {
            GenericEntryHandler(StateMachineStateEnum.SetEdit, EnteringSetEdit);
        }

        /// <summary>
        /// Stores FileSetEdit (16) while the final set-edit state is active, then raises
        /// EnteringFinalSetEdit.
        /// </summary>
        protected override void EntryFinalSetEdit() {
            GenericEntryHandler(StateMachineStateEnum.FileSetEdit, EnteringFinalSetEdit);
        }



        /// <summary>
        /// Exit overrides take no state argument, because every exit ends in Transit. They differ
        /// only in which Exiting event they raise first.
        /// </summary>
        protected override void ExitAnalysingPrescan() {
            GenericExitHandler(ExitingAnalysingPrescan);
        }

        protected override void ExitDetailEdit() {
            GenericExitHandler(ExitingDetailEdit);
        }

        protected override void ExitDetailScanning() {
            GenericExitHandler(ExitingDetailScanning);
        }

        protected override void ExitFinalScanning() {
            GenericExitHandler(ExitingFinalScanning);
        }

        protected override void ExitPrescanEdit() {
            GenericExitHandler(ExitingPrescanEdit);
        }

        protected override void ExitPrescanning() {
            GenericExitHandler(ExitingPrescanning);
        }

        protected override void ExitScanEmpty() {
            GenericExitHandler(ExitingScanEmpty);
        }

        protected override void ExitMovingOriginal() {
            GenericExitHandler(ExitingMovingOriginal);
        }

        protected override void ExitBatchProcessingScan() {
            GenericExitHandler(ExitingBatchProcessingScan);
        }

        /// <summary>
        /// Raises ExitingFileEmpty while the property still reads FileEmpty, then sets it to
        /// Transit.
        /// </summary>
        protected override void ExitFileEmpty() {
            GenericExitHandler(ExitingFileEmpty);
        }

        protected override void ExitLoadingFile() {
            GenericExitHandler(ExitingLoadingFile);
        }

        protected override void ExitFileEdit() {
            GenericExitHandler(ExitingFileEdit);
        }

        protected override void ExitAnalysingFile() {
            GenericExitHandler(ExitingAnalysingFile);
        }

        protected override void ExitFinalFileEdit() {
            GenericExitHandler(ExitingFinalFileEdit);
        }

        /// <summary>
        /// Raises ExitingSetEdit while the property still reads SetEdit (15), then sets it to
        /// Transit.
        /// </summary>
        protected override void ExitSetEdit() {
            GenericExitHandler(ExitingSetEdit);
        }

        protected override void ExitFinalSetEdit() {
            GenericExitHandler(ExitingFinalSetEdit);
        }

    
        #endregion Override Entry Exit

        #endregion Entering Exiting

        #region Event

        #region Method

        /// <summary>
        /// Wraps the event number in a one-element object array, which is the shape Send takes, and
        /// logs the send inside a region named by strMethod. The name is passed separately from the
        /// number, so it has to be kept in step with the event by hand. Any check that the event
        /// fits the current state is left to Send, and nothing here reads StateMachineState first.
        /// </summary>
        private void GenericSend(int evID, string strMethod) {
            using (new LogRegion("Method: " + strMethod))
            {
                // The Events value arrives already cast to int and is boxed into the array as an
                // int.
                Send(new object[] { evID });
            }
        }

        /// <summary>
        /// Every trigger below has this form: one Events member cast to int, plus its name as a
        /// string for the log region. Each returns nothing, so callers learn the outcome only
        /// through StateMachineState or the events above.
        /// </summary>
        public void Analyse() {
            GenericSend((int)Events.evAnalyse, "evAnalyse");
        }

        /// <summary>
        /// Internal, unlike most triggers, so only code in this assembly can send evCancel.
        /// </summary>
        internal void Cancel() {
            GenericSend((int)Events.evCancel, "evCancel");
        }

        public void DetailEdit() {
            GenericSend((int)Events.evDetailEdit, "evDetailEdit");
        }

        public void DetailScan() {
            GenericSend((int)Events.evDetailScan, "evDetailScan");
        }

        public void FinalScan() {
            GenericSend((int)Events.evFinalScan, "evFinalScan");
        }

        public void PrescanEdit() {
            GenericSend((int)Events.evPrescanEdit, "evPrescanEdit");
        }

        public void Prescan() {
            GenericSend((int)Events.evPrescan, "evPrescan");
        }

        public void Eject() {
            GenericSend((int)Events.evEject, "evEject");
        }

        public void Reject() {
            GenericSend((int)Events.evReject, "evReject");
        }

        public void LoadOriginal() {
            GenericSend((int)Events.evLoadOriginal, "evLoadOriginal");
        }

        public void ClearPrescan() {
            GenericSend((int)Events.evClearPrescan, "evClearPrescan");
        }

        /// <summary>
        /// Sends evViewFile through the same path as the other triggers. The log region is named
        /// evViewFile.
        /// </summary>
        public void ViewFile() {
            GenericSend((int)Events.evViewFile, "evViewFile");
        }

        public void LoadFile() {
            GenericSend((int)Events.evLoadFile, "evLoadFile");
        }

        public void FinalFileEdit() {
            GenericSend((int)Events.evFinalFileEdit, "evFinalFileEdit");
        }

        public void SetEdit() {
            GenericSend((int)Events.evSetEdit, "evSetEdit");
        }

        /// <summary>
        /// Sends evFinalSetEdit. While the matching state is active, StateMachineState reads
        /// FileSetEdit, as set by EntryFinalSetEdit.
        /// </summary>
        public void FinalSetEdit() {
            GenericSend((int)Events.evFinalSetEdit, "evFinalSetEdit");
        }

        public void CloseFile() {
            GenericSend((int)Events.evCloseFile, "evCloseFile");
        }

        /// <summary>
        /// Internal like Cancel, so evTaskDone can only be sent from within this assembly.
        /// </summary>
        internal void TaskDone() {
            GenericSend((int)Events.evTaskDone, "evTaskDone");
        }

        #endregion Method

        #endregion Event
    }
}
