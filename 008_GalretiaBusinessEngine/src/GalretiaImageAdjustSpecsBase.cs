/*
 * Abstract base for setup objects tied to the task engine's ImageAdjust properties. It keeps the
 * generic property access of GalretiaBaseSpecs and adds one PropertyRange holder per adjustable
 * numeric setting. The engine and property filter go straight to the base constructor. Each range
 * is created empty at construction, and nothing in this class writes to them afterwards.
 */
using CTXPROPERTYINTERFACESCOMPLib;

using Galretia.BusinessEngine.ColorWrapper;
using Galretia.BusinessEngine.TaskEngineWrapper;

namespace Galretia.BusinessEngine
{
  /// <summary>
  /// Ths class encapsulates the services for examining and changing the properties which
  /// are connected with the setup data structure ImageAdjust in the task engine.
  /// </summary>
  public abstract class GalretiaImageAdjustSpecsBase :GalretiaBaseSpecs
  {
    //----------------------- attributes ------------------------------
    internal PropertyRange<int> BrightnessRange = new PropertyRange<int>();
    internal PropertyRange<int> ContrastRange = new PropertyRange<int>();
    /// <summary>
    /// GammaRange and UnsharpRadiusRange hold double, and every other range here holds int, so code
    /// that reads or fills a range must use the matching type argument.
    /// </summary>
    internal PropertyRange<double> GammaRange = new PropertyRange<double>();
    internal PropertyRange<int> WhitePointRange = new PropertyRange<int>();
    internal PropertyRange<int> BlackPointRange = new PropertyRange<int>();
    internal PropertyRange<int> EnhanceWhiteRange = new PropertyRange<int>();
    internal PropertyRange<int> EnhanceBlackRange = new PropertyRange<int>();
    internal PropertyRange<double> UnsharpRadiusRange = new PropertyRange<double>();
    internal PropertyRange<int> UnsharpIntensityRange = new PropertyRange<int>();
    internal PropertyRange<int> UnsharpThresholdRange = new PropertyRange<int>();
    internal PropertyRange<int> SmoothenRange = new PropertyRange<int>();
    internal PropertyRange<int> SaturationRange = new PropertyRange<int>();
    internal PropertyRange<int> BwThresholdRange = new PropertyRange<int>();
    internal PropertyRange<int> BwAdaptiveLevelRange = new PropertyRange<int>();
    internal PropertyRange<int> DespeckleRange = new PropertyRange<int>();
    internal PropertyRange<int> HolefillRange = new PropertyRange<int>();

    //----------------------- operations ------------------------------

    protected GalretiaImageAdjustSpecsBase(TaskEngine newTE, string propertyFilter)
      : base(newTE, propertyFilter)
    {
    }
  }
}
