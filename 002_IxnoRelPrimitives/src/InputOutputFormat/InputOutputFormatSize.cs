/*
 * A named paper size with a paper series and a size method. Width and length are stored in
 * inch/1200 and exposed in the shared current display unit through GalretiaUnits.Scan. Instances
 * sort by ordinal comparison of their names.
 */
using System;

namespace IxnoRel.Primitives.InputOutputFormat
{
    public class InputOutputFormatSize : InputOutputFormatBase, IComparable<InputOutputFormatSize>
    {
        public readonly PaperSeriesType PaperSerie;

        /// <summary>
        /// Sizes are stored in inch/1200 and always converted through GalretiaUnits.Scan, including
        /// its dpi for pixels.
        /// </summary>
        private double width;
        private double length;

        public InputOutputFormatSize(string name, PaperSeriesType paperSerie, SizeMethodType sizeMethod, double width, double length, unitType units) : base(name)
        {
            PaperSerie = paperSerie;
            SizeMethod = sizeMethod;
            // The constructor converts from the given unit, whereas the Width and Length setters
            // take values in the current display unit.
            WidthSet(width, units);
            LengthSet(length, units);
        }

        public InputOutputFormatSize(InputOutputFormatSize copy) : base(copy)
        {
            PaperSerie = copy.PaperSerie;
            SizeMethod = copy.SizeMethod;
            width = copy.width;
            length = copy.length;
        }

        public SizeMethodType SizeMethod { get; set; }

        public double Width
        {
            get => GalretiaUnits.Scan.ConvertToCurrent(width, unitType.inchDiv1200); 
            // A value keeps its physical size when the display unit changes. For example, set 210
            // while mm is current, switch to inch, and Width reads about 8.27.
            set => width = GalretiaUnits.Scan.ConvertFromCurrent(value, unitType.inchDiv1200);
        }

        private void WidthSet(double width, unitType unit)
        {
            this.width = GalretiaUnits.Scan.Convert(width, unit, unitType.inchDiv1200);
        }

        public double Length
        {
            get => GalretiaUnits.Scan.ConvertToCurrent(length, unitType.inchDiv1200);
            set => length = GalretiaUnits.Scan.ConvertFromCurrent(value, unitType.inchDiv1200);
        }

        private void LengthSet(double length, unitType unit)
        {
            this.length = GalretiaUnits.Scan.Convert(length, unit, unitType.inchDiv1200);
        }

        public override string ToString()
        {
            return Name;
        }

        public int CompareTo(InputOutputFormatSize other)
        {
            // The comparison is case-sensitive and culture-independent. The other size must not be
            // null, since its Name is read.
            return string.Compare(Name, other.Name, StringComparison.Ordinal);
        }
    }
}
