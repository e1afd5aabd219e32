/*
 * Converts lengths between inch/1200, inch, mm, cm and pixels, and notifies listeners when the
 * display unit changes. The display unit is one static value shared by the three instances Scan,
 * ScanEdit and File. Each instance keeps its own dpi, which is used only for pixel conversion.
 * Setting CurrentUnits raises UnitsChanged on all three instances with history recording switched
 * off. Changing an instance's dpi raises only that instance's event, and only while pixels are the
 * current unit.
 */
namespace IxnoRel.Primitives
{
    public class GalretiaUnits
    {
        private static readonly GalretiaUnits scan = new GalretiaUnits();
        private static readonly GalretiaUnits scanEdit = new GalretiaUnits();
        private static readonly GalretiaUnits file = new GalretiaUnits();

        /// <summary>
        /// Shared by every instance; starts as millimetres.
        /// </summary>
        private static unitType currentUnits = unitType.mm;

        private int currentDpi = 100;

        //Constructors
        private GalretiaUnits()
        {
        }

        //Get units objects
        public static GalretiaUnits Scan => scan;

        public static GalretiaUnits ScanEdit => scanEdit;

        public static GalretiaUnits File => file;

        public event UnitsChangedHandler UnitsChanged;

        private void FireUnitsChanged()
        {
            if (UnitsChanged != null)
            {
                UnitsChanged.Invoke();
            }
        }

        //Get/Set current dpi
        public int CurrentDpi
        {
            get => currentDpi;
            set
            {
                currentDpi = value;
                if (CurrentUnits == unitType.pixels)
                {
                    FireUnitsChanged(); //if current unit are pixels rase units change to update view. 
                }
            }
        }

        //Get/Set current units
        public static unitType CurrentUnits
        {
            get => currentUnits;
            set
            {
                // History is switched off while listeners react, so their updates are not recorded
                // as history actions. The previous setting is then restored rather than forced
                // back on.
                var historyEnabled = History.HistoryActionManager.Instance.HistoryEnabled;
                History.HistoryActionManager.Instance.HistoryEnabled = false;
                currentUnits = value;
                Scan.FireUnitsChanged();
                ScanEdit.FireUnitsChanged();
                File.FireUnitsChanged();
                IxnoRel.Primitives.History.HistoryActionManager.Instance.HistoryEnabled = historyEnabled;
            }
        }

        //Convert units
        public double ConvertToCurrent(double val, unitType fromUnits)
        {
            return Convert(val, fromUnits, CurrentUnits, currentDpi);
        }

        //Convert units
        public double ConvertFromCurrent(double val, unitType toUnits)
        {
            return Convert(val, CurrentUnits, toUnits, currentDpi);
        }

        //Convert units
        public double Convert(double val, unitType fromUnit, unitType toUnit)
        {
            return Convert(val, fromUnit, toUnit, currentDpi);
        }

        //Convert units
        public static double Convert(double val, unitType fromUnit, unitType toUnit, int dpi)
        {
            // Both units are scaled to inch/1200 and then divided. For example, 10 mm to inch
            // gives 10 × (1200/25.4) / 1200 ≈ 0.3937. An unknown unit yields NaN.
            return val * Inch1200Factor(fromUnit, dpi) / Inch1200Factor(toUnit, dpi);
        }

        //Convert from unit. returns the "inch/1200" format value to "x" format value. 
        private static double Inch1200Factor(unitType unit, int dpi)
        {
            // Returns the number of inch/1200 steps in one unit. For example, a millimetre is
            // 1200/25.4 ≈ 47.24, and a pixel at 300 dpi is 4. A dpi of 0 gives positive infinity.
            switch (unit)
            {
                case unitType.inchDiv1200:
                    return 1;
                case unitType.inch:
                    return 1200;
                case unitType.mm:
                    return 1200 / 25.4;
                case unitType.cm:
                    return 1200 / 25.4 * 10;
                case unitType.pixels:
                    return 1200.0 / dpi;
                default:
                    return double.NaN;
            }
        }

        public delegate void UnitsChangedHandler();
    }
}
