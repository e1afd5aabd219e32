/*
 * Nine int-backed values, with None at zero and the rest numbered one to eight.
 */
namespace IxnoRel.Features
{
  public enum DetectionType : int
  {
    None = 0,
    PickBlackPoint,
    PickWhitePoint,
    BWPoint,
    PickGrayBalance,
    BWLevel,
    Palette,
    Alignment,
    Histogram
  }
}
