using System;
using System.Globalization;
using System.Threading;

namespace TELSALIA.Logic.OS
{
    /// <summary>
    /// The cultures the program works with: the one of the system (numbers typed by the user) and
    /// the one of the user interface (the language chosen for the program).
    /// </summary>
    public static class Culture
    {
        /// <summary>
        /// The culture of the system, as it was when the program started.
        /// </summary>
        public static CultureInfo OSCulture { get; private set; } = CultureInfo.CurrentCulture;

        /// <summary>
        /// The language of the user interface; Set takes it from the current thread.
        /// </summary>
        public static CultureInfo UICulture { get; private set; } = CultureInfo.CurrentUICulture;

        /// <summary>
        /// Takes the UI culture of the current thread as the program's UI culture, also for the
        /// threads started later.
        /// </summary>
        public static void Set()
        {
            UICulture = Thread.CurrentThread.CurrentUICulture;
            CultureInfo.DefaultThreadCurrentUICulture = UICulture;
        }

        /// <summary>
        /// Runs the function with the invariant culture, so numbers and dates written to or read
        /// from files look the same on every system.
        /// </summary>
        public static T AsNeutral<T>(Func<T> function)
        {
            var thread = Thread.CurrentThread;
            var culture = thread.CurrentCulture;
            try
            {
                thread.CurrentCulture = CultureInfo.InvariantCulture;
                return function();
            }
            finally
            {
                thread.CurrentCulture = culture;
            }
        }

        public static void AsNeutral(Action action)
        {
            AsNeutral(() => { action(); return true; });
        }
    }
}
