/*
 * Abstract base that adds public PropertyRange fields for image adjustment settings to a
 * BasePropertyInterface with a given prefix. Each field starts as a freshly constructed
 * PropertyRange, and nothing here fills it, so its contents come from whatever code assigns it
 * later.
 */
namespace IxnoRel.TaskEngine.PropertyInterface
{
    public abstract class ImageAdjustmentPropertyInterface : BasePropertyInterface
    {
        public PropertyRange<int> BrightnessRange = new PropertyRange<int>();
        public PropertyRange<int> ContrastRange = new PropertyRange<int>();
        /// <summary>
        /// Gamma and unsharp radius use double ranges; the other settings use int.
        /// </summary>
        public PropertyRange<double> GammaRange = new PropertyRange<double>();
        public PropertyRange<int> WhitePointRange = new PropertyRange<int>();
        public PropertyRange<int> BlackPointRange = new PropertyRange<int>();
        public PropertyRange<int> EnhanceWhiteRange = new PropertyRange<int>();
        public PropertyRange<int> EnhanceBlackRange = new PropertyRange<int>();
        public PropertyRange<double> UnsharpRadiusRange = new PropertyRange<double>();
        public PropertyRange<int> UnsharpIntensityRange = new PropertyRange<int>();
        public PropertyRange<int> UnsharpThresholdRange = new PropertyRange<int>();
        public PropertyRange<int> SmoothenRange = new PropertyRange<int>();
        public PropertyRange<int> SaturationRange = new PropertyRange<int>();
        public PropertyRange<int> BwThresholdRange = new PropertyRange<int>();
        public PropertyRange<int> BwAdaptiveLevelRange = new PropertyRange<int>();
        public PropertyRange<int> DespeckleRange = new PropertyRange<int>();
        public PropertyRange<int> HolefillRange = new PropertyRange<int>();
        public PropertyRange<int> BwAdaptiveLevel2012Range = new PropertyRange<int>();

        /// <summary>
        /// The base constructor throws unless the engine supports propertyFilter itself.
        /// </summary>
        protected ImageAdjustmentPropertyInterface(ManagedTaskEngine engine, string propertyFilter) : base(engine, propertyFilter)
        {
        }
    }
}
