/*
 * Maps the visible tab, together with whether Twain is off, to the function that tab runs. Scan
 * picks the free-edition or regular variant of scanning or Twain; Copy uses the regular Scan
 * function. Unknown values are logged and give Undefined.
 */
using IxnoRel.Features;
using GalretiaLog;

namespace IxnoRel.Settings
{
    public static class TaskTab
    {
        public enum Function
        {
            Undefined,
            Scan,
            ScanFree,
            File,
            Twain,
            TwainFree
        }

        /// <summary>
        /// Members start at 1, so default(Visible), which is 0, matches no case and ends in the
        /// Undefined path.
        /// </summary>
        public enum Visible
        {
            Scan = 1,
            Copy = 2,
            File = 3
        }

        public static Function GetTabFunction(Visible mode, bool twainOff)
        {
            switch (mode)
            {
                case Visible.Scan:
                    if (twainOff)
                    {
                        return ProductInformation.UseFreeEditionUI() ? Function.ScanFree : Function.Scan;
                    }
                    else
                    {
                        return ProductInformation.UseFreeEditionUI() ? Function.TwainFree : Function.Twain;
                    }
                case Visible.Copy:
                    return Function.Scan;
                case Visible.File:
                    return Function.File;
            }

            Log.WriteLine(Log.Level.Error, string.Format("Unknown state mode ({0}).", mode));

            return Function.Undefined;
        }
    }
}
