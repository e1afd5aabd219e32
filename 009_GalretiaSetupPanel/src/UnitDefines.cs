/*
 * Maps a measurement unit to the number of decimal places it is shown with and the step used to
 * change its values.
 */
using IxnoRel.Primitives;

namespace Galretia.SetupPanel
{
    public static class UnitDefines
    {
        public static int DecimalPlaces(unitType unit)
        {
            // Units not listed keep 1 place. Inch gives 2 places, so 1.25 is shown. Mm gives 1
            // place, for example 12.3. Pixels give 0 places, so values are whole numbers.
            int value = 1;

            switch (unit)
            {
                case unitType.mm:
                    value = 1;
                    break;

                case unitType.inch:
                    value = 2;
                    break;

                case unitType.pixels:
                    value = 0;
                    break;
            }

            return value;
        }

        /// <summary>
        /// Steps match the decimal places: 0.1 mm, 0.05 inch and whole steps for pixels; unlisted units
        /// use 0.1.
        /// </summary>
        public static decimal Increment(unitType unit)
        {
            decimal value = 0.1m;

            switch (unit)
            {
                case unitType.mm:
                    value = 0.1m;
                    break;

                case unitType.inch:
                    value = 0.05m;
                    break;

                case unitType.pixels:
                    value = 1;
                    break;
            }

            return value;
        }
    }
}
