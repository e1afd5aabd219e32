/*
 * Defines named input/output formats. The size format stores width and length in inchDiv1200 and
 * converts them on every property access to or from GalretiaUnits.CurrentUnits, so a change of
 * display units never alters the stored size. Construction takes an explicit unit for the incoming
 * numbers. Copying transfers the stored values directly.
 */
using VelnoTia;
using System;
using System.Text;

namespace Galretia.BusinessEngine
{
    public abstract class InputOutputFormatBase
    {
        public readonly string Name;

        protected InputOutputFormatBase(string name)
        {
            Name = name;
        }

        protected InputOutputFormatBase(InputOutputFormatBase copy)
        {
            Name = copy.Name;
        }
    }

    public class InputOutputFormatSize : InputOutputFormatBase
    {
        public readonly PAPERSERIES PaperSerie;

        /// <summary>
        /// The name is exposed through SizeMethod, which only this assembly may change.
        /// </summary>
        SIZEMETHOD sizeMethod;
        /// <summary>
        /// Always held in inchDiv1200, whatever unit the caller used.
        /// </summary>
        double width;
        double length;

        public InputOutputFormatSize(string name, PAPERSERIES paperSerie, SIZEMETHOD sizeMethod,
            double width, double length, GalretiaUnits.unitType units)
            : base(name)
        {
            PaperSerie = paperSerie;
            this.sizeMethod = sizeMethod;
            // The caller's unit is used here, not CurrentUnits, so a size given in a fixed unit is
            // stored correctly whatever the display setting.
            WidthSet(width, units);
            LengthSet(length, units);
        }
        internal InputOutputFormatSize(InputOutputFormatSize copy)
            : base(copy)
        {
            PaperSerie = copy.PaperSerie;
            sizeMethod = copy.sizeMethod;
            // Raw stored values are copied, so the copy cannot drift through a round-trip
            // conversion.
            width = copy.width;
            length = copy.length;
        }

        public SIZEMETHOD SizeMethod
        {
            get
            {
                return sizeMethod;
            }
            internal set
            {
                sizeMethod = value;
            }
        }

        public double Width
        {
            get
            {
                // Converted on each read, so the same instance reports different numbers after the
                // display units change.
                return GalretiaUnits.Convert(width, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits);
            }
            internal set
            {
                // The assigned value is taken to be in CurrentUnits at the moment of assignment.
                width = GalretiaUnits.Convert(value, GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200);
            }
        }
        void WidthSet(double width, GalretiaUnits.unitType unit)
        {
            this.width = GalretiaUnits.Convert(width, unit, GalretiaUnits.unitType.inchDiv1200);
        }
        public double Length
        {
            get { return GalretiaUnits.Convert(length, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits); }
            // Mirrors Width: reads convert out of storage and writes convert in, with writes
            // limited to this assembly.
            internal set { length = GalretiaUnits.Convert(value, GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200); }
        }
        void LengthSet(double length, GalretiaUnits.unitType unit)
        {
            this.length = GalretiaUnits.Convert(length, unit, GalretiaUnits.unitType.inchDiv1200);
        }
    }
}
