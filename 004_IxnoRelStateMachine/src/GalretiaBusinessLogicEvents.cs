/*
 * Routes questions and notices from the state machine to whatever GUI has attached handlers. Each
 * internal Fire method first checks how many handlers the delegate has, using one of three static
 * checks, and each check logs an error through Log when the count is wrong. When the count is
 * accepted, the method invokes the delegate and returns its answer; otherwise it returns a fixed
 * fallback chosen per event. Ask handlers return a bool answer, NotifyFinalFileName may return a
 * rewritten name, and Notify handlers return nothing.
 */
using System;
using System.Globalization;
using GalretiaLog;
using IxnoRel.TaskEngine;
using IxnoRel.StateMachine.ScanHistoryManagement;

namespace IxnoRel.StateMachine
{
	public class GalretiaBusinessLogicEvents
	{
		/// <summary>
		/// Returns true only for exactly one handler: null fails in CheckAtLeastOneSubscriber,
		/// which logs "No subscribers", and two or more handlers log an error here. For example,
		/// two attached handlers give an invocation list of length 2, so this returns false and the
		/// Fire method uses its fallback without calling either handler.
		/// </summary>
		private static bool CheckExcactlyOneSubscriber(Delegate del, string eventName) // By design...
		{
			if (!CheckAtLeastOneSubscriber(del, eventName))
				return false;

			// By design, we want one subscriber: ASP.NET GUI should be considered exception.

			if (del.GetInvocationList().GetLength(0) > 1)
			{
				// ReSharper disable ReturnValueOfPureMethodIsNotUsed
				del.GetInvocationList();
				// ReSharper restore ReturnValueOfPureMethodIsNotUsed
				Log.WriteLine(Log.Level.ERROR, string.Format(CultureInfo.InvariantCulture, "Only one member allowed in delegate invocation list for {0}.", eventName));
				return false;
			}

			return true;
		}

		/// <summary>
		/// Unlike the other two checks, null passes here, so zero handlers is accepted. Only a list
		/// of two or more handlers fails and is logged.
		/// </summary>
		private static bool CheckAtMostOneSubscriber(Delegate del, string eventName)  // By design...
		{
			if (del == null)
				return true;

			// By design, have at I-can-handle-more-than-one-subscriber in mind: ASP.NET GUI should be considered exception.

			if (del.GetInvocationList().GetLength(0) > 1)
			{
				// ReSharper disable ReturnValueOfPureMethodIsNotUsed
				del.GetInvocationList();
				// ReSharper restore ReturnValueOfPureMethodIsNotUsed
				Log.WriteLine(Log.Level.ERROR,
					string.Format(CultureInfo.InvariantCulture, "Should not be more than at most one member allowed in delegate invocation list for {0}.", eventName));
				return false;
			}

			return true;
		}

		/// <summary>
		/// Only null fails, because a non-null delegate holds at least one handler. So any count
		/// from one upward passes, and every attached handler is then invoked.
		/// </summary>
		private static bool CheckAtLeastOneSubscriber(Delegate del, string eventName) // By design...
		{
			if (del == null)
			{
				Log.WriteLine(Log.Level.ERROR, string.Format(CultureInfo.InvariantCulture, "No subscribers to {0}.", eventName));
				return false;
			}

			// By design, have at least one subscriber in mind: ASP.NET GUI should be considered exception.

			return true;
		}

		#region Ask user... OR ELSE...

		public delegate bool AskUserToContinueSendingLargeEmailHandler(long sizeInBytes);
		public event AskUserToContinueSendingLargeEmailHandler AskUserToContinueSendingLargeEmail;
		/// <summary>
		/// A missing or duplicate subscriber yields true, so sending goes on without asking anyone.
		/// </summary>
		internal bool FireAskUserToContinueSendingLargeEmail(long sizeInBytes)
		{
			// Mandatory

			if (!CheckExcactlyOneSubscriber(AskUserToContinueSendingLargeEmail, "AskUserToContinueSendingLargeEmail"))
				return true; // Pretend the answer was continue...

			return AskUserToContinueSendingLargeEmail(sizeInBytes);
		}

		public delegate bool AskUserToInsertMediaOrCancelHandler();
		public event AskUserToInsertMediaOrCancelHandler AskUserToInsertMediaOrCancel;
		/// <summary>
		/// Like the other mandatory Ask methods, this needs exactly one handler so there is a
		/// single answer to return.
		/// </summary>
		internal bool FireAskUserToInsertMediaOrCancel()
		{
			// Mandatory

			if (!CheckExcactlyOneSubscriber(AskUserToInsertMediaOrCancel, "AskUserToInsertMediaOrCancel"))
				return false; // Pretend the answer was cancel...

			return AskUserToInsertMediaOrCancel();
		}

		public delegate bool AskUserToCloseScannerHandler();
		public event AskUserToCloseScannerHandler AskUserToCloseScanner;
		internal bool FireAskUserToCloseScanner()
		{
			// Mandatory

			if (!CheckExcactlyOneSubscriber(AskUserToCloseScanner, "AskUserToCloseScanner"))
				return false; // Pretend the answer was no...

			return AskUserToCloseScanner();
		}

		public delegate bool AskUserToReInsertMediaOrCancelHandler();
		public event AskUserToReInsertMediaOrCancelHandler AskUserToReInsertMediaOrCancel;
		internal bool FireAskUserToReInsertMediaOrCancel()
		{
			// Mandatory

			if (!CheckExcactlyOneSubscriber(AskUserToReInsertMediaOrCancel, "AskUserToReInsertMediaOrCancel"))
				return false; // Pretend the answer was cancel...

			return AskUserToReInsertMediaOrCancel();
		}

		public delegate bool AskUserForOverwritingExistingFileHandler(string filename);
		public event AskUserForOverwritingExistingFileHandler AskUserForOverwritingExistingFile;
		internal bool FireAskUserForOverwritingExistingFile(string filename)
		{
			// Mandatory

			if (!CheckExcactlyOneSubscriber(AskUserForOverwritingExistingFile, "AskUserForOverwritingExistingFile"))
				return false; // Pretend the answer was no please don't...

			return AskUserForOverwritingExistingFile(filename);
		}

		public delegate bool AskUserForOverwritingReadOnlyFileHandler(string filename);
		public event AskUserForOverwritingReadOnlyFileHandler AskUserForOverwritingReadOnlyFile;
		internal bool FireAskUserForOverwritingReadOnlyFile(string filename)
		{
			// Mandatory

			if (!CheckExcactlyOneSubscriber(AskUserForOverwritingReadOnlyFile, "AskUserForOverwritingReadOnlyFile"))
				return false; // Pretend the answer was no please don't...

			return AskUserForOverwritingReadOnlyFile(filename);
		}

		public delegate bool AskUserVerifyOrSetNewFilenameOrCancelHandler(string filename, bool bIsBatch);
		public event AskUserVerifyOrSetNewFilenameOrCancelHandler AskUserVerifyOrSetNewFilenameOrCancel;
		/// <summary>
		/// bIsBatch is passed through unchanged, and the handler alone decides what it means.
		/// </summary>
		internal bool FireAskUserVerifyOrSetNewFilenameOrCancel(string filename, bool bIsBatch)
		{
			// Mandatory

			if (!CheckExcactlyOneSubscriber(AskUserVerifyOrSetNewFilenameOrCancel, "AskUserVerifyOrSetNewFilenameOrCancel"))
				return false; // Pretend the answer was cancel...

			return AskUserVerifyOrSetNewFilenameOrCancel(filename, bIsBatch);
		}

		public delegate bool AskUserToSelectFolderOrCancelHandler(string foldername, bool bIsBatch);
		public event AskUserToSelectFolderOrCancelHandler AskUserToSelectFolderOrCancel;
		internal bool FireAskUserToSelectFolderOrCancel(string foldername, bool bIsBatch)
		{
			// Mandatory

			if (!CheckExcactlyOneSubscriber(AskUserToSelectFolderOrCancel, "AskUserToSelectFolderOrCancel"))
				return false; // Pretend the answer was cancel...

			return AskUserToSelectFolderOrCancel(foldername, bIsBatch);
		}

		public delegate bool AskUserToSelectPrinterOrCancelHandler(string printer);
		public event AskUserToSelectPrinterOrCancelHandler AskUserToSelectPrinterOrCancel;
		internal bool FireAskUserToSelectPrinterOrCancel(string printer)
		{
			// Mandatory

			if (!CheckExcactlyOneSubscriber(AskUserToSelectPrinterOrCancel, "AskUserToSelectPrinterOrCancel"))
				return false; // Pretend the answer was cancel...

			return AskUserToSelectPrinterOrCancel(printer);
		}

		public delegate bool AskUserToSelectFileOrCancelHandler();
		public event AskUserToSelectFileOrCancelHandler AskUserToSelectFileOrCancel;
		internal bool FireAskUserToSelectFileOrCancel()
		{
			// Mandatory

			if (!CheckExcactlyOneSubscriber(AskUserToSelectFileOrCancel, "AskUserToSelectFileOrCancel"))
				return false; // Pretend the answer was cancel...

			return AskUserToSelectFileOrCancel();
		}

		public delegate bool AskUserToRetryOrCancelDueToScannerNotReadyHandler(string message);
		public event AskUserToRetryOrCancelDueToScannerNotReadyHandler AskUserToRetryOrCancelDueToScannerNotReady;
		/// <summary>
		/// The fallback here is true, so with no single handler the caller proceeds as if the user
		/// chose retry.
		/// </summary>
		internal bool FireAskUserToRetryOrCancelDueToScannerNotReady(string msg)
		{
			// Mandatory

			if (!CheckExcactlyOneSubscriber(AskUserToRetryOrCancelDueToScannerNotReady, "AskUserToRetryOrCancelDueToScannerNotReady"))
				return true; // Pretend the answer was retry...

			return AskUserToRetryOrCancelDueToScannerNotReady(msg);
		}

		public delegate bool AskUserToContinueOrCancelDueToScannerAdjustingHandler();
		public event AskUserToContinueOrCancelDueToScannerAdjustingHandler AskUserToContinueOrCancelDueToScannerAdjusting;
		internal bool FireAskUserToContinueOrCancelDueToScannerAdjusting()
		{
			// Mandatory

			if (!CheckExcactlyOneSubscriber(AskUserToContinueOrCancelDueToScannerAdjusting, "AskUserToContinueOrCancelDueToScannerAdjusting"))
				return true; // Pretend the answer was continue...

			return AskUserToContinueOrCancelDueToScannerAdjusting();
		}

		public delegate bool AskUserForAccountingInformationHandler();
		public event AskUserForAccountingInformationHandler AskUserForAccountingInformation;
		/// <summary>
		/// Optional: no count check is made. With no handler this returns true. With several
		/// handlers, C# multicast rules return only the last handler's value.
		/// </summary>
		internal bool FireAskUserForAccountingInformation()
		{
			// Optional, if nobody listens we will show nothing...

			if (AskUserForAccountingInformation == null)
				return true; // (In steady state) ...use the secondary fallback (i.e. no MessageBox is shown, but you can cancel though!)...

			return AskUserForAccountingInformation(); // ...otherwise, ask the user if he wants to continue...
		}

		public delegate string NotifyFinalFileNameHandler(string fileName);
		public event NotifyFinalFileNameHandler NotifyFinalFileName;
		internal string FireNotifyFinalFileName(string filename)
		{
			// The local copy is used for the null test, the count check and the call, so all three
			// see the same delegate instance even if handlers are added or removed meanwhile.
			var currentNotifyFinalFileNameSubscription = NotifyFinalFileName;
			if (currentNotifyFinalFileNameSubscription != null)
			{
				// Zero handlers or two or more leave the name as given. For example, "scan.pdf"
				// with no subscriber comes back as "scan.pdf". With one handler, whatever string
				// it returns becomes the result.
				if (!CheckAtMostOneSubscriber(currentNotifyFinalFileNameSubscription, "NotifyFinalFileName"))
					return filename;

				return currentNotifyFinalFileNameSubscription(filename);
			}

			return filename;
		}
		#endregion

		#region Notify...  ...and ELSE...

		/// <summary>
		/// Most Notify members are public delegate fields rather than events, so code outside this
		/// class can also assign or invoke them directly. Their Fire methods pass null as the
		/// EventArgs argument.
		/// </summary>
		public EventHandler NotifyUserToWakeUpScanner;
		internal void FireNotifyUserToWakeUpScanner()
		{
			// At-least-one: every attached handler runs, and a null delegate is logged and
			// skipped.
			if (!CheckAtLeastOneSubscriber(NotifyUserToWakeUpScanner, "NotifyUserToWakeUpScanner"))
				return;

			NotifyUserToWakeUpScanner(this, null);
		}

		public EventHandler NotifyThickOriginal;
		internal void FireNotifyThickOriginal()
		{
			if (!CheckAtLeastOneSubscriber(NotifyThickOriginal, "NotifyThickOriginal"))
				return;

			NotifyThickOriginal(this, null);
		}

		public EventHandler NotifySendEmailFailed;
		internal void FireNotifySendEmailFailed()
		{
			if (!CheckAtLeastOneSubscriber(NotifySendEmailFailed, "NotifySendEmailFailed"))
				return;

			NotifySendEmailFailed(this, null);
		}

		public EventHandler NotifySendEmailFailedPlusQuestion;
		internal void FireNotifySendEmailFailedPlusQuestion()
		{
			if (!CheckAtLeastOneSubscriber(NotifySendEmailFailedPlusQuestion, "NotifySendEmailFailedPlusQuestion"))
				return;

			NotifySendEmailFailedPlusQuestion(this, null);
		}
		
		public EventHandler<string> NotifyPathIsNotWritable;
		internal void FireNotifyPathIsNotWritable(string filename)
		{
			if (!CheckAtLeastOneSubscriber(NotifyPathIsNotWritable, "NotifyPathIsNotWritable"))
				return;

			NotifyPathIsNotWritable(this, filename);
		}
		
		/// <summary>
		/// Declared as an event, so outside code can only add or remove handlers. It is still
		/// raised to every subscriber.
		/// </summary>
		public event EventHandler<TaskError> NotifyErrorMessage;
		internal void FireNotifyErrorMessage(TaskError error)
		{
			if (!CheckAtLeastOneSubscriber(NotifyErrorMessage, "NotifyErrorMessage"))
				return;

			NotifyErrorMessage(this, error);
		}

		public EventHandler<bool> NotifyFileLoaded;
		internal void FireNotifyFileLoaded(bool cancelled)
		{
			if (!CheckAtLeastOneSubscriber(NotifyFileLoaded, "NotifyFileLoaded"))
				return;

			NotifyFileLoaded(this, cancelled);
		}

		public EventHandler NotifyScannedFileMissing;
		internal void FireNotifyScannedFileMissing()
		{
			if (!CheckAtLeastOneSubscriber(NotifyScannedFileMissing, "NotifyScannedFileMissing"))
				return;

			NotifyScannedFileMissing(this, null);
		}

		public EventHandler NotifySavedFileMissing;
		internal void FireNotifySavedFileMissing()
		{
			if (!CheckAtLeastOneSubscriber(NotifySavedFileMissing, "NotifySavedFileMissing"))
				return;

			NotifySavedFileMissing(this, null);
		}

		public EventHandler<string> NotifySendEmail;
		internal void FireNotifySendEmail(string filename)
		{
			// Unlike most Notify members, this needs exactly one handler. Attaching a second
			// handler means no handler is called at all, and an error is logged.
			if (!CheckExcactlyOneSubscriber(NotifySendEmail, "NotifySendEmail"))
				return;

			NotifySendEmail(this, filename);
		}

		public EventHandler NotifyOneTouchPressed;
		/// <summary>
		/// Public, unlike most Fire methods, so it can be raised from outside this assembly. It
		/// requires exactly one handler.
		/// </summary>
		public void FireNotifyOneTouchPressed()
		{
			if (!CheckExcactlyOneSubscriber(NotifyOneTouchPressed, "NotifyOneTouchPressed"))
				return;

			NotifyOneTouchPressed(this, null);	
		}

		public EventHandler NotifyUpdateScanCount;
		internal void FireNotifyUpdateScanCount()
		{
			// Exactly-one rule as well: a second subscriber suppresses the update entirely.
			if (!CheckExcactlyOneSubscriber(NotifyUpdateScanCount, "NotifyUpdateScanCount"))
				return;

			NotifyUpdateScanCount(this, null);
		}


		public EventHandler<ScanEntry.ScanModeEnum> NotifySetGuiMode;
		/// <summary>
		/// Public, and every attached handler receives the scan mode.
		/// </summary>
		public void FireNotifySetGuiMode(ScanEntry.ScanModeEnum scanMode)
		{
			if (!CheckAtLeastOneSubscriber(NotifySetGuiMode, "NotifySetGuiMode"))
				return;
			
			NotifySetGuiMode(this, scanMode);
		}
		#endregion

	}
}
