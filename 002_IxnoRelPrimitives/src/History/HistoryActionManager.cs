using System;
using System.Collections.Generic;
using System.Globalization;
using GalretiaLog;

namespace IxnoRel.Primitives.History
{
    /// <summary>
    /// HistoryActionManagerEventArgs/Delagate/Event
    /// fired on the change in history
    /// </summary>
    #region HistoryActionManager Event Args
    public class HistoryEventArgs : EventArgs
    {
        public HistoryEventArgs(String text, int id)
        {
            Text = text;
            ID = id;
        }

        public String Text { get; private set; }
        public int ID { get; private set; }
    }
    #endregion

    /// <summary>
    /// Stores Undo/Redo history. Each History command(ICommand) handles Undo/redo internally
    /// The individual History command will be responsible to undo/Redo its action, 
    /// you need to simple use AddAndExecuteCommand(Command) to add the command or Undo()/Redo(). 
    /// </summary>
    public class HistoryActionManager
    {
        /// <summary>
        /// static member for Singleton creation.
        /// </summary>
        static readonly HistoryActionManager instance = new HistoryActionManager();

        /// <summary>
        /// Will be used by not undoable Entities (e.g Renderer) to see, they are actually part of a group
        /// </summary>
        public const int HistoryGroupId = 19;

        /// <summary>
        /// Internal flag used to avoid recursive calls
        /// </summary>
        bool _bInCall;

        /// <summary>
        /// Internal list used to hold the undo part of commands that were executed.
        /// </summary>
        readonly List<HistoryAction> undoStack = new List<HistoryAction>();

        /// <summary>
        /// Internal list used to hold redo part of commands that were Undone.
        /// </summary>
        List<HistoryAction> redoStack = new List<HistoryAction>();

        private HistoryActionManager()
        {
            MaxHistoryActions = 100;
            HistoryActions = new List<HistoryAction>();
            HistoryEnabled = true;
            AddNextToHistory = true;
        }

        ////////////Singelton Implementation
        #region Singelton implementation
        /// <summary>
        /// Gets the global instance of HistoryActionManager
        /// </summary>
        public static HistoryActionManager Instance
        {
            get { return instance; }
        }
        #endregion

        /// <summary>
        /// List of HistoryAction currently collected (before submitting them to history)
        /// </summary>
        public List<HistoryAction> HistoryActions { get; private set; }

        private void ClearHistoryActions()
        {
            HistoryActions.Clear();
        }

        /// <summary>
        /// If there are sone HistoryActions, this will do them all (and puts submit to history if wanted). 
        /// </summary>
        /// <param name="bUseHistory">if true put it to History</param>
        public void SubmitHistoryActions(bool bUseHistory)
        {
            // only something to do if there are any HistoryActions
            if (HistoryActions.Count > 0)
            {
                // The same list is passed twice, then cleared on the next line, so the compound
                // action must copy the items it needs before ClearHistoryActions runs.
                var groupAction = new CompoundHistoryAction(HistoryActions, HistoryActions, HistoryGroupId);

                ClearHistoryActions();

                // Put it in the history, if wanted
                if (bUseHistory)
                {
                    // With history on, the group goes through AddAndExecuteCmd and can be undone
                    // as one step under HistoryGroupId.
                    Instance.AddAndExecuteCmd(groupAction);
                }
                else // or do it without in History
                {
                    groupAction.DoCmd();
                }
            }
        }

        /// <summary>
        /// Maximum numbers of HistoryActions that will stored. Older will be removed from list.
        /// </summary>
        public int MaxHistoryActions { get; set; }

        // Set if something is changed. Just sends some info.
        //  does not happen during an undo or redo...
        public event EventHandler<HistoryEventArgs> HistoryChanging;

        protected void FireHistoryChanging(String text, int id)
        {
            HistoryChanging?.Invoke(this, new HistoryEventArgs(text, id));
        }

        // Fired if something is changed -> for listening to
        public event EventHandler<HistoryEventArgs> HistoryChanged;

        protected void FireHistoryChanged(String text, int id)
        {
            HistoryChanged?.Invoke(this, new HistoryEventArgs(text, id));
        }

        // fired when an Apply is wrapping its items.
        // at least ApplyDevLink need to know this.
        public event EventHandler ApplyingHistoryGroupBegin;
        internal void FireApplyingHistoryGroupBegin()
        {
            ApplyingHistoryGroupBegin?.Invoke(this, null);
        }

        public event EventHandler ApplyingHistoryGroupEnd;
        internal void FireApplyingHistoryGroupEnd()
        {
            ApplyingHistoryGroupEnd?.Invoke(this, null);
        }

        /// <summary>
        /// Gets if Undo is possible or not.
        /// </summary>
        public bool UndoEnabled
        {
            // True while at least one command can be undone; the newest sits at the end of the
            // list.
            get { return (undoStack.Count > 0 ? true : false); }
        }

        /// <summary>
        /// Gets if Redo is possible or not.
        /// </summary>
        public bool RedoEnabled
        {
            get { return redoStack.Count > 0 ? true : false; }
        }

        /// <summary>
        /// Gets or sets the flag for Undo Redo. By turning off you can
        /// keep the Enitire application's history but 
        /// stop putting new enteries to the history.
        /// </summary>
        public bool HistoryEnabled { get; set; }

        /// <summary>
        /// WhileCaptureCommand events only 1 entry should go into history.
        /// All previous 'CaptureMoved' etc need to be removed
        /// </summary>
        /// <remarks>This might be not of generic value, as it directly effects the history-stack</remarks>
        public bool AddNextToHistory { get; set; }

        /// <summary>
        /// Redo a specific number of steps
        /// </summary>
        /// <param name="levels">number of step to redo.</param>
        public void Redo(int levels)
        {
            // A Redo issued from inside a running Undo, Redo or AddAndExecuteCmd is ignored rather
            // than nested.
            if (_bInCall)
                return;

            _bInCall = true;
            using (new LogRegion())
            {
                // just for debugging. tells the number of the levels
                Log.WriteLine(Log.Level.Debug, string.Format(CultureInfo.InvariantCulture, "\n---- Redo {0} levels ", levels));

                // Asking for more levels than are stored just stops changing anything once the
                // redo list is empty.
                for (int i = 0; i < levels; ++i)
                {
                    if (redoStack.Count > 0)
                    {
                        // The redo list keeps the next command to redo at index 0, because Undo
                        // inserts there.
                        HistoryAction cmd = redoStack[0];
                        FireHistoryChanging("Redo", cmd.ID);
                        // The command runs before it is moved, so if DoCmd throws it stays on the
                        // redo list; _bInCall is then not reset.
                        cmd.DoCmd();
                        redoStack.RemoveAt(0);
                        undoStack.Add(cmd);

                        // Unlike Undo, the changed event carries the ID as text, not the operation
                        // name.
                        FireHistoryChanged(cmd.ID.ToString(), cmd.ID);
                    }
                }

                // just for debugging. dumps the undo and redo stack
                DumpStack();
            }
            _bInCall = false;
        }

        /// <summary>
        /// Undo a specific number of steps
        /// </summary>
        /// <param name="levels">number of step to undo.</param>
        public void Undo(int levels)
        {
            if (_bInCall)
                return;

            _bInCall = true;

            using (new LogRegion())
            {
                Log.WriteLine(Log.Level.Debug, string.Format(CultureInfo.InvariantCulture, "\n---- Undo {0} levels ", levels));

                for (int i = 0; i < levels; ++i)
                {
                    if (undoStack.Count > 0)
                    {
                        // The newest command is last in the undo list, so undo works from the end.
                        HistoryAction cmd = undoStack[undoStack.Count - 1];
                        FireHistoryChanging("Undo", cmd.ID);
                        cmd.UndoCmd();

                        undoStack.RemoveAt(undoStack.Count - 1);
                        // Inserting at 0 keeps the most recently undone command first for the next
                        // Redo.
                        redoStack.Insert(0, cmd);

                        FireHistoryChanged("Undo", cmd.ID);
                    }
                }

                // just for debugging. dumps the undo and redo stack
                DumpStack();
            }
            _bInCall = false;
        }

        /// <summary>
        /// Execute the command and add that command for Undo/Redo.
        /// </summary>
        /// <param name="command"> The command to add for Undo/Redo.</param>
        public void AddAndExecuteCmd(HistoryAction command)
        {
            if (_bInCall)
            {
                // A command added during an Undo, Redo or another add is still executed but not
                // recorded, and the flag is restored afterwards.
                AddNextToHistory = false;
            }

            using (new LogRegion("ID: " + command.ID.ToString()))
            {
                //If history is off we should not update the redo stack
                if (!(HistoryEnabled && AddNextToHistory))
                {
                    // Not recorded, so the undo and redo lists stay as they are; the flag only
                    // ever skips one command.
                    command.DoCmd();
                    AddNextToHistory = true;
                    return;
                }

                // Set only on the recording path, so commands executed by this command skip
                // history.
                _bInCall = true;

                //Do not add if history is disabled
                if (command.DoCmd())
                {
                    if (HistoryEnabled && AddNextToHistory)
                    {
                        FireHistoryChanging("AddAndExecuteCmd", command.ID);
                        // A new recorded command makes the undone branch unreachable, so all redo
                        // entries are dropped.
                        redoStack.Clear();
                        redoStack = new List<HistoryAction>();
                        undoStack.Add(command);

                        // remove old entries from history if its getting too big
                        if (MaxHistoryActions > 0 && undoStack.Count > MaxHistoryActions)
                        {
                            undoStack.RemoveAt(0);
                        }
                        FireHistoryChanged("AddAndExecuteCmd", command.ID);
                    }
                }
                else
                {
                    Log.WriteLine(Log.Level.Debug, "History, no change");
                }

                //Reset Add to history variable.
                AddNextToHistory = true;
            }
            _bInCall = false;
        }

        /// <summary>
        /// Clear the History 
        /// </summary>
        public void ClearHistory()
        {
            if (redoStack.Count > 0 || undoStack.Count > 0)
            {
                // The IDs 1 and 2 mark the before and after events of a clear, not command IDs.
                FireHistoryChanging("ClearHistory", 1);
                undoStack.Clear();
                redoStack.Clear();
                FireHistoryChanged("ClearHistory", 2);
            }
        }

        /// <summary>
        /// Clear the Redo stack, This function can be used to clear the redo frames.
        /// Needed to clear unwanted frames from the redo stack during the special Undo.
        /// </summary>
        public void ClearRedoStack()
        {
            if (redoStack.Count > 0)
            {
                FireHistoryChanging("ClearRedoStack", 1);
                redoStack.Clear();
                FireHistoryChanged("ClearRedoStack", 2);
            }
        }


        /// <summary>
        /// Printf current state of Undo/Redo stack
        /// </summary>
        public void DumpStack()
        {
            Log.WriteLine(Log.Level.Debug, string.Format(CultureInfo.InvariantCulture, "\n---- Undo has {0} level(s):", undoStack.Count));
    
            for (int i = 0; i < undoStack.Count; i++)
            {
                Log.WriteLine(Log.Level.Debug,
                     string.Format(CultureInfo.InvariantCulture, "      {0} : {1}",
                                     i,
                                     undoStack[undoStack.Count - i - 1].ToString())); //dumps the list in reverse order so that you can visualize the stack
            }

            // ok, start over with redo
            Log.WriteLine(Log.Level.Debug, string.Format(CultureInfo.InvariantCulture, "\n---- Redo has {0} level(s):", redoStack.Count));

            for (int i = 0; i < redoStack.Count; ++i)
            {
                // just debug
                Log.WriteLine(Log.Level.Debug, string.Format(CultureInfo.InvariantCulture, "      {0} : {1}", i, redoStack[i].ToString()));
            }
        }

        /// <summary>
        /// Gets the ID of the specific entry in the undo stack.
        /// </summary>
        /// <param name="entry"> The entry to get the ID from</param>
        public int GetIDOfUndoEntry(int entry)
        {
            if (undoStack.Count < entry)
            {
                return 0;
            }
            int i = undoStack.Count - entry;
            HistoryAction act = undoStack[i];
            return act.ID;
        }

        /// <summary>
        /// Removes the specific entry from the undo stack.
        /// (could be used e.g for removing entries older than a specific time)
        /// </summary>
        /// <param name="entry"> The position which stack entry to remove</param>
        public bool RemoveEntryFromUndoStack(int entry)
        {
            // Entry uses the same newest-first position as GetIDOfUndoEntry; with 5 entries, entry
            // 2 removes index 3.
            if (undoStack.Count < entry)
            {
                return false;
            }

            //Create a temporary list holding all the history actions except the one that should be removed
            List<HistoryAction> tempHistory = new List<HistoryAction>();
            for (int i = 0; i < undoStack.Count; i++)
            {
                HistoryAction act = undoStack[i];

                if (undoStack.Count - i != entry)
                {
                    tempHistory.Add(act);
                }
            }
            undoStack.Clear();

            for (int j = 0; j < tempHistory.Count; j++)
            {
                undoStack.Add(tempHistory[j]);
            }

            // Only the changed event is raised here, with no changing event before it.
            FireHistoryChanged("UndoStack updated", 3);
            return true;
        }

        /// <summary>
        /// Removes all entries in the undo stack with a specific action.
        /// </summary>
        /// <param name="id"> The method name to remove from undo stack.</param>
        public bool RemoveEntriesWithSpecificIDFromUndoStack<T>(T id)
        {
            // T must box to an int, such as an enum with int as its base type; other types throw
            // on the cast.
            return RemoveEntriesWithSpecificIDFromUndoStack((int)(object)id);
        }

        public bool RemoveEntriesWithSpecificIDFromUndoStack(int id)
        {
            // Returns true whenever the list was not empty, even if no entry had the ID.
            if (undoStack.Count < 1)
            {
                return false;
            }

            //Create a temporary list holding all the history actions except the one that should be removed
            List<HistoryAction> tempHistory = new List<HistoryAction>();
            for (int i = 0; i < undoStack.Count; i++)
            {
                HistoryAction act = undoStack[i];
                if (act.ID != id)
                {
                    tempHistory.Add(act);
                }
            }

            undoStack.Clear();

            for (int j = 0; j < tempHistory.Count; j++)
            {
                undoStack.Add(tempHistory[j]);
            }

            FireHistoryChanged("UndoStack updated", 4);
            return true;
        }

        /// <summary>
        /// Removes all entries in the redo stack with a specific action.
        /// </summary>
        /// <param name="id"> The method name to remove from the stack.</param>
        public bool RemoveEntriesWithSpecificIDFromRedoStack<T>(T id)
        {
            return RemoveEntriesWithSpecificIDFromRedoStack((int) (object)id);
        }

        public bool RemoveEntriesWithSpecificIDFromRedoStack(int id)
        {
            // Returns false only when the redo list is empty, not when nothing matched.
            if (redoStack.Count < 1)
            {
                return false;
            }

            List<HistoryAction> tempHistory = new List<HistoryAction>();
            for (int i = 0; i < redoStack.Count; i++)
            {
                HistoryAction act = redoStack[i];
                if (act.ID != id)
                {
                    tempHistory.Add(act);
                }
            }

            redoStack.Clear();

            for (int j = 0; j < tempHistory.Count; j++)
            {
                redoStack.Add(tempHistory[j]);
            }

            FireHistoryChanged("RedoStack updated", 5);
            return true;
        }
    }
}
