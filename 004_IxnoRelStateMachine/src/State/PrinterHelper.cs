/*
 * Adjusts a transfer for the printer's hardware margins. It either hands the left margin to the
 * printer interface as IncludedMargins or writes all four margins into the transfer options in
 * pixels. Printers without margin support leave everything untouched.
 */
using System;

using IxnoRel.Primitives;
using IxnoRel.TaskEngine.Interfaces;
using TELSALIA.Logic.TaskWrapper.TaskEngine;

namespace IxnoRel.StateMachine.State
{
    internal static class PrinterHelper
    {
        internal static void CompensateForPrinterMargins(ref TransferOptions options, bool fileMode, int dpi)
        {
            IPrinterPropertyInterface printerPropInterface = BusinessEngine.Instance.GeneralOperations.PrinterPropertyInterface;

            if (!printerPropInterface.IsMarginsSupported)
            {
                return; // Ignore margin compensation and hope driver works correctly.
            }

            // The included margin is cleared before the CompensateForMargins setting is read, so
            // turning compensation off also removes any value left from an earlier call.
            if (printerPropInterface.IsIncludedMarginsSupported)
            {
                printerPropInterface.IncludedMargins = 0; //Reset
            }

            if (!BusinessEngine.Instance.GeneralOperations.PrinterSettings.CompensateForMargins.Value)
            {
                return;
            }

            if (printerPropInterface.IsIncludedMarginsSupported)
            {
                // MarginLeft is given in unitType.inchDiv1200, converted to inches, and multiplied
                // by 72 to get points; for example, 300 becomes 0.25 inch and then 18. Only the
                // left margin is used on this path, and options stay unchanged.
                printerPropInterface.IncludedMargins = Convert.ToInt32(GalretiaUnits.Convert(printerPropInterface.MarginLeft, unitType.inchDiv1200, unitType.inch, dpi) * 72);
                return;
            }

            // Without included-margin support, each margin is converted to pixels at the given dpi
            // and stored in options, which reaches the caller through ref; for example, 300 at 600
            // dpi becomes 150.
            options.filterOptions.printerMarginOptions.left = Convert.ToInt32(GalretiaUnits.Convert(printerPropInterface.MarginLeft, unitType.inchDiv1200, unitType.pixels, dpi));
            options.filterOptions.printerMarginOptions.top = Convert.ToInt32(GalretiaUnits.Convert(printerPropInterface.MarginTop, unitType.inchDiv1200, unitType.pixels, dpi));
            options.filterOptions.printerMarginOptions.right = Convert.ToInt32(GalretiaUnits.Convert(printerPropInterface.MarginRight, unitType.inchDiv1200, unitType.pixels, dpi));
            options.filterOptions.printerMarginOptions.bottom = Convert.ToInt32(GalretiaUnits.Convert(printerPropInterface.MarginBottom, unitType.inchDiv1200, unitType.pixels, dpi));
        }
    }
}
