/*
 * Holds four integer page margins in declared order (left, top, right, bottom) with sequential
 * layout for interop. It provides an all-zero default and a check that treats all-zero margins as
 * disabled.
 */
using System.Runtime.InteropServices;

namespace TELSALIA.Logic.TaskWrapper.Filter
{
    /// <summary>
    /// Options that describe how the filter printer should handle the page margins.
    /// </summary>
    [StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet=CharSet.Unicode)]
    public struct FilterPrinterMarginsOptions
    {
        #region Public Properties

        /// <summary>
        /// Builds a new all-zero value on each read, so IsDisabled on it returns true.
        /// </summary>
        public static FilterPrinterMarginsOptions Default
        {
            get
            {
                var options = new FilterPrinterMarginsOptions
                {
                    left = 0,
                    top = 0,
                    right = 0,
                    bottom = 0
                };

                return options;
            }
        }

        #endregion

        #region Public Fields

        public int left;
        public int top;
        public int right;
        public int bottom;

        #endregion

        #region Public Methods

        /// <summary>
        /// True only when all four margins are zero; any single nonzero margin, negative included,
        /// makes this false.
        /// </summary>
        public bool IsDisabled()
        {
            return left == 0 && top == 0 && right == 0 && bottom == 0;
        }

        #endregion

    }
}
