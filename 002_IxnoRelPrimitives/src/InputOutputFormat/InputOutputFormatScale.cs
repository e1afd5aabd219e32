/*
 * A named format that pairs a scale factor with an auto-scale flag. The copy constructor copies
 * both along with the name, and both remain settable afterwards.
 */
namespace IxnoRel.Primitives.InputOutputFormat
{
    public class InputOutputFormatScale : InputOutputFormatBase
    {
        public InputOutputFormatScale(string name, double scale, bool autoScale) : base(name)
        {
            Scale = scale;
            AutoScale = autoScale;
        }
        
        public InputOutputFormatScale(InputOutputFormatScale copy) : base(copy)
        {
            Scale = copy.Scale;
            AutoScale = copy.AutoScale;
        }

        public double Scale { get; set; }

        public bool AutoScale { get; set; }
    }
}
