/*
 * Works through a persisted upload queue one job at a time on a single background loop. AddJob
 * appends to the JobList and saves it, while the BackgroundWorker loop steps a state machine that
 * takes the head job, uploads it through Command.Upload, and then either removes it or waits for
 * the user to set UserSolution after InputNeededEvent. The static syncRoot lock guards the
 * singleton, the worker field and the job list changes. Stop only raises a flag that the loop and
 * its one-second polling waits check.
 */
namespace TELSALIA.Logic.IO.Cloud.UploadQueue
{
	using System;
	using System.ComponentModel;
	using System.IO;
	using System.Threading;

	using BelmetorCloud;
	using GalretiaLog;

	public class UploadWorker : IDisposable
	{
		public enum UserSolutionType
		{
			None,
			Retry,
			DeleteJob
		}

		public UserSolutionType UserSolution { get; set; }

		/// <summary>
		/// True only while the loop is parked in WaitForUserInput and no choice is set yet; setting
		/// UserSolution to Retry or DeleteJob makes it false.
		/// </summary>
		public bool InputNeeded
		{
			get
			{
				return (currentState == StateType.WaitForUserInput) && (UserSolution == UserSolutionType.None);
			}
		}

		private enum StateType
		{
			SelectJob,
			UploadJob,
			WaitForUserInput,
			RemoveJob
		}

		#region Singleton

		private static volatile UploadWorker instance;
		/// <summary>
		/// Shared by the singleton getter, Start, Stop, the loop's restart, and the job list
		/// changes in AddJob, SelectJob and RemoveJob, so these steps never overlap.
		/// </summary>
		private static object syncRoot = new Object();
		
		private UploadWorker() {}

		public static UploadWorker Instance
		{
			// Implementation of getter of singleton
			get
			{
				// The unlocked test skips the lock once the instance exists; the second test
				// inside the lock stops two threads that both saw null from creating two
				// instances.
				if (instance == null)
				{
					lock (syncRoot)
					{
						if (instance == null)
							instance = new UploadWorker();
					}
				}

				return instance;
			}
		}

		public static void DisposeInstance()
		{
			if (instance != null)
			{
				lock (syncRoot)
				{
					if (instance != null)
					{
						instance.Dispose();
						instance = null;
					}
				}
			}
		}

		#endregion

		#region IDisposable Support 

		private bool disposed = false;

		~UploadWorker()
		{
			// Call the virtual Dispose method.
			// Pass false because the unmanaged resources
			// must be released but not the managed ones.
			Dispose(false);
		}

		public void Dispose()
		{
			// Call the virtual Dispose method.
			// Pass true because both managed and unmanaged
			// resources must be released.
			Dispose(true);

			// Take this object off the finalization queue 
			// to prevent finalization code for this object
			// from executing a second time.
			GC.SuppressFinalize(this);
		}

		private void Dispose(Boolean disposing)
		{
			// If this object has already been disposed, do nothing
			// and return.
			if (disposed)
				return;

			if (disposing)
				// Since disposing == true, all managed resources should
				// be disposed. 
				DisposeManagedResources();

			// Since disposing == true and disposing == false, all unmanaged 
			// resources should be released.
			DisposeUnmanagedResources();

			disposed = true;
		}

		private void DisposeManagedResources()
		{
			if (worker != null)
			{
				worker.Dispose();
				worker = null;
			}
		}

		private void DisposeUnmanagedResources()
		{
			// no unmanaged resources
		}
		#endregion

		private StateType currentState;
		private bool      shouldTerminate;

		private int           currentJobIndex;

		private JobList       jobList = new JobList();

		private BackgroundWorker worker;

		public event EventHandler InputNeededEvent;

		private void SignalInputNeeded()
		{
			if (InputNeededEvent != null)
				InputNeededEvent(this, EventArgs.Empty);
		}

		public event EventHandler JobCountChanged;

		private void SignalJobCountChanged()
		{
			if (JobCountChanged != null)
				JobCountChanged(this, EventArgs.Empty);
		}

		public string JobFile
		{
			get
			{
				return jobList.Filename;
			}
			// If the file is missing or fails to load, the current list is kept and only takes the
			// new path, so the next save writes that list there.
			set
			{
				if (File.Exists(value))
				{
					try
					{
						jobList = JobList.Create(value);
					} catch (Exception) { }
				}

				jobList.Filename = value;
				JobCount         = jobList.Jobs.Count;

				SignalJobCountChanged();
			}
		}

		public Job CurrentJob { get; private set; }
		public int JobCount   { get; private set; }

		public void Start()
		{
			lock (syncRoot)
			{
				// Calling Start while a worker exists only withdraws a pending Stop.
				if (worker != null)
				{
					shouldTerminate = false;
					return;
				}

				currentState    = StateType.SelectJob;
				shouldTerminate = false;

				worker = new BackgroundWorker();
				worker.DoWork += new System.ComponentModel.DoWorkEventHandler(worker_DoWork);
				worker.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Only sets the flag: an upload in progress runs until Command returns, and the loop then
		/// ends at its next check.
		/// </summary>
		public void Stop()
		{
			lock (syncRoot)
			{
				if (worker == null)
					return;

				shouldTerminate = true;
			}
		}

		public void AddJob(OneDestinationType destination, string filepath, bool deleteLocal, string tenant, int workspace, int item)
		{ 
			Log.WriteLine(Log.Level.Debug, string.Format("destination={0}, filepath={1}, deleteLocal={2}, tenant={3}, workspace={4}, item={5}",
				destination, filepath, deleteLocal, tenant, workspace, item));

			lock (syncRoot)
			{
				// New jobs go to the end of the list, while SelectJob always takes index 0, so
				// jobs are uploaded in the order they were added.
				jobList.Jobs.Add(new Job
				{
					LocalPath   = filepath,
					Destination = destination,
					DeleteLocal = deleteLocal,
					Tenant      = tenant ?? "",
					Workspace   = workspace,
					Item        = item
				});

				jobList.Save();

				JobCount = jobList.Jobs.Count;
			}

			SignalJobCountChanged();
		}

		private void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			Log.WriteLine(Log.Level.Debug, "Started");

			bool failed = false;

			try
			{
				// Exceptions end the loop. The worker field is cleared afterwards, so Start can
				// run it again.
				while (!shouldTerminate)
				{
					StateMachine();
				}
			}
			catch (Exception ex)
			{
				Log.LogException(ex);
				failed = true;
			}

			// Clearing worker under the lock lets the nested Start create a fresh worker; that
			// call re-enters syncRoot, which Monitor allows on the same thread.
			lock (syncRoot)
			{
				worker = null;

				// A Start that came in while the loop was ending runs the queue again.
				if (!failed && !shouldTerminate)
					Start();
			}

			Log.WriteLine(Log.Level.Debug, "Stopped");
		}

		private void StateMachine()
		{
			Log.WriteLine(Log.Level.Debug, "currentState=" + currentState);

			switch (currentState)
			{
				case StateType.SelectJob:
					SelectJob();
					currentState = StateType.UploadJob;
					break;

				// A failed upload is not retried on its own: it moves to WaitForUserInput, and
				// only a Retry choice sends it back here.
				case StateType.UploadJob:
					if (UploadJob())
						currentState = StateType.RemoveJob;
					else
						currentState = StateType.WaitForUserInput;
					break;

				case StateType.RemoveJob:
					RemoveJob();
					currentState = StateType.SelectJob;
					break;

				case StateType.WaitForUserInput:
					WaitForUserInput();
					switch (UserSolution)
					{
						case UserSolutionType.DeleteJob:
							currentState = StateType.RemoveJob;
							break;

						case UserSolutionType.Retry:
							currentState = StateType.UploadJob;
							break;

						case UserSolutionType.None:
							currentState = StateType.WaitForUserInput;
							break;

						default:
							Log.WriteLine(Log.Level.Error, string.Format("Unknown solution ({0})", UserSolution));
							currentState = StateType.WaitForUserInput;
							break;
					}
					break;

				default:
					Log.WriteLine(Log.Level.Error, string.Format("Unknown state ({0})", currentState));
					Stop();
					break;
			}
		}

		private void SelectJob()
		{
			while (jobList.Jobs.Count == 0)
			{
				if (shouldTerminate)
					return;

				Thread.Sleep(1000);
			}

			lock (syncRoot)
			{
				// Tries is raised and saved before the upload starts, so an attempt is counted
				// even if the process dies mid-upload; a Retry goes straight back to UploadJob and
				// does not pass here.
				currentJobIndex = 0;
				CurrentJob = jobList.Jobs[currentJobIndex];
				CurrentJob.Tries++;

				jobList.Save();
			}
		}

		private bool UploadJob()
		{
			var result = Command.Upload(CurrentJob.Destination, CurrentJob.LocalPath, CurrentJob.Tenant, CurrentJob.Workspace, CurrentJob.Item);

			return (result == ResultType.Success);
		}

		private void RemoveJob()
		{
			if (CurrentJob.DeleteLocal)
			{
				// A failed delete of the local file is only logged, and the job is still removed
				// from the queue.
				try
				{
					File.Delete(CurrentJob.LocalPath);
				}
				catch (Exception ex)
				{
					Log.LogException(ex);
				}
			}

			lock (syncRoot)
			{
				jobList.Jobs.RemoveAt(currentJobIndex);
				jobList.Save();

				JobCount = jobList.Jobs.Count;
			}

			SignalJobCountChanged();
		}

		private void WaitForUserInput()
		{
			// Cleared before the event is raised, so a choice left over from an earlier failure
			// cannot end this wait at once; the new choice arrives from outside the loop through
			// the property.
			UserSolution = UserSolutionType.None;
			SignalInputNeeded();

			while (UserSolution == UserSolutionType.None)
			{
				// Returns with the choice still None when stopping, so StateMachine stays in
				// WaitForUserInput; a later Start that creates a new worker resets the state to
				// SelectJob.
				if (shouldTerminate)
					return;

				Thread.Sleep(1000);
			}
		}
	}
}
