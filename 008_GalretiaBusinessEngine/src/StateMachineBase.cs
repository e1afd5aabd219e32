/*
 * Wires a sixteen-state workflow for scanning, file editing and set editing onto
 * StateMachineToolkit.StateMachine, and leaves every decision and side effect to a derived class.
 * Construction runs one fixed sequence. It creates the states with entry and exit hooks, wraps the
 * abstract guards and actions in toolkit delegates, attaches the transition table, sets history
 * types, and finally passes stateScanEmpty to the inherited Initialize overload. The transition
 * table decides where each integer event ID leads, with guarded entries listed ahead of an
 * unguarded fallback. Ten working states react only to TaskDone and Cancel. The six editing and
 * empty states react to user-level events.
 */
namespace Galretia.BusinessEngine
{
   public abstract class StateMachineBase : StateMachineToolkit.StateMachine
   {
       #region Ereignisse

       /// <summary>
       /// Event IDs are plain ints used as keys in every Transitions.Add call below, and they run
       /// without gaps from 0 to 17, eighteen in all. evPrescanID is accepted by Scan Empty,
       /// Prescan Edit and Detail Edit, each time behind guardIsAllReadyForPrescan and leading to
       /// Prescanning.
       /// </summary>
       protected const int evPrescanID = 0;
       /// <summary>
       /// Accepted by Scan Empty, Prescan Edit and Detail Edit. Depending on guards it passes
       /// through Prescanning, passes through Analysing Prescan, or goes straight to Final
       /// Scanning.
       /// </summary>
       protected const int evFinalScanID = 1;
       /// <summary>
       /// Leads to Moving Original without a guard from Scan Empty, and from Prescan Edit and
       /// Detail Edit only when their validate-eject guards pass.
       /// </summary>
       protected const int evEjectID = 2;
       /// <summary>
       /// Mirrors evEjectID on the same three states, using the validate-reject guards and the
       /// reject preparation actions instead.
       /// </summary>
       protected const int evRejectID = 3;
       /// <summary>
       /// Handled by Scan Empty, Prescan Edit, Detail Edit and Set Edit. In each of them
       /// guardHaveLoadedFile picks File Edit, and otherwise the unguarded entry picks File Empty.
       /// </summary>
       protected const int evViewFileID = 4;
       /// <summary>
       /// Leads to Set Edit from Scan Empty, Prescan Edit, Detail Edit, File Empty and File Edit,
       /// always without a guard. Set Edit itself does not register it.
       /// </summary>
       protected const int evSetEditID = 5;
       /// <summary>
       /// This and evCancelID are the only events registered on the ten working states:
       /// Prescanning, Analysing Prescan, Detail Scanning, Final Scanning, Moving Original, Batch
       /// Processing Scan, Loading File, Analysing File, Final File Edit and Final Set Edit. Each
       /// of those ten ends its TaskDone entries with an unguarded one, so every guard outcome has
       /// a destination.
       /// </summary>
       protected const int evTaskDoneID = 6;
       /// <summary>
       /// Each working state that takes Cancel also ends its Cancel entries with an unguarded one.
       /// The six editing and empty states register neither Cancel nor TaskDone.
       /// </summary>
       protected const int evCancelID = 7;
       /// <summary>
       /// Leads from Prescan Edit and Detail Edit to Analysing Prescan, and from File Edit to
       /// Analysing File. None of these three transitions is guarded.
       /// </summary>
       protected const int evAnalyseID = 8;
       /// <summary>
       /// Registered only on Prescan Edit, behind guardOkToDetailScan, and leads to Detail
       /// Scanning.
       /// </summary>
       protected const int evDetailScanID = 9;
       /// <summary>
       /// Registered only on Prescan Edit, behind guardHaveDetailScan, with no unguarded entry
       /// after it.
       /// </summary>
       protected const int evDetailEditID = 10;
       /// <summary>
       /// Registered only on Prescan Edit. When validated it goes to Moving Original, and otherwise
       /// the fallback returns to Scan Empty.
       /// </summary>
       protected const int evLoadOriginalID = 11;
       /// <summary>
       /// Registered only on Prescan Edit and leads unguarded to Scan Empty. It shares its action
       /// with the eject, reject and load-original fallbacks.
       /// </summary>
       protected const int evClearPrescanID = 12;
       /// <summary>
       /// Leads unguarded from Detail Edit to Prescan Edit. From File Empty, File Edit and Set
       /// Edit, guardIsPrescanAvailable picks Prescan Edit, and otherwise the event goes to Scan
       /// Empty.
       /// </summary>
       protected const int evPrescanEditID = 13;
       /// <summary>
       /// Leads to Loading File from File Empty, guarded by guardIsOkToLoadFile, and from File Edit
       /// without a guard.
       /// </summary>
       protected const int evLoadFileID = 14;
       /// <summary>
       /// Handled by File Edit and File Empty. Either analysis comes first, or the event goes
       /// straight to Final File Edit with PrepareFinalFileEdit.
       /// </summary>
       protected const int evFinalFileEditID = 15;
       /// <summary>
       /// Registered only on File Edit, behind guardOkToCloseFile, and leads to File Empty.
       /// </summary>
       protected const int evCloseFileID = 16;
       /// <summary>
       /// Registered only on Set Edit and leads unguarded to Final Set Edit. As ID 17 it is the
       /// highest, which makes the count eighteen.
       /// </summary>
       protected const int evFinalSetEditID = 17;

       #endregion 

       #region "Member variables"

       /// <summary>
       /// The sixteen state objects are created in InitializeStates and then used both as owners
       /// and as targets in InitializeTransitions. They are null until InitializeStates has run.
       /// </summary>
       private StateMachineToolkit.State stateScanEmpty;
       private StateMachineToolkit.State statePrescanning;
       private StateMachineToolkit.State stateAnalysingPrescan;
       private StateMachineToolkit.State statePrescanEdit;
       private StateMachineToolkit.State stateDetailScanning;
       private StateMachineToolkit.State stateDetailEdit;
       /// <summary>
       /// Entered from the editing states, from Prescanning and Analysing Prescan when a final scan
       /// is wanted, and from Batch Processing Scan when no prescan is needed.
       /// </summary>
       private StateMachineToolkit.State stateFinalScanning;
       /// <summary>
       /// The common target of eject, reject, load original, a finished or cancelled final scan,
       /// and the unguarded prescan cancel. Its TaskDone has five entries, and Cancel always
       /// returns to Scan Empty.
       /// </summary>
       private StateMachineToolkit.State stateMovingOriginal;
       /// <summary>
       /// Reached only from Final Scanning when guardShouldBatchScan holds. Its TaskDone starts the
       /// next round at Prescanning or Final Scanning.
       /// </summary>
       private StateMachineToolkit.State stateBatchProcessingScan;
       private StateMachineToolkit.State stateFileEmpty;
       private StateMachineToolkit.State stateLoadingFile;
       private StateMachineToolkit.State stateFileEdit;
       private StateMachineToolkit.State stateAnalysingFile;
       private StateMachineToolkit.State stateFinalFileEdit;
       /// <summary>
       /// Reached by evSetEditID from five states. It leaves through evFinalSetEditID,
       /// evPrescanEditID or evViewFileID.
       /// </summary>
       private StateMachineToolkit.State stateSetEdit;
       /// <summary>
       /// Entered only from Set Edit. Both TaskDone and Cancel lead back to Set Edit.
       /// </summary>
       private StateMachineToolkit.State stateFinalSetEdit;
       /// <summary>
       /// Each guard field wraps the abstract method with the same name minus the prefix. One
       /// instance per method is shared by every transition that uses it, and guardShouldAnalyse,
       /// for example, appears on four transitions.
       /// </summary>
       private StateMachineToolkit.GuardHandler guardIsAllReadyForPrescan;
       private StateMachineToolkit.GuardHandler guardShouldPrescanBeforeFinalScan;
       private StateMachineToolkit.GuardHandler guardHaveLoadedFile;
       private StateMachineToolkit.GuardHandler guardErrorOccuredDuringPrescan;
       private StateMachineToolkit.GuardHandler guardShouldAnalyse;
       private StateMachineToolkit.GuardHandler guardShouldFinalScan;
       private StateMachineToolkit.GuardHandler guardShouldAnalysePrescanAfterCancel;
       private StateMachineToolkit.GuardHandler guardShouldSwitchToPrescanEditAfterCancel;
       private StateMachineToolkit.GuardHandler guardShouldSwitchToDetailEdit;
       private StateMachineToolkit.GuardHandler guardShouldSwitchToDetailEditAfterCancel;
       /// <summary>
       /// Consulted only on Prescan Edit's evFinalScanID. Scan Empty uses
       /// guardShouldPrescanBeforeFinalScan for the same decision.
       /// </summary>
       private StateMachineToolkit.GuardHandler guardIsPrescanNeededBeforeFinalScan;
       private StateMachineToolkit.GuardHandler guardOkToDetailScan;
       private StateMachineToolkit.GuardHandler guardHaveDetailScan;
       private StateMachineToolkit.GuardHandler guardPrescanEditValidateEject;
       private StateMachineToolkit.GuardHandler guardPrescanEditValidateReject;
       private StateMachineToolkit.GuardHandler guardPrescanEditValidateLoadOriginal;
       private StateMachineToolkit.GuardHandler guardErrorOccuredDuringDetailScan;
       private StateMachineToolkit.GuardHandler guardDetailEditValidateEject;
       private StateMachineToolkit.GuardHandler guardDetailEditValidateReject;
       private StateMachineToolkit.GuardHandler guardShouldBatchScan;
       private StateMachineToolkit.GuardHandler guardSwitchToPrescanAfterCancelFinalScan;
       private StateMachineToolkit.GuardHandler guardErrorOccuredDuringFinalScan;
       private StateMachineToolkit.GuardHandler guardShouldSwitchToPrescanAfterFinalScan;
       private StateMachineToolkit.GuardHandler guardSwitchToFileEditAfterFinalScan;
       private StateMachineToolkit.GuardHandler guardIsAfterFinalScan;
       private StateMachineToolkit.GuardHandler guardShouldBatchWithPrescan;
       private StateMachineToolkit.GuardHandler guardIsOkToLoadFile;
       private StateMachineToolkit.GuardHandler guardIsPrescanAvailable;
       private StateMachineToolkit.GuardHandler guardShouldAnalysisFileBeforeFinalFileEdit;
       private StateMachineToolkit.GuardHandler guardShouldAnalyseFile;
       private StateMachineToolkit.GuardHandler guardShouldSwitchToFileEdit;
       private StateMachineToolkit.GuardHandler guardOkToCloseFile;
       private StateMachineToolkit.GuardHandler guardShouldFinalFileEdit;
       private StateMachineToolkit.GuardHandler guardSwitchToFileEdit;
       private StateMachineToolkit.GuardHandler guardSwitchToFileEditAfterCancelFinalFileEdit;
       /// <summary>
       /// Each action field wraps the abstract action with the same name minus the prefix, and one
       /// instance can serve several transitions. actionPrepareAnalyseFile, for example, is
       /// attached to four.
       /// </summary>
       private StateMachineToolkit.ActionHandler actionPreparePrescan;
       private StateMachineToolkit.ActionHandler actionPreparePrescanBeforeFinalScan;
       private StateMachineToolkit.ActionHandler actionPrepareFinalScan;
       private StateMachineToolkit.ActionHandler actionPrepareEjectFromScanEmpty;
       private StateMachineToolkit.ActionHandler actionPrepareRejectFromScanEmpty;
       private StateMachineToolkit.ActionHandler actionSwitchToFileEditFromScanEmpty;
       private StateMachineToolkit.ActionHandler actionSwitchToFileEmptyFromScanEmpty;
       private StateMachineToolkit.ActionHandler actionSwitchToSetEditFromScanEmpty;
       private StateMachineToolkit.ActionHandler actionCleanUpPrescanAfterError;
       private StateMachineToolkit.ActionHandler actionPrepareAnalyse;
       private StateMachineToolkit.ActionHandler actionSaveResultAndPrepareFinalScan;
       private StateMachineToolkit.ActionHandler actionFinalizePrescan;
       private StateMachineToolkit.ActionHandler actionFinalizePrescanAfterCancel;
       private StateMachineToolkit.ActionHandler actionCleanUpPrescanAfterCancel;
       private StateMachineToolkit.ActionHandler actionSaveResultAndAnalyse;
       private StateMachineToolkit.ActionHandler actionSaveResultAndDetailEdit;
       private StateMachineToolkit.ActionHandler actionSaveResultAndEditPrescan;
       private StateMachineToolkit.ActionHandler actionFinalizeAnalysisAfterCancel;
       private StateMachineToolkit.ActionHandler actionAbortAnalysing;
       private StateMachineToolkit.ActionHandler actionPrepareAnalyseBeforeFinalScan;
       private StateMachineToolkit.ActionHandler actionPrepareDetail;
       private StateMachineToolkit.ActionHandler actionPrepareSwitchToDetailEdit;
       private StateMachineToolkit.ActionHandler actionPrepareEjectFromPrescanEdit;
       /// <summary>
       /// Shared by four Prescan Edit transitions: the unvalidated eject, reject and load-original
       /// fallbacks, plus evClearPrescanID.
       /// </summary>
       private StateMachineToolkit.ActionHandler actionSwitchToScanEmptyFromPrescanEdit;
       private StateMachineToolkit.ActionHandler actionPrepareRejectFromPrescanEdit;
       private StateMachineToolkit.ActionHandler actionPrepareLoadOriginalFromPrescanEdit;
       private StateMachineToolkit.ActionHandler actionSwitchToFileEditFromPrescanEdit;
       private StateMachineToolkit.ActionHandler actionSwitchToFileEmptyFromPrescanEdit;
       private StateMachineToolkit.ActionHandler actionSwitchToSetEditFromPrescanEdit;
       private StateMachineToolkit.ActionHandler actionCleanUpDetailScanAfterError;
       private StateMachineToolkit.ActionHandler actionFinalizeDetailScan;
       private StateMachineToolkit.ActionHandler actionAbortDetailScan;
       private StateMachineToolkit.ActionHandler actionPrepareAnalyseFromDetailEdit;
       private StateMachineToolkit.ActionHandler actionSwitchToPrescanEditFromDetailEdit;
       private StateMachineToolkit.ActionHandler actionPrepareEjectFromDetailEdit;
       private StateMachineToolkit.ActionHandler actionPrepareRejectFromDetailEdit;
       private StateMachineToolkit.ActionHandler actionSwitchToFileEditFromDetailEdit;
       private StateMachineToolkit.ActionHandler actionSwitchToFileEmptyFromDetailEdit;
       private StateMachineToolkit.ActionHandler actionSwitchToSetEditFromDetailEdit;
       private StateMachineToolkit.ActionHandler actionFinalizeFinalScanAndBatchScan;
       private StateMachineToolkit.ActionHandler actionPrepareMoveAfterFinalScan;
       private StateMachineToolkit.ActionHandler actionCleanUpFinalScanAfterCancel;
       private StateMachineToolkit.ActionHandler actionCleanUpFinalScanAfterError;
       private StateMachineToolkit.ActionHandler actionFinalizeFinalScan;
       private StateMachineToolkit.ActionHandler actionFinalizeFinalScanAndSwitchToFileEdit;
       private StateMachineToolkit.ActionHandler actionStartBatchScanWithPrescan;
       private StateMachineToolkit.ActionHandler actionStartBatchScan;
       private StateMachineToolkit.ActionHandler actionCleanUpBatchAfterCancel;
       private StateMachineToolkit.ActionHandler actionPrepareLoadFileFromFileEmpty;
       private StateMachineToolkit.ActionHandler actionSwitchToPrescanEditFromFileEmpty;
       private StateMachineToolkit.ActionHandler actionSwitchToScanEmptyFromFileEmpty;
       private StateMachineToolkit.ActionHandler actionPrepareAnalyseFile;
       private StateMachineToolkit.ActionHandler actionPrepareFinalFileEdit;
       private StateMachineToolkit.ActionHandler actionSwitchToSetEditFromFileEmpty;
       private StateMachineToolkit.ActionHandler actionFinalizeFileLoad;
       private StateMachineToolkit.ActionHandler actionFinalizeFileLoadAfterCancel;
       private StateMachineToolkit.ActionHandler actionCleanUpFileLoadAfterCancel;
       private StateMachineToolkit.ActionHandler actionPrepareLoadFileFromFileEdit;
       private StateMachineToolkit.ActionHandler actionSwitchToPrescanEditFromFileEdit;
       private StateMachineToolkit.ActionHandler actionSwitchToScanEmptyFromFileEdit;
       private StateMachineToolkit.ActionHandler actionCloseFileFromFileEdit;
       private StateMachineToolkit.ActionHandler actionSwitchToSetEditFromFileEdit;
       private StateMachineToolkit.ActionHandler actionSaveResultAndAnalyseFile;
       private StateMachineToolkit.ActionHandler actionSaveResultAndPrepareFinalFileEdit;
       private StateMachineToolkit.ActionHandler actionSaveResultAndEditFile;
       private StateMachineToolkit.ActionHandler actionFinalizeFileAnalyseAfterCancel;
       private StateMachineToolkit.ActionHandler actionAbortAnalysingFile;
       private StateMachineToolkit.ActionHandler actionFinalizeFinalFileEdit;
       private StateMachineToolkit.ActionHandler actionCleanUpFinalFileEditAfterTaskDone;
       private StateMachineToolkit.ActionHandler actionCleanUpFinalFileEditAfterCancel;
       private StateMachineToolkit.ActionHandler actionPrepareFinalSetEdit;
       private StateMachineToolkit.ActionHandler actionSwitchToPrescanEditFromSetEdit;
       private StateMachineToolkit.ActionHandler actionSwitchToScanEmptyFromSetEdit;
       private StateMachineToolkit.ActionHandler actionSwitchToFileEditFromSetEdit;
       private StateMachineToolkit.ActionHandler actionSwitchToFileEmptyFromSetEdit;
       private StateMachineToolkit.ActionHandler actionFinalizeFinalSetEdit;
       private StateMachineToolkit.ActionHandler actionCleanUpFinalSetEditAfterCancel;

       #region "Guards"

       /// <summary>
       /// The only entry for evPrescanID in Scan Empty, Prescan Edit and Detail Edit, with no
       /// fallback after it.
       /// </summary>
       protected abstract bool IsAllReadyForPrescan(object[] args);

       /// <summary>
       /// Checked only on Scan Empty's evFinalScanID. True goes to Prescanning with
       /// PreparePrescanBeforeFinalScan, and false goes to Final Scanning with PrepareFinalScan.
       /// </summary>
       protected abstract bool ShouldPrescanBeforeFinalScan(object[] args);

       /// <summary>
       /// Chooses File Edit over File Empty when evViewFileID arrives in Scan Empty, Prescan Edit,
       /// Detail Edit or Set Edit.
       /// </summary>
       protected abstract bool HaveLoadedFile(object[] args);

       /// <summary>
       /// The first of four TaskDone checks in Prescanning. An error therefore takes precedence
       /// over the analysis and final-scan branches and sends the machine back to Scan Empty.
       /// </summary>
       protected abstract bool ErrorOccuredDuringPrescan(object[] args);

       /// <summary>
       /// Shared by four transitions. It loops Analysing Prescan onto itself on TaskDone, routes
       /// Prescanning's TaskDone into analysis, and on evFinalScanID from Prescan Edit or Detail
       /// Edit inserts an analysis pass before final scanning.
       /// </summary>
       protected abstract bool ShouldAnalyse(object[] args);

       /// <summary>
       /// Reached on TaskDone in Analysing Prescan and in Prescanning only after the earlier guards
       /// there have returned false. True leads to Final Scanning.
       /// </summary>
       protected abstract bool ShouldFinalScan(object[] args);

       /// <summary>
       /// The first Cancel check in Prescanning. True moves to Analysing Prescan through
       /// FinalizePrescanAfterCancel.
       /// </summary>
       protected abstract bool ShouldAnalysePrescanAfterCancel(object[] args);

       /// <summary>
       /// The second Cancel check in both Analysing Prescan and Prescanning. Both of those
       /// transitions run FinalizePrescanAfterCancel and land in Prescan Edit.
       /// </summary>
       protected abstract bool ShouldSwitchToPrescanEditAfterCancel(object[] args);

       /// <summary>
       /// The third TaskDone check in Analysing Prescan, after ShouldAnalyse and ShouldFinalScan.
       /// False falls to SaveResultAndEditPrescan.
       /// </summary>
       protected abstract bool ShouldSwitchToDetailEdit(object[] args);

       /// <summary>
       /// The first Cancel check in Analysing Prescan, paired with FinalizeAnalysisAfterCancel and
       /// leading to Detail Edit.
       /// </summary>
       protected abstract bool ShouldSwitchToDetailEditAfterCancel(object[] args);

       /// <summary>
       /// The first evFinalScanID check in Prescan Edit, ahead of ShouldAnalyse. True sends the
       /// machine to Prescanning before any final scan.
       /// </summary>
       protected abstract bool IsPrescanNeededBeforeFinalScan(object[] args);

       /// <summary>
       /// The only gate for evDetailScanID. False leaves no unguarded entry for that event in
       /// Prescan Edit.
       /// </summary>
       protected abstract bool OkToDetailScan(object[] args);

       /// <summary>
       /// The only gate for evDetailEditID in Prescan Edit.
       /// </summary>
       protected abstract bool HaveDetailScan(object[] args);

       /// <summary>
       /// True moves to Moving Original with PrepareEjectFromPrescanEdit. False falls through to
       /// the unguarded entry that returns to Scan Empty.
       /// </summary>
       protected abstract bool PrescanEditValidateEject(object[] args);

       /// <summary>
       /// Same pattern as the eject check: true goes to Moving Original, false goes to Scan Empty
       /// through SwitchToScanEmptyFromPrescanEdit.
       /// </summary>
       protected abstract bool PrescanEditValidateReject(object[] args);

       /// <summary>
       /// Same pattern for evLoadOriginalID. Only Prescan Edit offers that event.
       /// </summary>
       protected abstract bool PrescanEditValidateLoadOriginal(object[] args);

       /// <summary>
       /// Checked on TaskDone in Detail Scanning. True returns to Prescan Edit after
       /// CleanUpDetailScanAfterError, and false moves on to Detail Edit.
       /// </summary>
       protected abstract bool ErrorOccuredDuringDetailScan(object[] args);

       /// <summary>
       /// Gates evEjectID in Detail Edit. Unlike the Prescan Edit counterpart, no unguarded entry
       /// follows it for that event.
       /// </summary>
       protected abstract bool DetailEditValidateEject(object[] args);

       /// <summary>
       /// Gates evRejectID in Detail Edit, again with no unguarded entry after it.
       /// </summary>
       protected abstract bool DetailEditValidateReject(object[] args);

       /// <summary>
       /// The first TaskDone check in Final Scanning. True goes to Batch Processing Scan instead of
       /// Moving Original.
       /// </summary>
       protected abstract bool ShouldBatchScan(object[] args);

       /// <summary>
       /// Checked on Cancel in Final Scanning. Both outcomes run CleanUpFinalScanAfterCancel, so
       /// this guard only chooses Prescan Edit over Moving Original.
       /// </summary>
       protected abstract bool SwitchToPrescanAfterCancelFinalScan(object[] args);

       /// <summary>
       /// Checked in Moving Original rather than in Final Scanning. As the first of five TaskDone
       /// entries there, it overrides the other four.
       /// </summary>
       protected abstract bool ErrorOccuredDuringFinalScan(object[] args);

       /// <summary>
       /// The second TaskDone check in Moving Original. True runs FinalizeFinalScan and goes to
       /// Prescan Edit.
       /// </summary>
       protected abstract bool ShouldSwitchToPrescanAfterFinalScan(object[] args);

       /// <summary>
       /// The third TaskDone check in Moving Original, leading to File Edit.
       /// </summary>
       protected abstract bool SwitchToFileEditAfterFinalScan(object[] args);

       /// <summary>
       /// The fourth TaskDone check in Moving Original. Both this outcome and the unguarded fifth
       /// end in Scan Empty, and they differ only in whether FinalizeFinalScan runs.
       /// </summary>
       protected abstract bool IsAfterFinalScan(object[] args);

       /// <summary>
       /// Checked on TaskDone in Batch Processing Scan. True restarts at Prescanning, and false
       /// restarts at Final Scanning. The batch therefore cycles back into scanning as long as
       /// ShouldBatchScan keeps returning true after each final scan.
       /// </summary>
       protected abstract bool ShouldBatchWithPrescan(object[] args);

       /// <summary>
       /// Gates evLoadFileID only from File Empty. From File Edit the same event is unguarded.
       /// </summary>
       protected abstract bool IsOkToLoadFile(object[] args);

       /// <summary>
       /// Decides between Prescan Edit and Scan Empty for evPrescanEditID in File Empty, File Edit
       /// and Set Edit.
       /// </summary>
       protected abstract bool IsPrescanAvailable(object[] args);

       /// <summary>
       /// Checked on File Empty's evFinalFileEditID. True runs PrepareAnalyseFile but targets
       /// Loading File. From there, TaskDone reaches Analysing File only if ShouldAnalyseFile also
       /// holds.
       /// </summary>
       protected abstract bool ShouldAnalysisFileBeforeFinalFileEdit(object[] args);

       /// <summary>
       /// Used three times: it loops Analysing File onto itself on TaskDone, it sends File Edit's
       /// evFinalFileEditID to analysis, and it routes Loading File's TaskDone to analysis.
       /// </summary>
       protected abstract bool ShouldAnalyseFile(object[] args);

       /// <summary>
       /// Checked on Cancel in both Analysing File and Loading File. True goes to File Edit, and
       /// false goes to File Empty.
       /// </summary>
       protected abstract bool ShouldSwitchToFileEdit(object[] args);

       /// <summary>
       /// The only gate on evCloseFileID in File Edit.
       /// </summary>
       protected abstract bool OkToCloseFile(object[] args);

       /// <summary>
       /// The second TaskDone check in Analysing File. False falls to SaveResultAndEditFile and
       /// File Edit.
       /// </summary>
       protected abstract bool ShouldFinalFileEdit(object[] args);

       /// <summary>
       /// Checked on TaskDone in Final File Edit. False leads to File Empty through
       /// CleanUpFinalFileEditAfterTaskDone.
       /// </summary>
       protected abstract bool SwitchToFileEdit(object[] args);

       /// <summary>
       /// Checked on Cancel in Final File Edit. Both outcomes run CleanUpFinalFileEditAfterCancel,
       /// and only the target differs.
       /// </summary>
       protected abstract bool SwitchToFileEditAfterCancelFinalFileEdit(object[] args);

       #endregion "Guards"

       #region "Actions"

       /// <summary>
       /// Actions are attached to transitions and receive the same object[] args as the guards.
       /// This one serves evPrescanID from all three states that accept it.
       /// </summary>
       protected abstract void PreparePrescan(object[] args);

       /// <summary>
       /// Runs on evFinalScanID from Scan Empty and Prescan Edit whenever the prescan-first guard
       /// passes.
       /// </summary>
       protected abstract void PreparePrescanBeforeFinalScan(object[] args);

       /// <summary>
       /// The unguarded fallback for evFinalScanID in Scan Empty, Prescan Edit and Detail Edit.
       /// </summary>
       protected abstract void PrepareFinalScan(object[] args);

       protected abstract void PrepareEjectFromScanEmpty(object[] args);

       protected abstract void PrepareRejectFromScanEmpty(object[] args);

       protected abstract void SwitchToFileEditFromScanEmpty(object[] args);

       protected abstract void SwitchToFileEmptyFromScanEmpty(object[] args);

       protected abstract void SwitchToSetEditFromScanEmpty(object[] args);

       /// <summary>
       /// Runs only on Prescanning's error branch, which ends in Scan Empty.
       /// </summary>
       protected abstract void CleanUpPrescanAfterError(object[] args);

       /// <summary>
       /// Runs on evAnalyseID from Prescan Edit and on Prescanning's TaskDone when ShouldAnalyse
       /// holds.
       /// </summary>
       protected abstract void PrepareAnalyse(object[] args);

       /// <summary>
       /// Attached to the ShouldFinalScan branch of both Analysing Prescan and Prescanning.
       /// </summary>
       protected abstract void SaveResultAndPrepareFinalScan(object[] args);

       protected abstract void FinalizePrescan(object[] args);

       /// <summary>
       /// Attached to three Cancel transitions: Analysing Prescan to Prescan Edit, Prescanning to
       /// Analysing Prescan, and Prescanning to Prescan Edit.
       /// </summary>
       protected abstract void FinalizePrescanAfterCancel(object[] args);

       /// <summary>
       /// The unguarded Cancel fallback in Prescanning. Its target is Moving Original, not Scan
       /// Empty.
       /// </summary>
       protected abstract void CleanUpPrescanAfterCancel(object[] args);

       /// <summary>
       /// Runs on the self-transition that keeps Analysing Prescan active while ShouldAnalyse
       /// holds.
       /// </summary>
       protected abstract void SaveResultAndAnalyse(object[] args);

       protected abstract void SaveResultAndDetailEdit(object[] args);

       protected abstract void SaveResultAndEditPrescan(object[] args);

       protected abstract void FinalizeAnalysisAfterCancel(object[] args);

       protected abstract void AbortAnalysing(object[] args);

       /// <summary>
       /// Used on evFinalScanID from Prescan Edit and Detail Edit when an analysis pass must run
       /// first.
       /// </summary>
       protected abstract void PrepareAnalyseBeforeFinalScan(object[] args);

       protected abstract void PrepareDetail(object[] args);

       protected abstract void PrepareSwitchToDetailEdit(object[] args);

       protected abstract void PrepareEjectFromPrescanEdit(object[] args);

       protected abstract void SwitchToScanEmptyFromPrescanEdit(object[] args);

       protected abstract void PrepareRejectFromPrescanEdit(object[] args);

       protected abstract void PrepareLoadOriginalFromPrescanEdit(object[] args);

       protected abstract void SwitchToFileEditFromPrescanEdit(object[] args);

       protected abstract void SwitchToFileEmptyFromPrescanEdit(object[] args);

       protected abstract void SwitchToSetEditFromPrescanEdit(object[] args);

       protected abstract void CleanUpDetailScanAfterError(object[] args);

       protected abstract void FinalizeDetailScan(object[] args);

       protected abstract void AbortDetailScan(object[] args);

       protected abstract void PrepareAnalyseFromDetailEdit(object[] args);

       protected abstract void SwitchToPrescanEditFromDetailEdit(object[] args);

       protected abstract void PrepareEjectFromDetailEdit(object[] args);

       protected abstract void PrepareRejectFromDetailEdit(object[] args);

       protected abstract void SwitchToFileEditFromDetailEdit(object[] args);

       protected abstract void SwitchToFileEmptyFromDetailEdit(object[] args);

       protected abstract void SwitchToSetEditFromDetailEdit(object[] args);

       protected abstract void FinalizeFinalScanAndBatchScan(object[] args);

       /// <summary>
       /// The unguarded TaskDone fallback in Final Scanning, leading to Moving Original.
       /// </summary>
       protected abstract void PrepareMoveAfterFinalScan(object[] args);

       /// <summary>
       /// Attached to both Cancel entries in Final Scanning.
       /// </summary>
       protected abstract void CleanUpFinalScanAfterCancel(object[] args);

       protected abstract void CleanUpFinalScanAfterError(object[] args);

       /// <summary>
       /// Attached to two Moving Original TaskDone entries, one ending in Prescan Edit and the
       /// other in Scan Empty.
       /// </summary>
       protected abstract void FinalizeFinalScan(object[] args);

       protected abstract void FinalizeFinalScanAndSwitchToFileEdit(object[] args);

       /// <summary>
       /// Runs when a batch round restarts at Prescanning.
       /// </summary>
       protected abstract void StartBatchScanWithPrescan(object[] args);

       /// <summary>
       /// Runs when a batch round restarts directly at Final Scanning.
       /// </summary>
       protected abstract void StartBatchScan(object[] args);

       /// <summary>
       /// The only Cancel action in Batch Processing Scan, and it ends in Scan Empty.
       /// </summary>
       protected abstract void CleanUpBatchAfterCancel(object[] args);

       protected abstract void PrepareLoadFileFromFileEmpty(object[] args);

       protected abstract void SwitchToPrescanEditFromFileEmpty(object[] args);

       protected abstract void SwitchToScanEmptyFromFileEmpty(object[] args);

       /// <summary>
       /// Attached to four transitions, including File Empty's analysis branch, which targets
       /// Loading File rather than Analysing File.
       /// </summary>
       protected abstract void PrepareAnalyseFile(object[] args);

       protected abstract void PrepareFinalFileEdit(object[] args);

       protected abstract void SwitchToSetEditFromFileEmpty(object[] args);

       /// <summary>
       /// The unguarded TaskDone fallback in Loading File, leading to File Edit.
       /// </summary>
       protected abstract void FinalizeFileLoad(object[] args);

       protected abstract void FinalizeFileLoadAfterCancel(object[] args);

       /// <summary>
       /// The unguarded Cancel fallback in Loading File, leading to File Empty.
       /// </summary>
       protected abstract void CleanUpFileLoadAfterCancel(object[] args);

       protected abstract void PrepareLoadFileFromFileEdit(object[] args);

       protected abstract void SwitchToPrescanEditFromFileEdit(object[] args);

       protected abstract void SwitchToScanEmptyFromFileEdit(object[] args);

       /// <summary>
       /// Runs only after guardOkToCloseFile has passed.
       /// </summary>
       protected abstract void CloseFileFromFileEdit(object[] args);

       protected abstract void SwitchToSetEditFromFileEdit(object[] args);

       /// <summary>
       /// Runs on the self-transition of Analysing File.
       /// </summary>
       protected abstract void SaveResultAndAnalyseFile(object[] args);

       protected abstract void SaveResultAndPrepareFinalFileEdit(object[] args);

       protected abstract void SaveResultAndEditFile(object[] args);

       protected abstract void FinalizeFileAnalyseAfterCancel(object[] args);

       protected abstract void AbortAnalysingFile(object[] args);

       protected abstract void FinalizeFinalFileEdit(object[] args);

       /// <summary>
       /// Final File Edit's TaskDone fallback, which ends in File Empty.
       /// </summary>
       protected abstract void CleanUpFinalFileEditAfterTaskDone(object[] args);

       protected abstract void CleanUpFinalFileEditAfterCancel(object[] args);

       /// <summary>
       /// The only action leading into Final Set Edit.
       /// </summary>
       protected abstract void PrepareFinalSetEdit(object[] args);

       protected abstract void SwitchToPrescanEditFromSetEdit(object[] args);

       protected abstract void SwitchToScanEmptyFromSetEdit(object[] args);

       protected abstract void SwitchToFileEditFromSetEdit(object[] args);

       protected abstract void SwitchToFileEmptyFromSetEdit(object[] args);

       /// <summary>
       /// Runs on TaskDone from Final Set Edit back to Set Edit.
       /// </summary>
       protected abstract void FinalizeFinalSetEdit(object[] args);

       /// <summary>
       /// Runs on Cancel from Final Set Edit, also back to Set Edit.
       /// </summary>
       protected abstract void CleanUpFinalSetEditAfterCancel(object[] args);
       #endregion "Actions"

       #endregion "Member variables"

       #region "Constructor"

       /// <summary>
       /// Builds the whole machine during construction, so the machine is fully wired by the time
       /// the base constructor returns. The delegates created along the way bind to the derived
       /// class's overrides of the abstract and virtual methods.
       /// </summary>
       public StateMachineBase()
       {
           Initialize();
       }

       /// <summary>
       /// Runs a fixed sequence, and each step relies on fields set by the steps before it.
       /// </summary>
       private void Initialize()
       {
            // States must come first, because the later steps dereference the state fields, which
            // are null until this call.
            InitializeStates();
            // Guard and action delegates must exist before InitializeTransitions. Each Transition
            // receives a field's current value, so delegates built afterwards would leave the
            // transitions holding null.
            InitializeGuards();
            InitializeActions();
            InitializeTransitions();
            // Called after the transitions are in place. Its body is empty.
            InitializeRelationships();
            InitializeHistoryTypes();
            // Also empty. The starting state is supplied by the call below.
            InitializeInitialStates();
 
	        // Calls the inherited Initialize overload that takes a State, which differs by
	        // signature from this private parameterless method. It runs last, so stateScanEmpty
	        // already carries its transitions and history type.
	        this.Initialize(stateScanEmpty);
       }

       /// <summary>
       /// Each block scopes its own entryHandler and exitHandler locals, so the same names can
       /// repeat sixteen times. The argument 18 matches the eighteen event IDs 0 to 17 declared
       /// above, so adding an event ID means revisiting this value in every block.
       /// </summary>
       private void InitializeStates()
       {
           {
               StateMachineToolkit.EntryHandler entryHandler = new StateMachineToolkit.EntryHandler(EntryScanEmpty);
               StateMachineToolkit.ExitHandler exitHandler = new StateMachineToolkit.ExitHandler(ExitScanEmpty);
               // Scan Empty is the state later handed to the base Initialize, and it is also the
               // target of the error, abort and several fallback paths.
               this.stateScanEmpty = new StateMachineToolkit.State(18, entryHandler, exitHandler);
           }
           {
               StateMachineToolkit.EntryHandler entryHandler = new StateMachineToolkit.EntryHandler(EntryPrescanning);
               StateMachineToolkit.ExitHandler exitHandler = new StateMachineToolkit.ExitHandler(ExitPrescanning);
               this.statePrescanning = new StateMachineToolkit.State(18, entryHandler, exitHandler);
           }
           {
               StateMachineToolkit.EntryHandler entryHandler = new StateMachineToolkit.EntryHandler(EntryAnalysingPrescan);
               StateMachineToolkit.ExitHandler exitHandler = new StateMachineToolkit.ExitHandler(ExitAnalysingPrescan);
               this.stateAnalysingPrescan = new StateMachineToolkit.State(18, entryHandler, exitHandler);
           }
           {
               StateMachineToolkit.EntryHandler entryHandler = new StateMachineToolkit.EntryHandler(EntryPrescanEdit);
               StateMachineToolkit.ExitHandler exitHandler = new StateMachineToolkit.ExitHandler(ExitPrescanEdit);
               this.statePrescanEdit = new StateMachineToolkit.State(18, entryHandler, exitHandler);
           }
           {
               StateMachineToolkit.EntryHandler entryHandler = new StateMachineToolkit.EntryHandler(EntryDetailScanning);
               StateMachineToolkit.ExitHandler exitHandler = new StateMachineToolkit.ExitHandler(ExitDetailScanning);
               this.stateDetailScanning = new StateMachineToolkit.State(18, entryHandler, exitHandler);
           }
           {
               StateMachineToolkit.EntryHandler entryHandler = new StateMachineToolkit.EntryHandler(EntryDetailEdit);
               StateMachineToolkit.ExitHandler exitHandler = new StateMachineToolkit.ExitHandler(ExitDetailEdit);
               this.stateDetailEdit = new StateMachineToolkit.State(18, entryHandler, exitHandler);
           }
           {
               StateMachineToolkit.EntryHandler entryHandler = new StateMachineToolkit.EntryHandler(EntryFinalScanning);
               StateMachineToolkit.ExitHandler exitHandler = new StateMachineToolkit.ExitHandler(ExitFinalScanning);
               this.stateFinalScanning = new StateMachineToolkit.State(18, entryHandler, exitHandler);
           }
           {
               StateMachineToolkit.EntryHandler entryHandler = new StateMachineToolkit.EntryHandler(EntryMovingOriginal);
               StateMachineToolkit.ExitHandler exitHandler = new StateMachineToolkit.ExitHandler(ExitMovingOriginal);
               this.stateMovingOriginal = new StateMachineToolkit.State(18, entryHandler, exitHandler);
           }
           {
               StateMachineToolkit.EntryHandler entryHandler = new StateMachineToolkit.EntryHandler(EntryBatchProcessingScan);
               StateMachineToolkit.ExitHandler exitHandler = new StateMachineToolkit.ExitHandler(ExitBatchProcessingScan);
               // Batch Processing Scan is created like the others. It differs only in which
               // transitions InitializeTransitions adds to it.
               this.stateBatchProcessingScan = new StateMachineToolkit.State(18, entryHandler, exitHandler);
           }
           {
               StateMachineToolkit.EntryHandler entryHandler = new StateMachineToolkit.EntryHandler(EntryFileEmpty);
               StateMachineToolkit.ExitHandler exitHandler = new StateMachineToolkit.ExitHandler(ExitFileEmpty);
               this.stateFileEmpty = new StateMachineToolkit.State(18, entryHandler, exitHandler);
           }
           {
               StateMachineToolkit.EntryHandler entryHandler = new StateMachineToolkit.EntryHandler(EntryLoadingFile);
               StateMachineToolkit.ExitHandler exitHandler = new StateMachineToolkit.ExitHandler(ExitLoadingFile);
               this.stateLoadingFile = new StateMachineToolkit.State(18, entryHandler, exitHandler);
           }
           {
               StateMachineToolkit.EntryHandler entryHandler = new StateMachineToolkit.EntryHandler(EntryFileEdit);
               StateMachineToolkit.ExitHandler exitHandler = new StateMachineToolkit.ExitHandler(ExitFileEdit);
               this.stateFileEdit = new StateMachineToolkit.State(18, entryHandler, exitHandler);
           }
           {
               StateMachineToolkit.EntryHandler entryHandler = new StateMachineToolkit.EntryHandler(EntryAnalysingFile);
               StateMachineToolkit.ExitHandler exitHandler = new StateMachineToolkit.ExitHandler(ExitAnalysingFile);
               this.stateAnalysingFile = new StateMachineToolkit.State(18, entryHandler, exitHandler);
           }
           {
               StateMachineToolkit.EntryHandler entryHandler = new StateMachineToolkit.EntryHandler(EntryFinalFileEdit);
               StateMachineToolkit.ExitHandler exitHandler = new StateMachineToolkit.ExitHandler(ExitFinalFileEdit);
               this.stateFinalFileEdit = new StateMachineToolkit.State(18, entryHandler, exitHandler);
           }
           {
               StateMachineToolkit.EntryHandler entryHandler = new StateMachineToolkit.EntryHandler(EntrySetEdit);
               StateMachineToolkit.ExitHandler exitHandler = new StateMachineToolkit.ExitHandler(ExitSetEdit);
               this.stateSetEdit = new StateMachineToolkit.State(18, entryHandler, exitHandler);
           }
           {
               StateMachineToolkit.EntryHandler entryHandler = new StateMachineToolkit.EntryHandler(EntryFinalSetEdit);
               StateMachineToolkit.ExitHandler exitHandler = new StateMachineToolkit.ExitHandler(ExitFinalSetEdit);
               this.stateFinalSetEdit = new StateMachineToolkit.State(18, entryHandler, exitHandler);
           }
       }

       /// <summary>
       /// Creates one delegate for each of the 35 abstract guards, and every field is assigned
       /// here.
       /// </summary>
       private void InitializeGuards()
       {
           this.guardIsAllReadyForPrescan = new StateMachineToolkit.GuardHandler(IsAllReadyForPrescan);
           this.guardShouldPrescanBeforeFinalScan = new StateMachineToolkit.GuardHandler(ShouldPrescanBeforeFinalScan);
           this.guardHaveLoadedFile = new StateMachineToolkit.GuardHandler(HaveLoadedFile);
           this.guardErrorOccuredDuringPrescan = new StateMachineToolkit.GuardHandler(ErrorOccuredDuringPrescan);
           this.guardShouldAnalyse = new StateMachineToolkit.GuardHandler(ShouldAnalyse);
           this.guardShouldFinalScan = new StateMachineToolkit.GuardHandler(ShouldFinalScan);
           this.guardShouldAnalysePrescanAfterCancel = new StateMachineToolkit.GuardHandler(ShouldAnalysePrescanAfterCancel);
           this.guardShouldSwitchToPrescanEditAfterCancel = new StateMachineToolkit.GuardHandler(ShouldSwitchToPrescanEditAfterCancel);
           this.guardShouldSwitchToDetailEdit = new StateMachineToolkit.GuardHandler(ShouldSwitchToDetailEdit);
           this.guardShouldSwitchToDetailEditAfterCancel = new StateMachineToolkit.GuardHandler(ShouldSwitchToDetailEditAfterCancel);
           this.guardIsPrescanNeededBeforeFinalScan = new StateMachineToolkit.GuardHandler(IsPrescanNeededBeforeFinalScan);
           this.guardOkToDetailScan = new StateMachineToolkit.GuardHandler(OkToDetailScan);
           this.guardHaveDetailScan = new StateMachineToolkit.GuardHandler(HaveDetailScan);
           this.guardPrescanEditValidateEject = new StateMachineToolkit.GuardHandler(PrescanEditValidateEject);
           this.guardPrescanEditValidateReject = new StateMachineToolkit.GuardHandler(PrescanEditValidateReject);
           this.guardPrescanEditValidateLoadOriginal = new StateMachineToolkit.GuardHandler(PrescanEditValidateLoadOriginal);
           this.guardErrorOccuredDuringDetailScan = new StateMachineToolkit.GuardHandler(ErrorOccuredDuringDetailScan);
           this.guardDetailEditValidateEject = new StateMachineToolkit.GuardHandler(DetailEditValidateEject);
           this.guardDetailEditValidateReject = new StateMachineToolkit.GuardHandler(DetailEditValidateReject);
           this.guardShouldBatchScan = new StateMachineToolkit.GuardHandler(ShouldBatchScan);
           this.guardSwitchToPrescanAfterCancelFinalScan = new StateMachineToolkit.GuardHandler(SwitchToPrescanAfterCancelFinalScan);
           this.guardErrorOccuredDuringFinalScan = new StateMachineToolkit.GuardHandler(ErrorOccuredDuringFinalScan);
           this.guardShouldSwitchToPrescanAfterFinalScan = new StateMachineToolkit.GuardHandler(ShouldSwitchToPrescanAfterFinalScan);
           this.guardSwitchToFileEditAfterFinalScan = new StateMachineToolkit.GuardHandler(SwitchToFileEditAfterFinalScan);
           this.guardIsAfterFinalScan = new StateMachineToolkit.GuardHandler(IsAfterFinalScan);
           this.guardShouldBatchWithPrescan = new StateMachineToolkit.GuardHandler(ShouldBatchWithPrescan);
           this.guardIsOkToLoadFile = new StateMachineToolkit.GuardHandler(IsOkToLoadFile);
           this.guardIsPrescanAvailable = new StateMachineToolkit.GuardHandler(IsPrescanAvailable);
           this.guardShouldAnalysisFileBeforeFinalFileEdit = new StateMachineToolkit.GuardHandler(ShouldAnalysisFileBeforeFinalFileEdit);
           this.guardShouldAnalyseFile = new StateMachineToolkit.GuardHandler(ShouldAnalyseFile);
           this.guardShouldSwitchToFileEdit = new StateMachineToolkit.GuardHandler(ShouldSwitchToFileEdit);
           this.guardOkToCloseFile = new StateMachineToolkit.GuardHandler(OkToCloseFile);
           this.guardShouldFinalFileEdit = new StateMachineToolkit.GuardHandler(ShouldFinalFileEdit);
           this.guardSwitchToFileEdit = new StateMachineToolkit.GuardHandler(SwitchToFileEdit);
           this.guardSwitchToFileEditAfterCancelFinalFileEdit = new StateMachineToolkit.GuardHandler(SwitchToFileEditAfterCancelFinalFileEdit);
       }

       /// <summary>
       /// Creates one delegate for each of the 77 abstract actions, matching the 77 action fields.
       /// </summary>
       private void InitializeActions()
       {
           this.actionPreparePrescan = new StateMachineToolkit.ActionHandler(PreparePrescan);
           this.actionPreparePrescanBeforeFinalScan = new StateMachineToolkit.ActionHandler(PreparePrescanBeforeFinalScan);
           this.actionPrepareFinalScan = new StateMachineToolkit.ActionHandler(PrepareFinalScan);
           this.actionPrepareEjectFromScanEmpty = new StateMachineToolkit.ActionHandler(PrepareEjectFromScanEmpty);
           this.actionPrepareRejectFromScanEmpty = new StateMachineToolkit.ActionHandler(PrepareRejectFromScanEmpty);
           this.actionSwitchToFileEditFromScanEmpty = new StateMachineToolkit.ActionHandler(SwitchToFileEditFromScanEmpty);
           this.actionSwitchToFileEmptyFromScanEmpty = new StateMachineToolkit.ActionHandler(SwitchToFileEmptyFromScanEmpty);
           this.actionSwitchToSetEditFromScanEmpty = new StateMachineToolkit.ActionHandler(SwitchToSetEditFromScanEmpty);
           this.actionCleanUpPrescanAfterError = new StateMachineToolkit.ActionHandler(CleanUpPrescanAfterError);
           this.actionPrepareAnalyse = new StateMachineToolkit.ActionHandler(PrepareAnalyse);
           this.actionSaveResultAndPrepareFinalScan = new StateMachineToolkit.ActionHandler(SaveResultAndPrepareFinalScan);
           this.actionFinalizePrescan = new StateMachineToolkit.ActionHandler(FinalizePrescan);
           this.actionFinalizePrescanAfterCancel = new StateMachineToolkit.ActionHandler(FinalizePrescanAfterCancel);
           this.actionCleanUpPrescanAfterCancel = new StateMachineToolkit.ActionHandler(CleanUpPrescanAfterCancel);
           this.actionSaveResultAndAnalyse = new StateMachineToolkit.ActionHandler(SaveResultAndAnalyse);
           this.actionSaveResultAndDetailEdit = new StateMachineToolkit.ActionHandler(SaveResultAndDetailEdit);
           this.actionSaveResultAndEditPrescan = new StateMachineToolkit.ActionHandler(SaveResultAndEditPrescan);
           this.actionFinalizeAnalysisAfterCancel = new StateMachineToolkit.ActionHandler(FinalizeAnalysisAfterCancel);
           this.actionAbortAnalysing = new StateMachineToolkit.ActionHandler(AbortAnalysing);
           this.actionPrepareAnalyseBeforeFinalScan = new StateMachineToolkit.ActionHandler(PrepareAnalyseBeforeFinalScan);
           this.actionPrepareDetail = new StateMachineToolkit.ActionHandler(PrepareDetail);
           this.actionPrepareSwitchToDetailEdit = new StateMachineToolkit.ActionHandler(PrepareSwitchToDetailEdit);
           this.actionPrepareEjectFromPrescanEdit = new StateMachineToolkit.ActionHandler(PrepareEjectFromPrescanEdit);
           this.actionSwitchToScanEmptyFromPrescanEdit = new StateMachineToolkit.ActionHandler(SwitchToScanEmptyFromPrescanEdit);
           this.actionPrepareRejectFromPrescanEdit = new StateMachineToolkit.ActionHandler(PrepareRejectFromPrescanEdit);
           this.actionPrepareLoadOriginalFromPrescanEdit = new StateMachineToolkit.ActionHandler(PrepareLoadOriginalFromPrescanEdit);
           this.actionSwitchToFileEditFromPrescanEdit = new StateMachineToolkit.ActionHandler(SwitchToFileEditFromPrescanEdit);
           this.actionSwitchToFileEmptyFromPrescanEdit = new StateMachineToolkit.ActionHandler(SwitchToFileEmptyFromPrescanEdit);
           this.actionSwitchToSetEditFromPrescanEdit = new StateMachineToolkit.ActionHandler(SwitchToSetEditFromPrescanEdit);
           this.actionCleanUpDetailScanAfterError = new StateMachineToolkit.ActionHandler(CleanUpDetailScanAfterError);
           this.actionFinalizeDetailScan = new StateMachineToolkit.ActionHandler(FinalizeDetailScan);
           this.actionAbortDetailScan = new StateMachineToolkit.ActionHandler(AbortDetailScan);
           this.actionPrepareAnalyseFromDetailEdit = new StateMachineToolkit.ActionHandler(PrepareAnalyseFromDetailEdit);
           this.actionSwitchToPrescanEditFromDetailEdit = new StateMachineToolkit.ActionHandler(SwitchToPrescanEditFromDetailEdit);
           this.actionPrepareEjectFromDetailEdit = new StateMachineToolkit.ActionHandler(PrepareEjectFromDetailEdit);
           this.actionPrepareRejectFromDetailEdit = new StateMachineToolkit.ActionHandler(PrepareRejectFromDetailEdit);
           this.actionSwitchToFileEditFromDetailEdit = new StateMachineToolkit.ActionHandler(SwitchToFileEditFromDetailEdit);
           this.actionSwitchToFileEmptyFromDetailEdit = new StateMachineToolkit.ActionHandler(SwitchToFileEmptyFromDetailEdit);
           this.actionSwitchToSetEditFromDetailEdit = new StateMachineToolkit.ActionHandler(SwitchToSetEditFromDetailEdit);
           this.actionFinalizeFinalScanAndBatchScan = new StateMachineToolkit.ActionHandler(FinalizeFinalScanAndBatchScan);
           this.actionPrepareMoveAfterFinalScan = new StateMachineToolkit.ActionHandler(PrepareMoveAfterFinalScan);
           this.actionCleanUpFinalScanAfterCancel = new StateMachineToolkit.ActionHandler(CleanUpFinalScanAfterCancel);
           this.actionCleanUpFinalScanAfterError = new StateMachineToolkit.ActionHandler(CleanUpFinalScanAfterError);
           this.actionFinalizeFinalScan = new StateMachineToolkit.ActionHandler(FinalizeFinalScan);
           this.actionFinalizeFinalScanAndSwitchToFileEdit = new StateMachineToolkit.ActionHandler(FinalizeFinalScanAndSwitchToFileEdit);
           this.actionStartBatchScanWithPrescan = new StateMachineToolkit.ActionHandler(StartBatchScanWithPrescan);
           this.actionStartBatchScan = new StateMachineToolkit.ActionHandler(StartBatchScan);
           this.actionCleanUpBatchAfterCancel = new StateMachineToolkit.ActionHandler(CleanUpBatchAfterCancel);
           this.actionPrepareLoadFileFromFileEmpty = new StateMachineToolkit.ActionHandler(PrepareLoadFileFromFileEmpty);
           this.actionSwitchToPrescanEditFromFileEmpty = new StateMachineToolkit.ActionHandler(SwitchToPrescanEditFromFileEmpty);
           this.actionSwitchToScanEmptyFromFileEmpty = new StateMachineToolkit.ActionHandler(SwitchToScanEmptyFromFileEmpty);
           this.actionPrepareAnalyseFile = new StateMachineToolkit.ActionHandler(PrepareAnalyseFile);
           this.actionPrepareFinalFileEdit = new StateMachineToolkit.ActionHandler(PrepareFinalFileEdit);
           this.actionSwitchToSetEditFromFileEmpty = new StateMachineToolkit.ActionHandler(SwitchToSetEditFromFileEmpty);
           this.actionFinalizeFileLoad = new StateMachineToolkit.ActionHandler(FinalizeFileLoad);
           this.actionFinalizeFileLoadAfterCancel = new StateMachineToolkit.ActionHandler(FinalizeFileLoadAfterCancel);
           this.actionCleanUpFileLoadAfterCancel = new StateMachineToolkit.ActionHandler(CleanUpFileLoadAfterCancel);
           this.actionPrepareLoadFileFromFileEdit = new StateMachineToolkit.ActionHandler(PrepareLoadFileFromFileEdit);
           this.actionSwitchToPrescanEditFromFileEdit = new StateMachineToolkit.ActionHandler(SwitchToPrescanEditFromFileEdit);
           this.actionSwitchToScanEmptyFromFileEdit = new StateMachineToolkit.ActionHandler(SwitchToScanEmptyFromFileEdit);
           this.actionCloseFileFromFileEdit = new StateMachineToolkit.ActionHandler(CloseFileFromFileEdit);
           this.actionSwitchToSetEditFromFileEdit = new StateMachineToolkit.ActionHandler(SwitchToSetEditFromFileEdit);
           this.actionSaveResultAndAnalyseFile = new StateMachineToolkit.ActionHandler(SaveResultAndAnalyseFile);
           this.actionSaveResultAndPrepareFinalFileEdit = new StateMachineToolkit.ActionHandler(SaveResultAndPrepareFinalFileEdit);
           this.actionSaveResultAndEditFile = new StateMachineToolkit.ActionHandler(SaveResultAndEditFile);
           this.actionFinalizeFileAnalyseAfterCancel = new StateMachineToolkit.ActionHandler(FinalizeFileAnalyseAfterCancel);
           this.actionAbortAnalysingFile = new StateMachineToolkit.ActionHandler(AbortAnalysingFile);
           this.actionFinalizeFinalFileEdit = new StateMachineToolkit.ActionHandler(FinalizeFinalFileEdit);
           this.actionCleanUpFinalFileEditAfterTaskDone = new StateMachineToolkit.ActionHandler(CleanUpFinalFileEditAfterTaskDone);
           this.actionCleanUpFinalFileEditAfterCancel = new StateMachineToolkit.ActionHandler(CleanUpFinalFileEditAfterCancel);
           this.actionPrepareFinalSetEdit = new StateMachineToolkit.ActionHandler(PrepareFinalSetEdit);
           this.actionSwitchToPrescanEditFromSetEdit = new StateMachineToolkit.ActionHandler(SwitchToPrescanEditFromSetEdit);
           this.actionSwitchToScanEmptyFromSetEdit = new StateMachineToolkit.ActionHandler(SwitchToScanEmptyFromSetEdit);
           this.actionSwitchToFileEditFromSetEdit = new StateMachineToolkit.ActionHandler(SwitchToFileEditFromSetEdit);
           this.actionSwitchToFileEmptyFromSetEdit = new StateMachineToolkit.ActionHandler(SwitchToFileEmptyFromSetEdit);
           this.actionFinalizeFinalSetEdit = new StateMachineToolkit.ActionHandler(FinalizeFinalSetEdit);
           this.actionCleanUpFinalSetEditAfterCancel = new StateMachineToolkit.ActionHandler(CleanUpFinalSetEditAfterCancel);
       }

       /// <summary>
       /// Entries for the same event on one state are added in sequence, with guarded entries first
       /// and any entry with a null guard last. Keep that order when inserting new entries, because
       /// a null guard places no condition on the event.
       /// </summary>
       private void InitializeTransitions()
       {
           // Analysing File on TaskDone: it loops onto itself while ShouldAnalyseFile holds, then
           // moves to Final File Edit if ShouldFinalFileEdit holds, and otherwise saves the result
           // and goes to File Edit.
           stateAnalysingFile.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(guardShouldAnalyseFile, actionSaveResultAndAnalyseFile, stateAnalysingFile));
           stateAnalysingFile.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(guardShouldFinalFileEdit, actionSaveResultAndPrepareFinalFileEdit, stateFinalFileEdit));
           stateAnalysingFile.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(null, actionSaveResultAndEditFile, stateFileEdit));
           // Analysing File on Cancel: it goes to File Edit when ShouldSwitchToFileEdit holds, and
           // otherwise aborts to File Empty.
           stateAnalysingFile.Transitions.Add(evCancelID, new StateMachineToolkit.Transition(guardShouldSwitchToFileEdit, actionFinalizeFileAnalyseAfterCancel, stateFileEdit));
           stateAnalysingFile.Transitions.Add(evCancelID, new StateMachineToolkit.Transition(null, actionAbortAnalysingFile, stateFileEmpty));
           // Analysing Prescan on TaskDone tries four branches in order: analyse again, final
           // scan, Detail Edit, and finally Prescan Edit. For example, ShouldAnalyse false and
           // ShouldFinalScan true leads to Final Scanning.
           stateAnalysingPrescan.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(guardShouldAnalyse, actionSaveResultAndAnalyse, stateAnalysingPrescan));
           stateAnalysingPrescan.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(guardShouldFinalScan, actionSaveResultAndPrepareFinalScan, stateFinalScanning));
           stateAnalysingPrescan.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(guardShouldSwitchToDetailEdit, actionSaveResultAndDetailEdit, stateDetailEdit));
           stateAnalysingPrescan.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(null, actionSaveResultAndEditPrescan, statePrescanEdit));
           // Analysing Prescan on Cancel: it goes to Detail Edit, then Prescan Edit, and otherwise
           // aborts to Scan Empty.
           stateAnalysingPrescan.Transitions.Add(evCancelID, new StateMachineToolkit.Transition(guardShouldSwitchToDetailEditAfterCancel, actionFinalizeAnalysisAfterCancel, stateDetailEdit));
           stateAnalysingPrescan.Transitions.Add(evCancelID, new StateMachineToolkit.Transition(guardShouldSwitchToPrescanEditAfterCancel, actionFinalizePrescanAfterCancel, statePrescanEdit));
           stateAnalysingPrescan.Transitions.Add(evCancelID, new StateMachineToolkit.Transition(null, actionAbortAnalysing, stateScanEmpty));
           // Batch Processing Scan restarts at Prescanning or Final Scanning, and its Cancel
           // returns to Scan Empty.
           stateBatchProcessingScan.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(guardShouldBatchWithPrescan, actionStartBatchScanWithPrescan, statePrescanning));
           stateBatchProcessingScan.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(null, actionStartBatchScan, stateFinalScanning));
           stateBatchProcessingScan.Transitions.Add(evCancelID, new StateMachineToolkit.Transition(null, actionCleanUpBatchAfterCancel, stateScanEmpty));
           // Detail Edit accepts ten entries across eight events. Analyse and prescan-edit are
           // unguarded, and prescan is gated by IsAllReadyForPrescan.
           stateDetailEdit.Transitions.Add(evAnalyseID, new StateMachineToolkit.Transition(null, actionPrepareAnalyseFromDetailEdit, stateAnalysingPrescan));
           stateDetailEdit.Transitions.Add(evPrescanID, new StateMachineToolkit.Transition(guardIsAllReadyForPrescan, actionPreparePrescan, statePrescanning));
           stateDetailEdit.Transitions.Add(evPrescanEditID, new StateMachineToolkit.Transition(null, actionSwitchToPrescanEditFromDetailEdit, statePrescanEdit));
           // The final scan from Detail Edit has no prescan-first branch. It either analyses first
           // or goes directly to Final Scanning.
           stateDetailEdit.Transitions.Add(evFinalScanID, new StateMachineToolkit.Transition(guardShouldAnalyse, actionPrepareAnalyseBeforeFinalScan, stateAnalysingPrescan));
           stateDetailEdit.Transitions.Add(evFinalScanID, new StateMachineToolkit.Transition(null, actionPrepareFinalScan, stateFinalScanning));
           // Eject and reject from Detail Edit each have a single guarded entry and no fallback.
           stateDetailEdit.Transitions.Add(evEjectID, new StateMachineToolkit.Transition(guardDetailEditValidateEject, actionPrepareEjectFromDetailEdit, stateMovingOriginal));
           stateDetailEdit.Transitions.Add(evRejectID, new StateMachineToolkit.Transition(guardDetailEditValidateReject, actionPrepareRejectFromDetailEdit, stateMovingOriginal));
           stateDetailEdit.Transitions.Add(evViewFileID, new StateMachineToolkit.Transition(guardHaveLoadedFile, actionSwitchToFileEditFromDetailEdit, stateFileEdit));
           stateDetailEdit.Transitions.Add(evViewFileID, new StateMachineToolkit.Transition(null, actionSwitchToFileEmptyFromDetailEdit, stateFileEmpty));
           stateDetailEdit.Transitions.Add(evSetEditID, new StateMachineToolkit.Transition(null, actionSwitchToSetEditFromDetailEdit, stateSetEdit));
           // Detail Scanning on TaskDone: an error returns to Prescan Edit, and otherwise the
           // machine goes to Detail Edit. Cancel also returns to Prescan Edit.
           stateDetailScanning.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(guardErrorOccuredDuringDetailScan, actionCleanUpDetailScanAfterError, statePrescanEdit));
           stateDetailScanning.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(null, actionFinalizeDetailScan, stateDetailEdit));
           stateDetailScanning.Transitions.Add(evCancelID, new StateMachineToolkit.Transition(null, actionAbortDetailScan, statePrescanEdit));
           // File Edit reaches Analysing File both through evAnalyseID unconditionally and through
           // evFinalFileEditID when ShouldAnalyseFile holds. Both use PrepareAnalyseFile.
           stateFileEdit.Transitions.Add(evAnalyseID, new StateMachineToolkit.Transition(null, actionPrepareAnalyseFile, stateAnalysingFile));
           stateFileEdit.Transitions.Add(evLoadFileID, new StateMachineToolkit.Transition(null, actionPrepareLoadFileFromFileEdit, stateLoadingFile));
           stateFileEdit.Transitions.Add(evFinalFileEditID, new StateMachineToolkit.Transition(guardShouldAnalyseFile, actionPrepareAnalyseFile, stateAnalysingFile));
           stateFileEdit.Transitions.Add(evFinalFileEditID, new StateMachineToolkit.Transition(null, actionPrepareFinalFileEdit, stateFinalFileEdit));
           // From File Edit, evPrescanEditID lands in Prescan Edit only if a prescan is available,
           // and otherwise in Scan Empty.
           stateFileEdit.Transitions.Add(evPrescanEditID, new StateMachineToolkit.Transition(guardIsPrescanAvailable, actionSwitchToPrescanEditFromFileEdit, statePrescanEdit));
           stateFileEdit.Transitions.Add(evPrescanEditID, new StateMachineToolkit.Transition(null, actionSwitchToScanEmptyFromFileEdit, stateScanEmpty));
           stateFileEdit.Transitions.Add(evCloseFileID, new StateMachineToolkit.Transition(guardOkToCloseFile, actionCloseFileFromFileEdit, stateFileEmpty));
           stateFileEdit.Transitions.Add(evSetEditID, new StateMachineToolkit.Transition(null, actionSwitchToSetEditFromFileEdit, stateSetEdit));
           // File Empty's load is guarded by IsOkToLoadFile and has no fallback entry.
           stateFileEmpty.Transitions.Add(evLoadFileID, new StateMachineToolkit.Transition(guardIsOkToLoadFile, actionPrepareLoadFileFromFileEmpty, stateLoadingFile));
           stateFileEmpty.Transitions.Add(evPrescanEditID, new StateMachineToolkit.Transition(guardIsPrescanAvailable, actionSwitchToPrescanEditFromFileEmpty, statePrescanEdit));
           stateFileEmpty.Transitions.Add(evPrescanEditID, new StateMachineToolkit.Transition(null, actionSwitchToScanEmptyFromFileEmpty, stateScanEmpty));
           // This analysis branch targets Loading File, not Analysing File. Loading File's
           // TaskDone then decides through ShouldAnalyseFile whether analysis follows.
           stateFileEmpty.Transitions.Add(evFinalFileEditID, new StateMachineToolkit.Transition(guardShouldAnalysisFileBeforeFinalFileEdit, actionPrepareAnalyseFile, stateLoadingFile));
           stateFileEmpty.Transitions.Add(evFinalFileEditID, new StateMachineToolkit.Transition(null, actionPrepareFinalFileEdit, stateFinalFileEdit));
           stateFileEmpty.Transitions.Add(evSetEditID, new StateMachineToolkit.Transition(null, actionSwitchToSetEditFromFileEmpty, stateSetEdit));
           // Final File Edit returns to File Edit or File Empty on both TaskDone and Cancel, each
           // choice made by its own guard.
           stateFinalFileEdit.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(guardSwitchToFileEdit, actionFinalizeFinalFileEdit, stateFileEdit));
           stateFinalFileEdit.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(null, actionCleanUpFinalFileEditAfterTaskDone, stateFileEmpty));
           stateFinalFileEdit.Transitions.Add(evCancelID, new StateMachineToolkit.Transition(guardSwitchToFileEditAfterCancelFinalFileEdit, actionCleanUpFinalFileEditAfterCancel, stateFileEdit));
           stateFinalFileEdit.Transitions.Add(evCancelID, new StateMachineToolkit.Transition(null, actionCleanUpFinalFileEditAfterCancel, stateFileEmpty));
           // Final Scanning on TaskDone either continues a batch or hands over to Moving Original.
           stateFinalScanning.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(guardShouldBatchScan, actionFinalizeFinalScanAndBatchScan, stateBatchProcessingScan));
           stateFinalScanning.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(null, actionPrepareMoveAfterFinalScan, stateMovingOriginal));
           // On Cancel from Final Scanning, both entries run the same cleanup and only the target
           // differs.
           stateFinalScanning.Transitions.Add(evCancelID, new StateMachineToolkit.Transition(guardSwitchToPrescanAfterCancelFinalScan, actionCleanUpFinalScanAfterCancel, statePrescanEdit));
           stateFinalScanning.Transitions.Add(evCancelID, new StateMachineToolkit.Transition(null, actionCleanUpFinalScanAfterCancel, stateMovingOriginal));
           // Final Set Edit always returns to Set Edit, whichever event ends it.
           stateFinalSetEdit.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(null, actionFinalizeFinalSetEdit, stateSetEdit));
           stateFinalSetEdit.Transitions.Add(evCancelID, new StateMachineToolkit.Transition(null, actionCleanUpFinalSetEditAfterCancel, stateSetEdit));
           // Loading File on TaskDone: it goes to analysis when ShouldAnalyseFile holds, and
           // otherwise finalises the load and opens File Edit.
           stateLoadingFile.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(guardShouldAnalyseFile, actionPrepareAnalyseFile, stateAnalysingFile));
           stateLoadingFile.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(null, actionFinalizeFileLoad, stateFileEdit));
           stateLoadingFile.Transitions.Add(evCancelID, new StateMachineToolkit.Transition(guardShouldSwitchToFileEdit, actionFinalizeFileLoadAfterCancel, stateFileEdit));
           stateLoadingFile.Transitions.Add(evCancelID, new StateMachineToolkit.Transition(null, actionCleanUpFileLoadAfterCancel, stateFileEmpty));
           // Moving Original on TaskDone checks five entries in order: error to Scan Empty,
           // Prescan Edit, File Edit, finalise to Scan Empty, and plain Scan Empty.
           stateMovingOriginal.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(guardErrorOccuredDuringFinalScan, actionCleanUpFinalScanAfterError, stateScanEmpty));
           stateMovingOriginal.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(guardShouldSwitchToPrescanAfterFinalScan, actionFinalizeFinalScan, statePrescanEdit));
           stateMovingOriginal.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(guardSwitchToFileEditAfterFinalScan, actionFinalizeFinalScanAndSwitchToFileEdit, stateFileEdit));
           stateMovingOriginal.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(guardIsAfterFinalScan, actionFinalizeFinalScan, stateScanEmpty));
           // This last entry and the Cancel entry below have no action, so whatever finalisation
           // the guarded branches do is skipped on these paths.
           stateMovingOriginal.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(null, null, stateScanEmpty));
           stateMovingOriginal.Transitions.Add(evCancelID, new StateMachineToolkit.Transition(null, null, stateScanEmpty));
           // Prescan Edit handles the most events of any state, with seventeen entries across
           // eleven events.
           statePrescanEdit.Transitions.Add(evAnalyseID, new StateMachineToolkit.Transition(null, actionPrepareAnalyse, stateAnalysingPrescan));
           statePrescanEdit.Transitions.Add(evPrescanID, new StateMachineToolkit.Transition(guardIsAllReadyForPrescan, actionPreparePrescan, statePrescanning));
           // evFinalScanID from Prescan Edit is a three-way choice: prescan first, then analyse
           // first, otherwise final scan directly.
           statePrescanEdit.Transitions.Add(evFinalScanID, new StateMachineToolkit.Transition(guardIsPrescanNeededBeforeFinalScan, actionPreparePrescanBeforeFinalScan, statePrescanning));
           statePrescanEdit.Transitions.Add(evFinalScanID, new StateMachineToolkit.Transition(guardShouldAnalyse, actionPrepareAnalyseBeforeFinalScan, stateAnalysingPrescan));
           statePrescanEdit.Transitions.Add(evFinalScanID, new StateMachineToolkit.Transition(null, actionPrepareFinalScan, stateFinalScanning));
           statePrescanEdit.Transitions.Add(evDetailScanID, new StateMachineToolkit.Transition(guardOkToDetailScan, actionPrepareDetail, stateDetailScanning));
           statePrescanEdit.Transitions.Add(evDetailEditID, new StateMachineToolkit.Transition(guardHaveDetailScan, actionPrepareSwitchToDetailEdit, stateDetailEdit));
           // Eject, reject and load original all follow one pattern: when validated they go to
           // Moving Original, and otherwise they go to Scan Empty through the shared switch
           // action.
           statePrescanEdit.Transitions.Add(evEjectID, new StateMachineToolkit.Transition(guardPrescanEditValidateEject, actionPrepareEjectFromPrescanEdit, stateMovingOriginal));
           statePrescanEdit.Transitions.Add(evEjectID, new StateMachineToolkit.Transition(null, actionSwitchToScanEmptyFromPrescanEdit, stateScanEmpty));
           statePrescanEdit.Transitions.Add(evRejectID, new StateMachineToolkit.Transition(guardPrescanEditValidateReject, actionPrepareRejectFromPrescanEdit, stateMovingOriginal));
           statePrescanEdit.Transitions.Add(evRejectID, new StateMachineToolkit.Transition(null, actionSwitchToScanEmptyFromPrescanEdit, stateScanEmpty));
           statePrescanEdit.Transitions.Add(evLoadOriginalID, new StateMachineToolkit.Transition(guardPrescanEditValidateLoadOriginal, actionPrepareLoadOriginalFromPrescanEdit, stateMovingOriginal));
           statePrescanEdit.Transitions.Add(evLoadOriginalID, new StateMachineToolkit.Transition(null, actionSwitchToScanEmptyFromPrescanEdit, stateScanEmpty));
           statePrescanEdit.Transitions.Add(evViewFileID, new StateMachineToolkit.Transition(guardHaveLoadedFile, actionSwitchToFileEditFromPrescanEdit, stateFileEdit));
           statePrescanEdit.Transitions.Add(evViewFileID, new StateMachineToolkit.Transition(null, actionSwitchToFileEmptyFromPrescanEdit, stateFileEmpty));
           statePrescanEdit.Transitions.Add(evClearPrescanID, new StateMachineToolkit.Transition(null, actionSwitchToScanEmptyFromPrescanEdit, stateScanEmpty));
           statePrescanEdit.Transitions.Add(evSetEditID, new StateMachineToolkit.Transition(null, actionSwitchToSetEditFromPrescanEdit, stateSetEdit));
           // Prescanning on TaskDone checks in order: error, analyse, final scan, and otherwise
           // finalise into Prescan Edit.
           statePrescanning.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(guardErrorOccuredDuringPrescan, actionCleanUpPrescanAfterError, stateScanEmpty));
           statePrescanning.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(guardShouldAnalyse, actionPrepareAnalyse, stateAnalysingPrescan));
           statePrescanning.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(guardShouldFinalScan, actionSaveResultAndPrepareFinalScan, stateFinalScanning));
           statePrescanning.Transitions.Add(evTaskDoneID, new StateMachineToolkit.Transition(null, actionFinalizePrescan, statePrescanEdit));
           // Prescanning on Cancel can still keep the partial result for analysis or editing. Only
           // the unguarded entry cleans up, and it goes to Moving Original.
           statePrescanning.Transitions.Add(evCancelID, new StateMachineToolkit.Transition(guardShouldAnalysePrescanAfterCancel, actionFinalizePrescanAfterCancel, stateAnalysingPrescan));
           statePrescanning.Transitions.Add(evCancelID, new StateMachineToolkit.Transition(guardShouldSwitchToPrescanEditAfterCancel, actionFinalizePrescanAfterCancel, statePrescanEdit));
           statePrescanning.Transitions.Add(evCancelID, new StateMachineToolkit.Transition(null, actionCleanUpPrescanAfterCancel, stateMovingOriginal));
           // Scan Empty offers prescan, final scan, eject, reject, view file and set edit. Eject
           // and reject are unguarded here.
           stateScanEmpty.Transitions.Add(evPrescanID, new StateMachineToolkit.Transition(guardIsAllReadyForPrescan, actionPreparePrescan, statePrescanning));
           stateScanEmpty.Transitions.Add(evFinalScanID, new StateMachineToolkit.Transition(guardShouldPrescanBeforeFinalScan, actionPreparePrescanBeforeFinalScan, statePrescanning));
           stateScanEmpty.Transitions.Add(evFinalScanID, new StateMachineToolkit.Transition(null, actionPrepareFinalScan, stateFinalScanning));
           // Eject and reject leave Scan Empty without any validation guard.
           stateScanEmpty.Transitions.Add(evEjectID, new StateMachineToolkit.Transition(null, actionPrepareEjectFromScanEmpty, stateMovingOriginal));
           stateScanEmpty.Transitions.Add(evRejectID, new StateMachineToolkit.Transition(null, actionPrepareRejectFromScanEmpty, stateMovingOriginal));
           stateScanEmpty.Transitions.Add(evViewFileID, new StateMachineToolkit.Transition(guardHaveLoadedFile, actionSwitchToFileEditFromScanEmpty, stateFileEdit));
           stateScanEmpty.Transitions.Add(evViewFileID, new StateMachineToolkit.Transition(null, actionSwitchToFileEmptyFromScanEmpty, stateFileEmpty));
           stateScanEmpty.Transitions.Add(evSetEditID, new StateMachineToolkit.Transition(null, actionSwitchToSetEditFromScanEmpty, stateSetEdit));
           // Set Edit reaches Final Set Edit unconditionally, and Prescan Edit or Scan Empty and
           // File Edit or File Empty through their guards.
           stateSetEdit.Transitions.Add(evFinalSetEditID, new StateMachineToolkit.Transition(null, actionPrepareFinalSetEdit, stateFinalSetEdit));
           stateSetEdit.Transitions.Add(evPrescanEditID, new StateMachineToolkit.Transition(guardIsPrescanAvailable, actionSwitchToPrescanEditFromSetEdit, statePrescanEdit));
           stateSetEdit.Transitions.Add(evPrescanEditID, new StateMachineToolkit.Transition(null, actionSwitchToScanEmptyFromSetEdit, stateScanEmpty));
           stateSetEdit.Transitions.Add(evViewFileID, new StateMachineToolkit.Transition(guardHaveLoadedFile, actionSwitchToFileEditFromSetEdit, stateFileEdit));
           stateSetEdit.Transitions.Add(evViewFileID, new StateMachineToolkit.Transition(null, actionSwitchToFileEmptyFromSetEdit, stateFileEmpty));
       }

       /// <summary>
       /// The body is empty, so no parent or substate links are created here. States are joined to
       /// one another only through the transitions above.
       /// </summary>
       private void InitializeRelationships()
       {
       }

       /// <summary>
       /// All sixteen states are given HistoryType.None.
       /// </summary>
       private void InitializeHistoryTypes()
       {
           stateAnalysingFile.HistoryType = StateMachineToolkit.HistoryType.None;
           stateAnalysingPrescan.HistoryType = StateMachineToolkit.HistoryType.None;
           stateBatchProcessingScan.HistoryType = StateMachineToolkit.HistoryType.None;
           stateDetailEdit.HistoryType = StateMachineToolkit.HistoryType.None;
           stateDetailScanning.HistoryType = StateMachineToolkit.HistoryType.None;
           stateFileEdit.HistoryType = StateMachineToolkit.HistoryType.None;
           stateFileEmpty.HistoryType = StateMachineToolkit.HistoryType.None;
           stateFinalFileEdit.HistoryType = StateMachineToolkit.HistoryType.None;
           stateFinalScanning.HistoryType = StateMachineToolkit.HistoryType.None;
           stateFinalSetEdit.HistoryType = StateMachineToolkit.HistoryType.None;
           stateLoadingFile.HistoryType = StateMachineToolkit.HistoryType.None;
           stateMovingOriginal.HistoryType = StateMachineToolkit.HistoryType.None;
           statePrescanEdit.HistoryType = StateMachineToolkit.HistoryType.None;
           statePrescanning.HistoryType = StateMachineToolkit.HistoryType.None;
           stateScanEmpty.HistoryType = StateMachineToolkit.HistoryType.None;
           stateSetEdit.HistoryType = StateMachineToolkit.HistoryType.None;
       }

       /// <summary>
       /// The body is empty. The starting state is supplied by the base Initialize call at the end
       /// of Initialize.
       /// </summary>
       private void InitializeInitialStates()
       {
       }

       #region "Virtual functions."

       #region "Entry"

       /// <summary>
       /// Entry and exit hooks are bound in InitializeStates and default to doing nothing, so a
       /// derived class overrides only the ones it needs. Unlike guards and actions, they take no
       /// arguments.
       /// </summary>
       protected virtual void EntryScanEmpty()
       {
       }

       protected virtual void EntryPrescanning()
       {
       }

       protected virtual void EntryAnalysingPrescan()
       {
       }

       protected virtual void EntryPrescanEdit()
       {
       }

       protected virtual void EntryDetailScanning()
       {
       }

       protected virtual void EntryDetailEdit()
       {
       }

       protected virtual void EntryFinalScanning()
       {
       }

       /// <summary>
       /// Moving Original is entered from seven different transitions, so an override here runs on
       /// eject, reject, load original and after final scanning alike.
       /// </summary>
       protected virtual void EntryMovingOriginal()
       {
       }

       /// <summary>
       /// Batch Processing Scan is entered only from Final Scanning after ShouldBatchScan has
       /// returned true.
       /// </summary>
       protected virtual void EntryBatchProcessingScan()
       {
       }

       protected virtual void EntryFileEmpty()
       {
       }

       protected virtual void EntryLoadingFile()
       {
       }

       protected virtual void EntryFileEdit()
       {
       }

       protected virtual void EntryAnalysingFile()
       {
       }

       protected virtual void EntryFinalFileEdit()
       {
       }

       /// <summary>
       /// Set Edit is entered from five user-level states and on both exits from Final Set Edit.
       /// </summary>
       protected virtual void EntrySetEdit()
       {
       }

       protected virtual void EntryFinalSetEdit()
       {
       }

       #endregion "Entry"

       #region "Exit"

       /// <summary>
       /// Exit hooks are paired with the entry hooks in the same State constructor calls and are
       /// empty by default as well.
       /// </summary>
       protected virtual void ExitScanEmpty()
       {
       }

       protected virtual void ExitPrescanning()
       {
       }

       protected virtual void ExitAnalysingPrescan()
       {
       }

       protected virtual void ExitPrescanEdit()
       {
       }

       protected virtual void ExitDetailScanning()
       {
       }

       protected virtual void ExitDetailEdit()
       {
       }

       protected virtual void ExitFinalScanning()
       {
       }

       /// <summary>
       /// Moving Original is left on every TaskDone and Cancel, including the two transitions that
       /// carry no action.
       /// </summary>
       protected virtual void ExitMovingOriginal()
       {
       }

       protected virtual void ExitBatchProcessingScan()
       {
       }

       protected virtual void ExitFileEmpty()
       {
       }

       protected virtual void ExitLoadingFile()
       {
       }

       protected virtual void ExitFileEdit()
       {
       }

       protected virtual void ExitAnalysingFile()
       {
       }

       protected virtual void ExitFinalFileEdit()
       {
       }

       protected virtual void ExitSetEdit()
       {
       }

       /// <summary>
       /// The exit for Final Set Edit runs before either of its return transitions to Set Edit.
       /// </summary>
       protected virtual void ExitFinalSetEdit()
       {
       }

       #endregion "Exit"

       #endregion "Virtual functions"

       #endregion "Constructor"
   }
}
