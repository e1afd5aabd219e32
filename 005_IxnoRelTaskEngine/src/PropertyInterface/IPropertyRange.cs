/*
 * Exposes read-only Min, Max and Inc of type T, plus a method taking a property source and a name.
 */
namespace IxnoRel.TaskEngine.PropertyInterface
{
    public interface IPropertyRange<T>
    {
        T Inc { get; }
        T Max { get; }
        T Min { get; }
        void GetPropertyRange(IBasePropertyInterface property, string name);
    }
}
