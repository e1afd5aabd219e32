/*
 * Holds Min, Max and Inc, filled from a named property by GetPropertyRange.
 */
namespace IxnoRel.TaskEngine.Interfaces {
	public interface IPropertyRange<T> {
		T Inc { get;}
		T Max { get;}
		T Min { get;}
		void GetPropertyRange(IBasePropertyInterface property, string name);
	}
}
