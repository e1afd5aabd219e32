/*
 * Returns the localized name for inch, mm or cm; any other value leaves the switch and gets the
 * literal "UnknownUnit".
 */
using IxnoRel.Primitives;

namespace IxnoRel.Settings.ExtensionMethods
{
  public static class unitTypeExtensions
  {
    public static string Text(this unitType unit)
    {
      switch (unit)
      {
        case unitType.inch: return Properties.Resource.Unit_inch;
        case unitType.mm: return Properties.Resource.Unit_mm;
        case unitType.cm: return Properties.Resource.Unit_cm;
      }
      return "UnknownUnit";
    }
  }
}
