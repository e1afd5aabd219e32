/*
 * Suppresses nested change notifications per instance. While FireParamChanged runs on an object, a
 * further call on that same object returns without notifying. Under the shared lock, such a call
 * can only come from the same thread, for example a handler that changes the value again.
 * Exceptions from handlers are logged with the id and forced flag and then swallowed. The flag is
 * cleared in finally, so a failed notification does not block later ones.
 */
using System;
using System.Globalization;

namespace IxnoRel.Settings.Item
{
    public abstract class AvoidNestingObservable : Observable
    {
        private bool inCall = false;
        protected override void FireParamChanged(PARAMETER_ID paramId, bool forced)
        {
            lock (thisLock)
            {
                if (inCall)
                    return;

                inCall = true;
                try
                {
                    base.FireParamChanged(paramId, forced);
                }
                catch (Exception e)
                {
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, string.Format(CultureInfo.InvariantCulture,
                        "Exception caught." + Environment.NewLine + "paramId: {0}" + Environment.NewLine +
                        "forced: {1}" + Environment.NewLine + "exception: {2}",
                        paramId, forced, e.Message), nameof(FireParamChanged));
                }
                finally
                {
                    inCall = false;
                }
            }
        }
    }
}
