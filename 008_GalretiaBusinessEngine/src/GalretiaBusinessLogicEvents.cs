/*
 * Collects the callbacks through which the business engine asks the user interface a question or
 * tells it something. Each one is a public event paired with an internal Fire method that the
 * engine calls. Each Fire method first checks its event's subscribers through
 * SubscribersExactlyOne or SubscribersAtLeastOne, which log an error and return false when the
 * check fails. Only after that does it invoke the event. Question events hand back the handler's
 * bool or double, and on a failed check each Fire method returns its own fallback: false for most
 * questions, but true or 1.0 for some. Notification events return nothing and are skipped when the
 * check fails.
 */
using System;
using System.Globalization;

namespace Galretia.BusinessEngine
{
    /// <summary>
    /// Handed to state handlers such as Prescanning, which call its Fire methods from inside engine
    /// steps.
    /// </summary>
    public class GalretiaBusinessLogicEvents
    {
        #region notifications
        /// <summary>
        /// Passes only when the delegate holds exactly one handler, because question events return
        /// a single answer and a multicast delegate would run every handler but return only the
        /// last one's value. A null delegate fails inside SubscribersAtLeastOne, which does its own
        /// logging.
        /// </summary>
        private static bool SubscribersExactlyOne(Delegate del, string eventName)
        {
            if(!SubscribersAtLeastOne(del, eventName))
                return false;
            
            // GetLength(0) of the invocation list is the number of attached handlers. For example,
            // two subscribed dialogs give 2, so the error is logged and the caller falls back as
            // if no one answered.
            if(del.GetInvocationList().GetLength(0) > 1)
            {
                del.GetInvocationList();
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, String.Format(CultureInfo.InvariantCulture, "Only one member allowed in delegate invocation list for {0}.", eventName));
                return false;
            }
            return true;
        }

        /// <summary>
        /// A C# event with no handlers is null, so null means nobody subscribed; this logs an error
        /// naming the event and returns false. Any non-null delegate passes, so notifications reach
        /// every attached handler.
        /// </summary>
        private static bool SubscribersAtLeastOne(Delegate del, string eventName)
        {
            if(del == null)
            {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, String.Format(CultureInfo.InvariantCulture, "No subscribers to {0}.", eventName));
                return false;
            }
            return true;
        }


        #region AskUserToContinueSendingLargeEmail
        /// <summary>
        /// The handler receives the size in bytes and returns true to go on with sending.
        /// </summary>
        public delegate bool AskUserToContinueSendingLargeEmailHandler(long sizeInBytes);
        public event AskUserToContinueSendingLargeEmailHandler AskUserToContinueSendingLargeEmail;
        
        internal bool FireAskUserToContinueSendingLargeEmail(long sizeInBytes)
        {
            // Only a single subscriber is asked; zero or several subscribers skip the question and
            // reach the fallback below, so a missing or duplicated handler never blocks the send.
            if(SubscribersExactlyOne( AskUserToContinueSendingLargeEmail, "AskUserToContinueSendingLargeEmail"))
                return AskUserToContinueSendingLargeEmail(sizeInBytes);
            else
                return true; /* proceed with the task as though user selected Ok */
        }
        #endregion AskUserToContinueSendingLargeEmail

        #region AskUserToInsertMediaOrCancel
        public delegate bool AskUserToInsertMediaOrCancelHandler();
        public event AskUserToInsertMediaOrCancelHandler AskUserToInsertMediaOrCancel;

        internal bool FireAskUserToInsertMediaOrCancel()
        {
            // The && short-circuits: with no handler or more than one, the question is never asked
            // and the result is false, the same as a handler answering false.
            return SubscribersExactlyOne( AskUserToInsertMediaOrCancel, "AskUserToInsertMediaOrCancel") &&
                   AskUserToInsertMediaOrCancel();   // need one and return result
        }
        #endregion AskUserToInsertMediaOrCancel

        #region AskUserToContinueOrCancelDueToLowDiskSpace
        public delegate bool AskUserToContinueOrCancelDueToLowDiskSpaceHandler();
        public event AskUserToContinueOrCancelDueToLowDiskSpaceHandler AskUserToContinueOrCancelDueToLowDiskSpace;

        internal bool FireAskUserToContinueOrCancelDueToLowDiskSpace()
        {
            // Same pattern as the insert-media question: a failed subscriber check yields false
            // without asking.
            return SubscribersExactlyOne( AskUserToContinueOrCancelDueToLowDiskSpace, "AskUserToContinueOrCancelDueToLowDiskSpace") &&
                   AskUserToContinueOrCancelDueToLowDiskSpace();   // need one and return result
        }
        #endregion AskUserToContinueOrCancelDueToLowDiskSpace

        #region AskUserToReInsertMediaOrCancel
        public delegate bool AskUserToReInsertMediaOrCancelHandler();
        public event AskUserToReInsertMediaOrCancelHandler AskUserToReInsertMediaOrCancel;

        internal bool FireAskUserToReInsertMediaOrCancel()
        {
            // A failed subscriber check yields false, the same answer as the user choosing cancel
            // in the handler.
            return SubscribersExactlyOne( AskUserToReInsertMediaOrCancel, "AskUserToReInsertMediaOrCancel") &&
                   AskUserToReInsertMediaOrCancel();   // need one and return result
        }
        #endregion AskUserToReInsertMediaOrCancel

        #region AskUserForOverwritingExistingFile
        public delegate bool AskUserForOverwritingExistingFileHandler(string filename);
        public event AskUserForOverwritingExistingFileHandler AskUserForOverwritingExistingFile;

        internal bool FireAskUserForOverwritingExistingFile(string filename)
        {
            // The filename is passed to the handler as given; with zero or several subscribers the
            // result is false and the handler never sees it.
            return SubscribersExactlyOne( AskUserForOverwritingExistingFile, "AskUserForOverwritingExistingFile") &&
                   AskUserForOverwritingExistingFile(filename);   // need one and return result
        }
        #endregion AskUserForOverwritingExistingFile

        #region AskUserForOverwritingReadOnlyFile
        public delegate bool AskUserForOverwritingReadOnlyFileHandler(string filename);
        public event AskUserForOverwritingReadOnlyFileHandler AskUserForOverwritingReadOnlyFile;

        internal bool FireAskUserForOverwritingReadOnlyFile(string filename)
        {
            // Same rule as the existing-file question: exactly one handler must answer, otherwise
            // false.
            return SubscribersExactlyOne( AskUserForOverwritingReadOnlyFile, "AskUserForOverwritingReadOnlyFile") &&
                   AskUserForOverwritingReadOnlyFile(filename);   // need one and return result
        }
        #endregion AskUserForOverwritingReadOnlyFile

        #region AskUserVerifyOrSetNewFilenameOrCancel
        /// <summary>
        /// bIsBatch is passed through unchanged so the handler can tell a batch run from a single
        /// one.
        /// </summary>
        public delegate bool AskUserVerifyOrSetNewFilenameOrCancelHandler(string filename, bool bIsBatch);
        public event AskUserVerifyOrSetNewFilenameOrCancelHandler AskUserVerifyOrSetNewFilenameOrCancel;

        internal bool FireAskUserVerifyOrSetNewFilenameOrCancel(string filename, bool bIsBatch)
        {
            // A failed subscriber check returns false, so no filename is confirmed.
            return SubscribersExactlyOne( AskUserVerifyOrSetNewFilenameOrCancel, "AskUserVerifyOrSetNewFilenameOrCancel") &&
                   AskUserVerifyOrSetNewFilenameOrCancel(filename, bIsBatch);
        }
        #endregion AskUserVerifyOrSetNewFilenameOrCancel

        #region AskUserToSelectFolderOrCancel
        public delegate bool AskUserToSelectFolderOrCancelHandler(string foldername, bool bIsBatch);
        public event AskUserToSelectFolderOrCancelHandler AskUserToSelectFolderOrCancel;

        internal bool FireAskUserToSelectFolderOrCancel(string foldername, bool bIsBatch)
        {
            // As with the filename question, false is returned when there is not exactly one
            // handler.
            return SubscribersExactlyOne( AskUserToSelectFolderOrCancel, "AskUserToSelectFolderOrCancel") &&
                   AskUserToSelectFolderOrCancel(foldername, bIsBatch);
        }
        #endregion AskUserToSelectFolderOrCancel

        #region AskUserIfFolderShouldBeCreatedOrCancel
        public delegate bool AskUserIfFolderShouldBeCreatedOrCancelHandler(string foldername);
        public event AskUserIfFolderShouldBeCreatedOrCancelHandler AskUserIfFolderShouldBeCreatedOrCancel;

        internal bool FireAskUserIfFolderShouldBeCreatedOrCancel(string foldername)
        {
            // False on a failed subscriber check, so the folder is treated as not approved for
            // creation.
            return SubscribersExactlyOne( AskUserIfFolderShouldBeCreatedOrCancel, "AskUserIfFolderShouldBeCreatedOrCancel") &&
                   AskUserIfFolderShouldBeCreatedOrCancel(foldername);
        }
        #endregion AskUserIfFolderShouldBeCreatedOrCancel

        #region AskUserToSelectPrinterOrCancel
        public delegate bool AskUserToSelectPrinterOrCancelHandler(string printer);
        public event AskUserToSelectPrinterOrCancelHandler AskUserToSelectPrinterOrCancel;

        internal bool FireAskUserToSelectPrinterOrCancel(string printer)
        {
            // False on a failed subscriber check, the same as a declined printer choice.
            return SubscribersExactlyOne(AskUserToSelectPrinterOrCancel, "AskUserToSelectPrinterOrCancel") &&
                   AskUserToSelectPrinterOrCancel(printer);
        }
        #endregion AskUserToSelectPrinterOrCancel

        #region AskUserToSelectFileOrCancel
        public delegate bool AskUserToSelectFileOrCancelHandler();
        public event AskUserToSelectFileOrCancelHandler AskUserToSelectFileOrCancel;

        internal bool FireAskUserToSelectFileOrCancel()
        {
            // The handler takes no arguments; false is returned when there is not exactly one
            // subscriber.
            return SubscribersExactlyOne(AskUserToSelectFileOrCancel, "AskUserToSelectFileOrCancel") &&
                   AskUserToSelectFileOrCancel();
        }
        #endregion AskUserToSelectFileOrCancel

        #region AskUserToRetryOrCancelDueToScannerNotReady
        public delegate bool AskUserToRetryOrCancelDueToScannerNotReadyHandler(string message);
        public event AskUserToRetryOrCancelDueToScannerNotReadyHandler AskUserToRetryOrCancelDueToScannerNotReady;

        internal bool FireAskUserToRetryOrCancelDueToScannerNotReady(string msg)
        {
            // Unlike the media and file questions, whose fallback is false, a failed check here
            // returns true so the scan keeps going.
            if(SubscribersExactlyOne(AskUserToRetryOrCancelDueToScannerNotReady, "AskUserToRetryOrCancelDueToScannerNotReady"))
                return AskUserToRetryOrCancelDueToScannerNotReady(msg);
            else
            {
                return true; /* proceed with the task as though user selected Retry */
            }
        }
        #endregion AskUserToRetryOrCancelDueToScannerNotReady

        #region AskUserToContinueOrCancelDueToScannerAdjusting
        public delegate bool AskUserToContinueOrCancelDueToScannerAdjustingHandler();
        public event AskUserToContinueOrCancelDueToScannerAdjustingHandler AskUserToContinueOrCancelDueToScannerAdjusting;

        internal bool FireAskUserToContinueOrCancelDueToScannerAdjusting()
        {
            // Like the not-ready question, this falls back to true rather than false when there is
            // not exactly one handler.
            if(SubscribersExactlyOne(AskUserToContinueOrCancelDueToScannerAdjusting, "AskUserToContinueOrCancelDueToScannerAdjusting"))
                return AskUserToContinueOrCancelDueToScannerAdjusting();
            else
            {
                return true;  /* proceed with task as though user selected Continue button */
            }
        }
        #endregion AskUserToContinueOrCancelDueToScannerAdjusting

        #region AskUserToValidateOrChangeThumbnailFilename
        public delegate bool AskUserToValidateOrChangeThumbnailFilenameHandler(string filename);
        public event AskUserToValidateOrChangeThumbnailFilenameHandler AskUserToValidateOrChangeThumbnailFilename;
        internal bool FireAskUserToValidateOrChangeThumbnailFilename(string filename)
        {
            // Falls back to true, so a missing or duplicated handler does not stop the thumbnail
            // step.
            if (SubscribersExactlyOne(AskUserToValidateOrChangeThumbnailFilename,
                                                      "AskUserToValidateOrChangeThumbnailFilename"))
                return AskUserToValidateOrChangeThumbnailFilename(filename);
            else
            {
                return true;  /* proceed with the attempt to do the thumbnail as though this dialog was ok'd */
            }
        }
        #endregion AskUserToValidateOrChangeThumbnailFilename

        #region NotifyUserToWakeUpScanner
        public delegate void NotifyUserToWakeUpScannerHandler();
        public event NotifyUserToWakeUpScannerHandler NotifyUserToWakeUpScanner;

        internal void FireNotifyUserToWakeUpScanner()
        {
            // Notifications only need at least one subscriber, so every attached handler runs, in
            // the order it was added.
            if(SubscribersAtLeastOne(NotifyUserToWakeUpScanner, "NotifyUserToWakeUpScanner"))
                NotifyUserToWakeUpScanner();
        }
        #endregion NotifyUserToWakeUpScanner

        #region NotifyPrescanNotAllowed
        public delegate void NotifyPrescanNotAllowedHandler();
        public event NotifyPrescanNotAllowedHandler NotifyPrescanNotAllowed;
        internal void FireNotifyPrescanNotAllowed()
        {
            // With no subscriber the error is logged and nothing else happens; the caller gets no
            // signal either way.
            if (SubscribersAtLeastOne(NotifyPrescanNotAllowed, "NotifyPrescanNotAllowed"))
                NotifyPrescanNotAllowed();
        }
        #endregion NotifyPrescanNotAllowed

        #region NotifyPathIsNotWritable
        public delegate void NotifyPathIsNotWritableHandler(string filename);
        public event NotifyPathIsNotWritableHandler NotifyPathIsNotWritable;

        internal void FireNotifyPathIsNotWritable(string filename)
        {
            // The filename is forwarded to every handler unchanged.
            if(SubscribersAtLeastOne(NotifyPathIsNotWritable, "NotifyPathIsNotWritable"))
                NotifyPathIsNotWritable(filename);
        }
        #endregion NotifyPathIsNotWritable

        #region NotifyErrorMessage
        public delegate void NotifyErrorMessageHandler(string message, int hresultErrcode);
        public event NotifyErrorMessageHandler NotifyErrorMessage;
        
        internal void FireNotifyErrorMessage(string message, int hresultErrcode)
        {
            // Message and error code are passed through as given; the code is not examined here.
            if(SubscribersAtLeastOne(NotifyErrorMessage, "NotifyErrorMessage"))
                NotifyErrorMessage(message, hresultErrcode);
        }
        #endregion NotifyErrorMessage

        #region NotifyBusinessLogicInitialized
        public delegate void NotifyBusinessLogicInitializedHandler();
        public event NotifyBusinessLogicInitializedHandler NotifyBusinessLogicInitialized;

        internal void FireNotifyBusinessLogicInitialized()
        {
            // Fired with no arguments; handlers learn only that initialization finished.
            if(SubscribersAtLeastOne(NotifyBusinessLogicInitialized, "NotifyBusinessLogicInitialized"))
                NotifyBusinessLogicInitialized();
        }
        #endregion NotifyBusinessLogicInitialized

        #region NotifyFailedToInitialize
        public delegate void NotifyFailedToInitializeHandler(string message, int errno);
        public event NotifyFailedToInitializeHandler NotifyFailedToInitialize;

        internal void FireNotifyFailedToInitialize(string msg, int errno)
        {
            // errno is handed on unchanged along with the message.
            if(SubscribersAtLeastOne(NotifyFailedToInitialize, "NotifyFailedToInitialize"))
                NotifyFailedToInitialize(msg, errno);
        }
        #endregion NotifyFailedToInitialize

        #region NotifyFileLoaded
        public delegate void NotifyFileLoadedHandler(bool bCanceled);
        public event NotifyFileLoadedHandler NotifyFileLoaded;

        internal void FireNotifyFileLoaded(bool bCanceled)
        {
            // bCanceled tells handlers whether loading was cancelled rather than completed.
            if(SubscribersAtLeastOne(NotifyFileLoaded, "NotifyFileLoaded"))
                NotifyFileLoaded(bCanceled);
        }
        #endregion NotifyFileLoaded

        #region NotifyScannedFileMissing
        public delegate void NotifyScannedFileMissingHandler();
        public event NotifyScannedFileMissingHandler NotifyScannedFileMissing;

        internal void FireNotifyScannedFileMissing()
        {
            // No details are passed; handlers only learn the scanned file is missing.
            if(SubscribersAtLeastOne(NotifyScannedFileMissing, "NotifyScannedFileMissing"))
                NotifyScannedFileMissing();
        }
        #endregion NotifyScannedFileMissing

        #region NotifySavedFileMissing
        public delegate void NotifySavedFileMissingHandler();
        public event NotifySavedFileMissingHandler NotifySavedFileMissing;

        internal void FireNotifySavedFileMissing()
        {
            // No details are passed; handlers only learn the saved file is missing.
            if(SubscribersAtLeastOne(NotifySavedFileMissing, "NotifySavedFileMissing"))
                NotifySavedFileMissing();
        }
        #endregion NotifySavedFileMissing

        #region NotifySendEmail
        public delegate void NotifySendEmailHandler(string filename);
        public event NotifySendEmailHandler NotifySendEmail;

        internal void FireNotifySendEmail(string filename)
        {
            // Although it returns nothing, this notification requires exactly one subscriber, so
            // with two handlers nothing is sent and only the error is logged.
            if(SubscribersExactlyOne(NotifySendEmail, "NotifySendEmail"))
                NotifySendEmail(filename);
        }
        #endregion NotifySendEmail

        #region NotifySettingsSavedHandler
        public delegate void SettingsSavedHandler();
        public event SettingsSavedHandler NotifySettingsSavedHandler;

        internal void FireNotifySettingsSavedHandler()
        {
            // Checks for null directly instead of calling SubscribersAtLeastOne, so having no
            // subscriber is not logged as an error.
            if (null != NotifySettingsSavedHandler)
                NotifySettingsSavedHandler();
        }
        #endregion NotifySettingsSavedHandler
        
        #region RetrievePrescanViewerZoomFactor
        public delegate double RetrievePrescanViewerZoomFactorHandler();
        public event RetrievePrescanViewerZoomFactorHandler RetrievePrescanViewerZoomFactor;

        internal double FireRetrievePrescanViewerZoomFactor()
        {
            // With zero or several handlers the result is 1.0 instead of a viewer's answer, and
            // the check has already logged the error.
            if(SubscribersExactlyOne(RetrievePrescanViewerZoomFactor, "RetrievePrescanViewerZoomFactor"))
                return RetrievePrescanViewerZoomFactor(); 
            else
                return (double)1;                      // it failed, just return 1
        }
        #endregion RetrievePrescanViewerZoomFactor

        #region RetrieveFileViewerZoomFactor
        public delegate double RetrieveFileViewerZoomFactorHandler();
        public event RetrieveFileViewerZoomFactorHandler RetrieveFileViewerZoomFactor;

        internal double FireRetrieveFileViewerZoomFactor()
        {
            // Same rule as the prescan viewer: exactly one handler must supply the factor,
            // otherwise 1.0 is returned.
            if(SubscribersExactlyOne( RetrieveFileViewerZoomFactor, "RetrieveFileViewerZoomFactor"))
                return RetrieveFileViewerZoomFactor();  
            else
                return (double)1;                     // it failed, just return 1
        }
        #endregion RetrieveFileViewerZoomFactor
        #endregion notifications
    }
}
