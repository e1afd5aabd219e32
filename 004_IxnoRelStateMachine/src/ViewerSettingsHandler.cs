/*
 * Keeps a table of viewers keyed by their native handle and pushes one set of filter options to
 * every attached viewer. Attach and Detach change the table; UpdateSettings sets an ICC conversion
 * from the given input profile to sRGB with relative colorimetric intent, then calls each viewer's
 * set-filter function. All three take the same lock, so the table cannot change during an update.
 */
namespace IxnoRel.StateMachine
{
    using System;
    using System.Collections.Generic;
    using IxnoRel.Features.ColorManagement;
    using TELSALIA.Logic.TaskWrapper.Filter;
    using TELSALIA.Logic.TaskWrapper.Memory;

    /// <summary>
    /// Keep track of all viewers and update them to use the same Filter Options.
    /// </summary>
    public class ViewerSettingsHandler
    {
        #region Private Members
        private readonly object thisLock = new object();
        private readonly Dictionary<IntPtr, TELSALIA.Logic.TaskWrapper.Memory.ViewerChainFunctions> viewers = new Dictionary<IntPtr, TELSALIA.Logic.TaskWrapper.Memory.ViewerChainFunctions>();
        #endregion

        #region Public Methods
        public void Attach(ViewerChainFunctions functions)
        {
            lock (thisLock)
            {
                // Indexer assignment replaces an earlier viewer with the same handle instead of
                // throwing.
                viewers[functions.handle] = functions;
            }
        }

        public void Detach(IntPtr handle)
        {
            lock (thisLock)
            {
                // Removing a handle that is not attached does nothing.
                viewers.Remove(handle);
            }
        }
        #endregion

        #region Internal Methods
        internal void UpdateSettings(FilterCollectionOptions filterOptions, string inputIcc)
        {
            lock (this.thisLock)
            {
                filterOptions.iccOptions.sourcePath = inputIcc;
                filterOptions.iccOptions.targetPath = GalretiaColorManagementInputIcc.IccSRGB;
                filterOptions.iccOptions.intent = IccRenderingIntentType.RELATIVE_COLORIMETRIC;

                // Viewer callbacks run while the lock is held, so Attach or Detach from another
                // thread waits until every viewer has been updated.
                foreach (var handle in viewers.Keys)
                {
                    var viewer = viewers[handle];
                    viewer.functionSetFilterOptions(viewer.handle, ref filterOptions);
                }
            }
        }
        #endregion
    }
}
