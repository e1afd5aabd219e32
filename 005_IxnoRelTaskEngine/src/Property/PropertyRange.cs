/*
 * Caches a property's minimum, maximum and increment read through IBasePropertyInterface.
 */
using IxnoRel.TaskEngine.Interfaces;

namespace IxnoRel.TaskEngine.Property
{
    public class PropertyRange<T> : IPropertyRange<T>
    {
        public T Min { get; internal set; }
        public T Max { get; internal set; }
        public T Inc { get; internal set; }

        public void GetPropertyRange(IBasePropertyInterface property, string name)
        {
            // An unsupported name leaves the old values in place; a supported name whose range
            // read fails sets all three to default(T).
            if (property.IsSupported(name))
            {
                T min, max, inc;
                property.GetRange(name, out min, out max, out inc);
                Min = min;
                Max = max;
                Inc = inc;
            }
        }
    }
}
