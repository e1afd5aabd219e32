/*
 * Holds a property's minimum, maximum and increment. GetPropertyRange fills them from an
 * IBasePropertyInterface. When the property is not supported, the earlier values are left
 * unchanged.
 */
namespace IxnoRel.TaskEngine.PropertyInterface
{
    public class PropertyRange<T> : IPropertyRange<T>
    {
        public T Min { get; internal set; }
        public T Max { get; internal set; }

        /// <summary>Increment</summary>
        public T Inc { get; internal set; }

        public void GetPropertyRange(IBasePropertyInterface property, string name)
        {
            if (property.IsSupported(name))
            {
                T min;
                T max;
                T inc;
                property.GetRange(name, out min, out max, out inc);

                Min = min;
                Max = max;
                Inc = inc;
            }
        }
    }
}
