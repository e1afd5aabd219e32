// ReSharper disable InconsistentNaming

namespace IxnoRel.Primitives
{
    /// <summary>
    /// A rectangle stored internally in inches and read or written in the current display unit of
    /// the supplied GalretiaUnits, so values keep their physical size when the unit changes.
    /// </summary>
    public class UnitRectangle
    {
        private readonly GalretiaUnits galretiaUnits;
        /// <summary>
        /// For example, with mm current, setting Left to 25.4 stores 1; after switching to cm, Left
        /// reads 2.54.
        /// </summary>
        private readonly unitType internalUnit = unitType.inch;
        
        private double left;
        private double top;
        private double width;
        private double length;

        public UnitRectangle(GalretiaUnits galretiaUnits)
        {
            // The units object must not be null. Its own dpi is used when the current unit is
            // pixels.
            this.galretiaUnits = galretiaUnits;
        }

        public double Left
        {
            get => ToCurrentUnit(left);
            set => left = ToInternalUnit(value);
        }
        public double Top
        {
            get => ToCurrentUnit(top);
            set => top = ToInternalUnit(value);
        }
        public double Width
        {
            get => ToCurrentUnit(width);
            set => width = ToInternalUnit(value);
        }
        public double Length
        {
            get => ToCurrentUnit(length);
            set => length = ToInternalUnit(value);
        }

        private double ToCurrentUnit(double input)
        {
            return galretiaUnits.ConvertToCurrent(input, internalUnit);
        }

        private double ToInternalUnit(double input)
        {
            return galretiaUnits.ConvertFromCurrent(input, internalUnit);
        }
    }
}
