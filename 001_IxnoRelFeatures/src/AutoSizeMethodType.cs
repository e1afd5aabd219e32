/*
 * Five int-backed values, with Software at zero and the rest numbered one to four.
 */
namespace IxnoRel.Features
{
  public enum AutoSizeMethodType : int
  {
    Software = 0,
    SnapToIsoA,
    SnapToIsoB,
    SnapToAnsi,
    SnapToArch
  }
}
