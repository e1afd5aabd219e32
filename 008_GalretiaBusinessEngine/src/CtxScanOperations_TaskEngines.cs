/*
 * Creates, opens, exposes and closes the task engines and scan states. InitializeOperations must
 * run once before any engine getter, since PrescanTE and FinalTE wait for open engines. DetailTE
 * opens a new detail engine on demand when the current index is past the end. Close releases
 * engines and states and unhooks the parameter change handler.
 */
using System;
using System.Collections.ObjectModel;

using Galretia.BusinessEngine;

using Galretia.BusinessEngine.TaskEngineWrapper;
using Ctx.CtxTwainDotNet;
using CtxLog;
using Galretia.BusinessEngine.StateMachine;

namespace Galretia.BusinessEngine
{
	public partial class CtxScanOperations : CtxOperationsBase
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="CtxScanOperations"/> class.
		/// </summary>
		/// <param name="Events">Business logic events.</param>
		/// <param name="CommonVars">Container for common variables.</param>
		internal CtxScanOperations(CtxBusinessLogicEvents Events, CommonOperationsVariables CommonVars)
			: base(Events, CommonVars)
		{
			// The constructor only sets defaults and builds guards and actions; engines and states
			// wait for InitializeOperations.
			moveTask = TaskEngine.Task.None;
			_prescanScannerName = "";
			_prescanBitMode = SCANBITMODE.SCANMODE_24BIT;

			scanGuards = new ScanGuards(this, CommonOperationsVars);
			scanActions = new ScanActions(this, CommonOperationsVars, events);
		}

        /// <summary>
        /// Cleans up.
        /// </summary>
        internal override void Close()
        {
            // Engines may be null if InitializeOperations never ran; the state objects below are
            // closed without such a check.
            if (_prescanTE != null)
            {
                _prescanTE.Close();
            }
            if (_finalTE != null)
            {
                _finalTE.Close();
            }
            foreach (TaskEngine te in _detailScans)
            {
                if (te != null)
                {
                    te.Close();
                }
            }

            scanEmptyState.Close();
            movingOriginalState.Close();
            batchProcessingScan.Close();
            prescanning.Close();
            prescanEdit.Close();
            detailEdit.Close();
            detailScanning.Close();
            finalScanning.Close();
            analysingPrescan.Close();
            scanGuards.Close();
            scanActions.Close();

            // Unhooks the change handler only from parameter sets that were actually created
            // lazily.
            if (_theScanParams != null)
            {
                _theScanParams.ParamChanged -= OnScanCopyTaskParamChanged;
            }
            if (_theBatchParams != null)
            {
                _theBatchParams.ParamChanged -= OnScanCopyTaskParamChanged;
            }
            if (m_destinationParams != null) {
                m_destinationParams.ParamChanged -= OnScanCopyTaskParamChanged;
            }
            if (m_originalParams != null)
            {
                m_originalParams.ParamChanged -= OnScanCopyTaskParamChanged;
            }
            if (m_regionParams != null)
            {
                m_regionParams.ParamChanged -= OnScanCopyTaskParamChanged;
            }
            base.Close();
        }

		/// <summary>
		/// Initializes the operations.
		/// </summary>
		internal void InitializeOperations()
		{
			using (new LogRegion())
			{
				// A second call throws instead of replacing engines that are already open.
				if (_prescanTE != null || _finalTE != null)
				{
					throw new InvalidOperationException("The operation is not supported at this point.");
				}

				// Create & open prescanTE, finalTE
				_prescanTE = new TaskEngine();
				_prescanTE.NotifyTEErrorMessageHandler += new TaskEngine.ErrorMessageHandler(TEErrorMessageHandler);
				// Detection results are bound to the prescan engine, so analysis always works on
				// prescan data.
				m_detection = new CtxDetectionResults(_prescanTE);
				_prescanTE.TaskComplete += new EventHandler<TaskEngine.TaskCompleteEventArgs>(prescanTE_TaskCompleted);

				_finalTE = new TaskEngine();
				_finalTE.NotifyTEErrorMessageHandler += new TaskEngine.ErrorMessageHandler(TEErrorMessageHandler);
				_finalTE.TaskComplete += new EventHandler<TaskEngine.TaskCompleteEventArgs
>(finalTE_TaskCompleted);

				// Both opens are asynchronous and finish in the TaskCompleted handlers with
				// Task.Initialized.
				_prescanTE.OpenAsync(TaskEngine.Task.ScanToDataManager);
				_finalTE.OpenAsync(TaskEngine.Task.ScanToFile);

				// Create statemachine and states
				scanEmptyState = new ScanEmpty(this, CommonOperationsVars, events);
				movingOriginalState = new MovingOriginal(this, CommonOperationsVars, events);
				batchProcessingScan = new BatchProcessingScan(this, CommonOperationsVars, events);
				prescanning = new Prescanning(this, CommonOperationsVars, events);
				prescanEdit = new PrescanEdit(this, CommonOperationsVars, events);
				detailEdit = new DetailEdit(this, CommonOperationsVars, events);
				detailScanning = new DetailScanning(this, CommonOperationsVars, events);
				finalScanning = new FinalScanning(this, CommonOperationsVars, events);
				analysingPrescan = new AnalysingPrescan(this, CommonOperationsVars, events);
			}
		}


		/// <summary>
		/// Prescan task engine.
		/// </summary>
        internal TaskEngine PrescanTE
        {
            get
            {
                if (this._prescanTE == null)
                {
                    using (new LogRegion())
                    {
                    }
                }
                // Polls every 100 ms until the asynchronous open completes, blocking the caller
                // with no timeout.
                while (!this._prescanTE.IsOpen)
                {
                    System.Threading.Thread.Sleep(100);
                }
                return this._prescanTE;
            }
        }

        /// <summary>
		/// Final task engine.
		/// </summary>
		internal TaskEngine FinalTE
		{
			get
			{
				if (this._finalTE == null)
				{
					using (new LogRegion())
					{
					}
				}
				while (!this._finalTE.IsOpen)
				{
					System.Threading.Thread.Sleep(100);
				}
				return this._finalTE;
			}
        }

        /// <summary>
        /// Detail engines in 1-based order as CurrentDetail sees them; a removed engine is closed
        /// and taken out, and later entries shift down.
        /// </summary>
        internal Collection<TaskEngine> _detailScans = new Collection<TaskEngine>();
        /// <summary>
        /// Detail task engine.
        /// </summary>
        internal TaskEngine DetailTE
        {
            get
            {
                // A CurrentDetail past the end opens and appends a new engine, which becomes
                // detail number Count. The engine gets a smaller data buffer and the prescan
                // engine's scanner.
                if (this.CurrentDetail > this._detailScans.Count)
                {
                    using (new LogRegion())
                    {
                        this._detailTE = new TaskEngine();
                        this._detailTE.NotifyTEErrorMessageHandler += new TaskEngine.ErrorMessageHandler(TEErrorMessageHandler);
                        this._detailTE.TaskComplete += new EventHandler<TaskEngine.TaskCompleteEventArgs
>(detailTE_TaskCompleted);
                        this._detailTE.Open(TaskEngine.Task.ScanToDataManager);

                        this._detailScans.Add(this._detailTE);

                        this._detailTE.SetProperty("ctxScannerProp_propMaxScanDataBuffer", 8);

                        string scannerName = (string)this.PrescanTE.GetProperty("ctxScannerProp_propScanner");
                        this._detailTE.SetProperty("ctxScannerProp_propScanner", scannerName);
                    }
                }
                else
                {
                    this._detailTE = this._detailScans[this.CurrentDetail - 1];
                }
                return this._detailTE;
            }
        }
    }
}
