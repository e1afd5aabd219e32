// ReSharper disable InconsistentNaming

namespace IxnoRel.Primitives.InputOutputFormat
{
    /// <summary>
    /// The base for named format entries. The copy constructor takes the name from another format,
    /// and the name cannot change after construction.
    /// </summary>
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
}
