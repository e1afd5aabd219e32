/*
 * Connects the state machine to its UI: questions go out as delegates that return an answer, and
 * one-way notifications carry this as sender plus null or a single value. Each Fire method first
 * checks how many handlers are attached and, when the count is wrong for that call, only writes an
 * error to the shared log before going on. When nothing is attached, each question still returns a
 * fixed fallback: some give true, most give false, and the final-filename question hands back the
 * name it was given. Most Fire methods are internal, so code in this assembly raises them and
 * outside code only subscribes.
 */
using System;
using System.Runtime.CompilerServices;
using IxnoRel.TaskEngine;
using logging = GalretiaLog;
using IxnoRel.StateMachine.ScanHistoryManagement;

namespace IxnoRel.StateMachine
{
    /// <summary>
    /// Each instance keeps its own handler lists, while the three count checks are static and read
    /// only the delegate passed to them.
    /// </summary>
    public class Events
    {
        #region Private

        /// <summary>
        /// Logs when the delegate is null or has more than one target, and never throws; callerName
        /// is filled in by the compiler with the calling Fire method's name, so the log line says
        /// which call had the wrong count.
        /// </summary>
        static void CheckExcactlyOneSubscriber(Delegate del, [CallerMemberName]string callerName = "")
        {
            if (del == null || del.GetInvocationList().GetLength(0) != 1)
            {
                logging.Log.WriteLine(logging.Log.Level.ERROR, "Wrong number of subscribers: " + callerName);
            }
        }

        /// <summary>
        /// A null delegate passes here; only two or more targets are logged.
        /// </summary>
        static void CheckAtMostOneSubscriber(Delegate del, [CallerMemberName]string callerName = "")
        {
            if (del != null && del.GetInvocationList().GetLength(0) > 1)
            {
                logging.Log.WriteLine(logging.Log.Level.ERROR, "Wrong number of subscribers: " + callerName);
            }
        }

        /// <summary>
        /// Only a null delegate is logged; any count from one up passes.
        /// </summary>
        static void CheckAtLeastOneSubscriber(Delegate del, [CallerMemberName]string callerName = "")
        {
            if (del == null)
            {
                logging.Log.WriteLine(logging.Log.Level.ERROR, "Wrong number of subscribers: " + callerName);
            }
        }

        #endregion
        #region Interactive Questions, Return true or false

        public delegate bool AskUserToContinueSendingLargeEmailHandler(long sizeInBytes);
        /// <summary>
        /// Event is used to communicate to the UI when a large email was going to be sent
        /// </summary>
        public event AskUserToContinueSendingLargeEmailHandler AskUserToContinueSendingLargeEmail;
        /// <summary>
        /// Without a handler this returns true, so the caller is told to go on with the send after
        /// the error is logged; with several handlers a multicast Invoke returns only the last
        /// handler's result, which is why exactly one is expected.
        /// </summary>
        internal Boolean FireAskUserToContinueSendingLargeEmail(long sizeInBytes)
        {
            CheckExcactlyOneSubscriber(AskUserToContinueSendingLargeEmail);
            return this.AskUserToContinueSendingLargeEmail?.Invoke(sizeInBytes) ?? true;
        }

        public delegate bool AskUserToInsertMediaOrCancelHandler();
        public event AskUserToInsertMediaOrCancelHandler AskUserToInsertMediaOrCancel;
        /// <summary>
        /// No handler gives false, so the code asking gets the same answer it would get for a
        /// cancel.
        /// </summary>
        internal Boolean FireAskUserToInsertMediaOrCancel()
        {
            CheckExcactlyOneSubscriber(AskUserToInsertMediaOrCancel);
            return this.AskUserToInsertMediaOrCancel?.Invoke() ?? false;
        }

        public delegate bool AskUserToCloseScannerHandler();
        public event AskUserToCloseScannerHandler AskUserToCloseScanner;
        internal Boolean FireAskUserToCloseScanner()
        {
            CheckExcactlyOneSubscriber(AskUserToCloseScanner);
            return this.AskUserToCloseScanner?.Invoke() ?? false;
        }

        public delegate bool AskUserToReInsertMediaOrCancelHandler();
        public event AskUserToReInsertMediaOrCancelHandler AskUserToReInsertMediaOrCancel;
        internal Boolean FireAskUserToReInsertMediaOrCancel()
        {
            CheckExcactlyOneSubscriber(AskUserToReInsertMediaOrCancel);
            return this.AskUserToReInsertMediaOrCancel?.Invoke() ?? false;
        }

        public delegate bool AskUserForOverwritingExistingFileHandler(string filename);
        public event AskUserForOverwritingExistingFileHandler AskUserForOverwritingExistingFile;
        /// <summary>
        /// The existing-file and read-only-file questions both pass the file name through and fall
        /// back to false when no handler is attached.
        /// </summary>
        internal Boolean FireAskUserForOverwritingExistingFile(string filename)
        {
            CheckExcactlyOneSubscriber(AskUserForOverwritingExistingFile);
            return this.AskUserForOverwritingExistingFile?.Invoke(filename) ?? false;
        }

        public delegate bool AskUserForOverwritingReadOnlyFileHandler(string filename);
        public event AskUserForOverwritingReadOnlyFileHandler AskUserForOverwritingReadOnlyFile;
        internal Boolean FireAskUserForOverwritingReadOnlyFile(string filename)
        {
            CheckExcactlyOneSubscriber(AskUserForOverwritingReadOnlyFile);
            return this.AskUserForOverwritingReadOnlyFile?.Invoke(filename) ?? false;
        }

        public delegate bool AskUserVerifyOrSetNewFilenameOrCancelHandler(string filename, bool bIsBatch);
        public event AskUserVerifyOrSetNewFilenameOrCancelHandler AskUserVerifyOrSetNewFilenameOrCancel;
        /// <summary>
        /// bIsBatch is passed through unchanged so the handler can tell a batch run from a single
        /// file; the fallback is false.
        /// </summary>
        internal Boolean FireAskUserVerifyOrSetNewFilenameOrCancel(string filename, bool bIsBatch)
        {
            CheckExcactlyOneSubscriber(AskUserVerifyOrSetNewFilenameOrCancel);
            return this.AskUserVerifyOrSetNewFilenameOrCancel?.Invoke(filename, bIsBatch) ?? false;
        }

        public delegate bool AskUserToSelectFolderOrCancelHandler(string foldername, bool bIsBatch);
        public event AskUserToSelectFolderOrCancelHandler AskUserToSelectFolderOrCancel;
        internal Boolean FireAskUserToSelectFolderOrCancel(string foldername, bool bIsBatch)
        {
            CheckExcactlyOneSubscriber(AskUserToSelectFolderOrCancel);
            return this.AskUserToSelectFolderOrCancel?.Invoke(foldername, bIsBatch) ?? false;
        }

        public delegate bool AskUserToSelectPrinterOrCancelHandler(string printer);
        public event AskUserToSelectPrinterOrCancelHandler AskUserToSelectPrinterOrCancel;
        internal Boolean FireAskUserToSelectPrinterOrCancel(string printer)
        {
            CheckExcactlyOneSubscriber(AskUserToSelectPrinterOrCancel);
            return this.AskUserToSelectPrinterOrCancel?.Invoke(printer) ?? false;
        }

        public delegate bool AskUserToSelectFileOrCancelHandler();
        public event AskUserToSelectFileOrCancelHandler AskUserToSelectFileOrCancel;
        internal Boolean FireAskUserToSelectFileOrCancel()
        {
            CheckExcactlyOneSubscriber(AskUserToSelectFileOrCancel);
            return this.AskUserToSelectFileOrCancel?.Invoke() ?? false;
        }

        public delegate bool AskUserToRetryOrCancelDueToScannerNotReadyHandler(string message);
        public event AskUserToRetryOrCancelDueToScannerNotReadyHandler AskUserToRetryOrCancelDueToScannerNotReady;
        /// <summary>
        /// The parameter msg is forwarded as the handler's message argument; this question falls
        /// back to true.
        /// </summary>
        internal Boolean FireAskUserToRetryOrCancelDueToScannerNotReady(string msg)
        {
            CheckExcactlyOneSubscriber(AskUserToRetryOrCancelDueToScannerNotReady);
            return this.AskUserToRetryOrCancelDueToScannerNotReady?.Invoke(msg) ?? true;
        }

        public delegate bool AskUserToContinueOrCancelDueToScannerAdjustingHandler();
        public event AskUserToContinueOrCancelDueToScannerAdjustingHandler AskUserToContinueOrCancelDueToScannerAdjusting;
        /// <summary>
        /// This question and the accounting question also fall back to true rather than false.
        /// </summary>
        internal Boolean FireAskUserToContinueOrCancelDueToScannerAdjusting()
        {
            CheckExcactlyOneSubscriber(AskUserToContinueOrCancelDueToScannerAdjusting);
            return this.AskUserToContinueOrCancelDueToScannerAdjusting?.Invoke() ?? true;
        }

        public delegate bool AskUserForAccountingInformationHandler();
        public event AskUserForAccountingInformationHandler AskUserForAccountingInformation;
        internal Boolean FireAskUserForAccountingInformation()
        {
            CheckExcactlyOneSubscriber(AskUserForAccountingInformation);
            return this.AskUserForAccountingInformation?.Invoke() ?? true;
        }

        public delegate bool AskUserToSupportThickOriginalHandler();
        /// <summary>
        /// A public delegate field, not an event, so outside code can also assign or invoke it
        /// directly; only a missing handler is logged, and with none attached the answer is true.
        /// </summary>
        public AskUserToSupportThickOriginalHandler AskUserToSupportThickOriginal;
        internal Boolean FireAskUserToSupportThickOriginal()
        {
            CheckAtLeastOneSubscriber(AskUserToSupportThickOriginal);
            return this.AskUserToSupportThickOriginal?.Invoke() ?? true;
        }

        public delegate string AskUserForFinalFilenameHandler(string fileName);
        public event AskUserForFinalFilenameHandler AskUserForFinalFilename;
        internal string FireAskUserForFinalFilename(string filename)
        {
            CheckAtLeastOneSubscriber(AskUserForFinalFilename);
            // The ?? covers both no handler and a handler returning null: given "scan1.pdf" and no
            // subscriber, the result is "scan1.pdf".
            return this.AskUserForFinalFilename?.Invoke(filename) ?? filename;
        }
        #endregion


        #region messages, no events.  Just notify, UI does not do anything
        /// <summary>
        /// Event is used to communicate to the UI when scanner need to wait to complete its awake process
        /// </summary>
        public EventHandler NotifyUserToWakeUpScanner;
        /// <summary>
        /// Plain public EventHandler fields like this one can be replaced wholesale by any
        /// subscriber; the explicit null test gives the same result as ?.Invoke, with null as the
        /// event data.
        /// </summary>
        internal void FireNotifyUserToWakeUpScanner()
        {
            CheckAtLeastOneSubscriber(NotifyUserToWakeUpScanner);
            if (this.NotifyUserToWakeUpScanner != null)
                this.NotifyUserToWakeUpScanner(this, null);
        }

        public EventHandler NotifySendEmailFailed;
        internal void FireNotifySendEmailFailed()
        {
            CheckAtLeastOneSubscriber(NotifySendEmailFailed);
            if (this.NotifySendEmailFailed != null)
                this.NotifySendEmailFailed(this, null);
        }
        /// <summary>
        /// Raised the same way as NotifySendEmailFailed: one logged check, then a call with null
        /// data.
        /// </summary>
        public EventHandler NotifySendEmailFailedPlusQuestion;
        internal void FireNotifySendEmailFailedPlusQuestion()
        {
            CheckAtLeastOneSubscriber(NotifySendEmailFailedPlusQuestion);
            if (this.NotifySendEmailFailedPlusQuestion != null)
                this.NotifySendEmailFailedPlusQuestion(this, null);
        }

        public EventHandler<string> NotifyPathIsNotWritable;
        /// <summary>
        /// The file name is the event data; an empty or null name is passed on as it is.
        /// </summary>
        internal void FireNotifyPathIsNotWritable(String filename)
        {
            CheckAtLeastOneSubscriber(NotifyPathIsNotWritable);
            if (this.NotifyPathIsNotWritable != null)
                this.NotifyPathIsNotWritable(this, filename);
        }

        /// <summary>
        /// Declared as a real event, so only this class can raise it, unlike the public fields
        /// around it.
        /// </summary>
        public event EventHandler<TaskError> NotifyErrorMessage;
        internal void FireNotifyErrorMessage(TaskError error)
        {
            CheckAtLeastOneSubscriber(NotifyErrorMessage);
            if (this.NotifyErrorMessage != null)
                this.NotifyErrorMessage(this, error);
        }
        public EventHandler<Boolean> NotifyFileLoaded;
        /// <summary>
        /// The cancelled flag is the event data, so one notification covers both a finished load
        /// and a cancelled one.
        /// </summary>
        internal void FireNotifyFileLoaded(Boolean cancelled)
        {
            CheckAtLeastOneSubscriber(NotifyFileLoaded);
            if (this.NotifyFileLoaded != null)
                this.NotifyFileLoaded(this, cancelled);
        }

        public EventHandler NotifyScannedFileMissing;
        internal void FireNotifyScannedFileMissing()
        {
            CheckAtLeastOneSubscriber(NotifyScannedFileMissing);
            if (this.NotifyScannedFileMissing != null)
                this.NotifyScannedFileMissing(this, null);
        }
        public EventHandler NotifySavedFileMissing;
        internal void FireNotifySavedFileMissing()
        {
            CheckAtLeastOneSubscriber(NotifySavedFileMissing);
            if (this.NotifySavedFileMissing != null)
                this.NotifySavedFileMissing(this, null);
        }

        public EventHandler<String> NotifySendEmail;
        internal void FireNotifySendEmail(String filename)
        {
            // Unlike the other notifications, this one logs unless exactly one handler is
            // attached, but still calls whatever is there.
            CheckExcactlyOneSubscriber(NotifySendEmail);
            if (this.NotifySendEmail != null)
                this.NotifySendEmail(this, filename);
        }

        public EventHandler NotifyOneTouchPressed;
        /// <summary>
        /// Public, so it can be raised from outside the assembly as well as by the engine.
        /// </summary>
        public void FireNotifyOneTouchPressed()
        {
            CheckExcactlyOneSubscriber(NotifyOneTouchPressed);
            if (this.NotifyOneTouchPressed != null)
                this.NotifyOneTouchPressed(this, null);
        }

        public EventHandler NotifyUpdateScanCount;
        internal void FireNotifyUpdateScanCount()
        {
            CheckExcactlyOneSubscriber(NotifyUpdateScanCount);
            if (this.NotifyUpdateScanCount != null)
                this.NotifyUpdateScanCount(this, null);
        }

        public EventHandler<ScanEntry.ScanModeEnum> NotifySetGuiMode;
        /// <summary>
        /// This message is needed to notify the UI to set the correct display, this is a UI issue but the problem 
        /// is that the same state (PreparingScan) needs to be displayed differently, copying via regular or OneTouch
        /// with background or cancel buttons and the whole thing... ScanMode hence needs to be passed as an argument
        /// </summary>
        public void FireNotifySetGuiMode(ScanEntry.ScanModeEnum scanMode)
        {
            // scanMode travels as the event data, so a handler receives the mode together with the
            // notification rather than reading it from elsewhere.
            CheckAtLeastOneSubscriber(NotifySetGuiMode);
            this.NotifySetGuiMode?.Invoke(this, scanMode);
        }
        #endregion
    }
}
