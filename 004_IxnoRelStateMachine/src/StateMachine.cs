/*
 * Drives a state machine from a queue of event ids. Callers add events with QueueEvent, and a
 * System.Timers.Timer drains the queue one event per tick, handing each to the base class through
 * SendSynchronously. The queue and the timer interval are shared between caller threads and timer
 * callbacks under queueLock, and CurrentState is shared alongside them. Entry and exit overrides
 * record the current state and raise public notification events, while guard and action overrides
 * forward to internal events. The timer ticks every 5 ms while events wait, and falls back to 1000
 * ms when the queue is empty or a state handler is running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;

namespace IxnoRel.StateMachine {
	public class StateMachine : StateMachineBase {
		/// <summary>
		/// Guards eventList and every change to eventTimer. It is released before SendSynchronously
		/// and before each notification handler runs, so other threads can keep queuing events
		/// meanwhile.
		/// </summary>
		private readonly object queueLock = new object();
		private readonly System.Timers.Timer eventTimer = new System.Timers.Timer();
		/// <summary>
		/// Intervals are in milliseconds: the short one paces dispatch while events wait, and the
		/// long one is the idle poll.
		/// </summary>
		private readonly double eventTimeoutShort = 5;
		private readonly double eventTimeoutLong = 1000;
		/// <summary>
		/// Pending events, head first. Each id appears at most once, and when Cancel is present it
		/// is the only entry.
		/// </summary>
		private readonly LinkedList<EventIdType> eventList = new LinkedList<EventIdType>();

		/// <summary>
		/// Starts in EmptyScan by setting the property directly, so no entry event is raised, and
		/// starts the timer at the idle interval.
		/// </summary>
		public StateMachine() {
			CurrentState = StateType.EmptyScan;
			InitializeEventTimer();
		}

		/// <summary>
		/// A queued Cancel swallows every later call until it is dispatched, and Cancel itself
		/// discards everything pending. Done jumps to the head, other ids go to the tail, and an id
		/// already waiting is not added again. Example: with [Import, Export], QueueEvent(Done)
		/// gives [Done, Import, Export], and a following QueueEvent(Import) leaves that unchanged.
		/// </summary>
		public void QueueEvent(EventIdType eventId) {
			lock (queueLock) {
				if (eventList.Contains(EventIdType.Cancel)) {
					return;
				}
				switch (eventId) {
					case EventIdType.Cancel:
						eventList.Clear();
						eventList.AddFirst(EventIdType.Cancel);
						return;
					case EventIdType.Done:
						if (!eventList.Contains(eventId)) {
							eventList.AddFirst(eventId);
						}
						break;
					default:
						if (!eventList.Contains(eventId)) {
							eventList.AddLast(eventId);
						}
						break;
				}
				// Brings the next tick within about 5 ms; reached for Done and ordinary ids, but
				// not for Cancel, which returned above.
				eventTimer.Interval = eventTimeoutShort;
			}
		}

		private void InitializeEventTimer() {
			lock (queueLock) {
				eventTimer.Interval = eventTimeoutLong;
				// The handler is subscribed once, here in the constructor path; OnEventTimer stops
				// and restarts the timer around each tick.
				eventTimer.Elapsed += (_, __) => OnEventTimer();
				eventTimer.Start();
			}
		}

		/// <summary>
		/// Dispatches at most one event per tick. The timer is stopped first so it does not keep
		/// firing while this event is handled, and the finally block restarts it on every path,
		/// including the early returns and an exception from dispatch.
		/// </summary>
		private void OnEventTimer() {
			try {
				EventIdType eventId;
				lock (queueLock) {
					eventTimer.Stop();
					if (eventList.Count == 0) {
						// Nothing pending, so the timer idles at the long interval.
						eventTimer.Interval = eventTimeoutLong;
						return;
					}
					// Only peeks: the event is removed once AllowEvent accepts it. A refused event
					// stays at the head and is retried each tick, holding back everything queued
					// behind it.
					eventId = eventList.First.Value;
					if (!AllowEvent(eventId)) {
						return;
					}
					eventList.RemoveFirst();
				}
				// The int passed is the enum's ordinal position in EventIdType.
				SendSynchronously((int)eventId);
			}
			finally {
				lock (queueLock) {
					eventTimer.Start();
				}
			}
		}

		/// <summary>
		/// Cancel and Done pass in any state. Every other id passes only in EmptyScan, EditScan,
		/// EmptyFile and EditFile. Example: Export while CurrentState is AnalysingScan or Transit
		/// returns false, so it waits in the queue.
		/// </summary>
		private bool AllowEvent(EventIdType eventId) {
			switch (eventId) {
				case EventIdType.Cancel:
				case EventIdType.Done:
					return true;
			}
			switch (CurrentState) {
				case StateType.EmptyScan:
				case StateType.EditScan:
				case StateType.EmptyFile:
				case StateType.EditFile:
					return true;
			}
			return false;
		}

		#region State
		/// <summary>
		/// Set to the target state on entry and to Transit after an exit handler completes; the
		/// writes happen outside queueLock.
		/// </summary>
		public StateType CurrentState { get; internal set; }
		#endregion

		#region OnEntry/OnExit callback
		public delegate void StateChangeHandler();

		public event StateChangeHandler NotifyEntryEmptyScan;
		public event StateChangeHandler NotifyEntryPreviewingScan;
		public event StateChangeHandler NotifyEntryImportingScan;
		public event StateChangeHandler NotifyEntryEditScan;
		public event StateChangeHandler NotifyEntryAnalysingScan;
		public event StateChangeHandler NotifyEntryExportingScan;
		public event StateChangeHandler NotifyEntryEmptyFile;
		public event StateChangeHandler NotifyEntryImportingFile;
		public event StateChangeHandler NotifyEntryEditFile;
		public event StateChangeHandler NotifyEntryAnalysingFile;
		public event StateChangeHandler NotifyEntryExportingFile;

		public event StateChangeHandler NotifyExitEmptyScan;
		public event StateChangeHandler NotifyExitPreviewingScan;
		public event StateChangeHandler NotifyExitImportingScan;
		public event StateChangeHandler NotifyExitEditScan;
		public event StateChangeHandler NotifyExitAnalysingScan;
		public event StateChangeHandler NotifyExitExportingScan;
		public event StateChangeHandler NotifyExitEmptyFile;
		public event StateChangeHandler NotifyExitImportingFile;
		public event StateChangeHandler NotifyExitEditFile;
		public event StateChangeHandler NotifyExitAnalysingFile;
		public event StateChangeHandler NotifyExitExportingFile;

		/// <summary>
		/// Holds the interval long while the entry handler runs, then sets it short again.
		/// CurrentState is set before the handler, so subscribers already see the new state. An
		/// exception from the handler is logged and becomes a queued Cancel, which clears pending
		/// events. Because Cancel does not shorten the interval, it stays long in that case.
		/// </summary>
		private void GenericEntry(StateType state, StateChangeHandler handler) {
			using (new GalretiaLog.LogRegion("State: " + state.ToString())) {
				try {
					lock (queueLock) {
						eventTimer.Interval = eventTimeoutLong;
					}
					CurrentState = state;
					if (handler != null) {
						handler();
					}
					lock (queueLock) {
						eventTimer.Interval = eventTimeoutShort;
					}
				}
				catch (Exception ex) {
					QueueEvent(EventIdType.Cancel);
					GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, ex.Message);
				}
			}
		}

		/// <summary>
		/// Runs the exit handler, then marks the machine as Transit, which AllowEvent treats as
		/// busy. If the handler throws, the exception is only logged: CurrentState keeps the old
		/// state and the interval stays long.
		/// </summary>
		private void GenericExit(StateType state, StateChangeHandler handler) {
			using (new GalretiaLog.LogRegion("State: " + state.ToString())) {
				try {
					lock (queueLock) {
						eventTimer.Interval = eventTimeoutLong;
					}
					if (handler != null) {
						handler();
					}
					CurrentState = StateType.Transit;
					lock (queueLock) {
						eventTimer.Interval = eventTimeoutShort;
					}
				}
				catch (Exception ex) {
					GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, ex.Message);
				}
			}
		}

		/// <summary>
		/// Each Entry override binds one state to its notification event; a state with no
		/// subscribers is still recorded.
		/// </summary>
		protected override void EntryEmptyScan() {
			GenericEntry(StateType.EmptyScan, NotifyEntryEmptyScan);
		}

		protected override void EntryPreviewingScan() {
			GenericEntry(StateType.PreviewingScan, NotifyEntryPreviewingScan);
		}

		protected override void EntryImportingScan() {
			GenericEntry(StateType.ImportingScan, NotifyEntryImportingScan);
		}

		protected override void EntryEditScan() {
			GenericEntry(StateType.EditScan, NotifyEntryEditScan);
		}

		protected override void EntryAnalysingScan() {
			GenericEntry(StateType.AnalysingScan, NotifyEntryAnalysingScan);
		}

		protected override void EntryExportingScan() {
			GenericEntry(StateType.ExportingScan, NotifyEntryExportingScan);
		}

		protected override void EntryEmptyFile() {
			GenericEntry(StateType.EmptyFile, NotifyEntryEmptyFile);
		}

		protected override void EntryImportingFile() {
			GenericEntry(StateType.ImportingFile, NotifyEntryImportingFile);
		}

		protected override void EntryEditFile() {
			GenericEntry(StateType.EditFile, NotifyEntryEditFile);
		}

		protected override void EntryAnalysingFile() {
			GenericEntry(StateType.AnalysingFile, NotifyEntryAnalysingFile);
		}

		protected override void EntryExportingFile() {
			GenericEntry(StateType.ExportingFile, NotifyEntryExportingFile);
		}

		/// <summary>
		/// Exit overrides mirror the Entry ones, each passing its state for the log region.
		/// </summary>
		protected override void ExitEmptyScan() {
			GenericExit(StateType.EmptyScan, NotifyExitEmptyScan);
		}

		protected override void ExitPreviewingScan() {
			GenericExit(StateType.PreviewingScan, NotifyExitPreviewingScan);
		}

		protected override void ExitImportingScan() {
			GenericExit(StateType.ImportingScan, NotifyExitImportingScan);
		}

		protected override void ExitEditScan() {
			GenericExit(StateType.EditScan, NotifyExitEditScan);
		}

		protected override void ExitAnalysingScan() {
			GenericExit(StateType.AnalysingScan, NotifyExitAnalysingScan);
		}

		protected override void ExitExportingScan() {
			GenericExit(StateType.ExportingScan, NotifyExitExportingScan);
		}

		protected override void ExitEmptyFile() {
			GenericExit(StateType.EmptyFile, NotifyExitEmptyFile);
		}

		protected override void ExitImportingFile() {
			GenericExit(StateType.ImportingFile, NotifyExitImportingFile);
		}

		protected override void ExitEditFile() {
			GenericExit(StateType.EditFile, NotifyExitEditFile);
		}

		protected override void ExitAnalysingFile() {
			GenericExit(StateType.AnalysingFile, NotifyExitAnalysingFile);
		}

		protected override void ExitExportingFile() {
			GenericExit(StateType.ExportingFile, NotifyExitExportingFile);
		}
		#endregion

		#region Guard
		internal delegate bool GuardHandler();

		/// <summary>
		/// A missing subscriber counts as false. With several subscribers, invoking the multicast
		/// delegate returns only the last subscriber's result.
		/// </summary>
		private bool GenericGuard(GuardHandler handler) {
			if (handler == null) {
				return false;
			}
			return handler();
		}

		internal event GuardHandler AskCanExportScan;
		internal event GuardHandler AskNeedAnalysisScan;
		internal event GuardHandler AskNeedExportScan;
		internal event GuardHandler AskNeedCloseAfterExportScan;
		internal event GuardHandler AskNeedAnalysisFile;
		internal event GuardHandler AskNeedExportFile;
		internal event GuardHandler AskNeedPreviewScan;

		/// <summary>
		/// The args supplied by the base class are ignored; each guard just asks its subscriber.
		/// </summary>
		protected override bool CanExportScan(object[] args) {
			return GenericGuard(AskCanExportScan);
		}

		protected override bool NeedAnalysisScan(object[] args) {
			return GenericGuard(AskNeedAnalysisScan);
		}

		protected override bool NeedExportScan(object[] args) {
			return GenericGuard(AskNeedExportScan);
		}

		protected override bool NeedCloseAfterExportScan(object[] args) {
			return GenericGuard(AskNeedCloseAfterExportScan);
		}

		protected override bool NeedAnalysisFile(object[] args) {
			return GenericGuard(AskNeedAnalysisFile);
		}

		protected override bool NeedExportFile(object[] args) {
			return GenericGuard(AskNeedExportFile);
		}

		protected override bool NeedPreviewScan(object[] args) {
			return GenericGuard(AskNeedPreviewScan);
		}
		#endregion
		#region Action
		internal delegate void ActionHandler();
		/// <summary>
		/// Runs the subscribers if there are any; with none, the action does nothing.
		/// </summary>
		private void GenericAction(ActionHandler handler) {
			if (handler != null) {
				handler();
			}
		}

		internal event ActionHandler NotifyRememberExportScan;
		internal event ActionHandler NotifyRememberExportFile;

		protected override void RememberExportScan(object[] args) {
			GenericAction(NotifyRememberExportScan);
		}

		protected override void RememberExportFile(object[] args) {
			GenericAction(NotifyRememberExportFile);
		}
		#endregion

		#region Check at startup
		/// <summary>
		/// Logs an error for each listed notification event that has no subscriber. It does not
		/// throw, so the machine still runs, and GenericEntry and GenericExit skip the missing
		/// handlers.
		/// </summary>
		public void CheckSubscriptions() {
			GalretiaLog.Log.WriteLineIf(NotifyEntryEmptyScan == null, GalretiaLog.Log.Level.Error, "NotifyEntryEmptyScan == null");
			GalretiaLog.Log.WriteLineIf(NotifyEntryImportingScan == null, GalretiaLog.Log.Level.Error, "NotifyEntryImportingScan == null");
			GalretiaLog.Log.WriteLineIf(NotifyEntryEditScan == null, GalretiaLog.Log.Level.Error, "NotifyEntryEditScan == null");
			GalretiaLog.Log.WriteLineIf(NotifyEntryAnalysingScan == null, GalretiaLog.Log.Level.Error, "NotifyEntryAnalysingScan == null");
			GalretiaLog.Log.WriteLineIf(NotifyEntryExportingScan == null, GalretiaLog.Log.Level.Error, "NotifyEntryExportingScan == null");

			GalretiaLog.Log.WriteLineIf(NotifyExitEmptyScan == null, GalretiaLog.Log.Level.Error, "NotifyExitEmptyScan == null");
			GalretiaLog.Log.WriteLineIf(NotifyExitImportingScan == null, GalretiaLog.Log.Level.Error, "NotifyExitImportingScan == null");
			GalretiaLog.Log.WriteLineIf(NotifyExitEditScan == null, GalretiaLog.Log.Level.Error, "NotifyExitEditScan == null");
			GalretiaLog.Log.WriteLineIf(NotifyExitAnalysingScan == null, GalretiaLog.Log.Level.Error, "NotifyExitAnalysingScan == null");
			GalretiaLog.Log.WriteLineIf(NotifyExitExportingScan == null, GalretiaLog.Log.Level.Error, "NotifyExitExportingScan == null");

			GalretiaLog.Log.WriteLineIf(NotifyEntryEmptyFile == null, GalretiaLog.Log.Level.Error, "NotifyEntryEmptyFile == null");
			GalretiaLog.Log.WriteLineIf(NotifyEntryImportingFile == null, GalretiaLog.Log.Level.Error, "NotifyEntryImportingFile == null");
			GalretiaLog.Log.WriteLineIf(NotifyEntryEditFile == null, GalretiaLog.Log.Level.Error, "NotifyEntryEditFile == null");
			GalretiaLog.Log.WriteLineIf(NotifyEntryAnalysingFile == null, GalretiaLog.Log.Level.Error, "NotifyEntryAnalysingFile == null");
			GalretiaLog.Log.WriteLineIf(NotifyEntryExportingFile == null, GalretiaLog.Log.Level.Error, "NotifyEntryExportingFile == null");

			GalretiaLog.Log.WriteLineIf(NotifyExitEmptyFile == null, GalretiaLog.Log.Level.Error, "NotifyExitEmptyFile == null");
			GalretiaLog.Log.WriteLineIf(NotifyExitImportingFile == null, GalretiaLog.Log.Level.Error, "NotifyExitImportingFile == null");
			GalretiaLog.Log.WriteLineIf(NotifyExitEditFile == null, GalretiaLog.Log.Level.Error, "NotifyExitEditFile == null");
			GalretiaLog.Log.WriteLineIf(NotifyExitAnalysingFile == null, GalretiaLog.Log.Level.Error, "NotifyExitAnalysingFile == null");
			GalretiaLog.Log.WriteLineIf(NotifyExitExportingFile == null, GalretiaLog.Log.Level.Error, "NotifyExitExportingFile == null");
		}

		#endregion
		#region State enum
		/// <summary>
		/// Transit is the first value, so it is also default(StateType); it marks the gap between
		/// an exit and the next entry.
		/// </summary>
		public enum StateType {
			Transit,
			EmptyScan,
			PreviewingScan,
			ImportingScan,
			EditScan,
			AnalysingScan,
			ExportingScan,

			EmptyFile,
			ImportingFile,
			EditFile, 
			AnalysingFile,
			ExportingFile,
		}
		#endregion

		#region Event enum
		/// <summary>
		/// Dispatched as (int)eventId, so reordering or inserting values changes the numbers the
		/// base class receives.
		/// </summary>
		public enum EventIdType {
			Import,
			ToFile,
			Cancel,
			Done,
			Analyse,
			Export,
			Close,
			ToScan,
		}
		#endregion
	}
}
