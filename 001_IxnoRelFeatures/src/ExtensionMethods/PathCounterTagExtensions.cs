/*
 * Builds a counter description from the digit count and the number zero-padded to that width: 3
 * digits and 7 give "007".
 */
using TELSALIA.Logic.IO.FileSystem;

namespace IxnoRel.Features.ExtensionMethods
{
  public static class PathCounterTagExtensions
  {
    public static string Description(this PathCounterTag counterTag)
    {
      return string.Format(Properties.Resource.FilePatternFormat_FieldCounter, counterTag.Digits.ToString(), counterTag.Number.ToString($"D{counterTag.Digits}"));
    }
  }
}
