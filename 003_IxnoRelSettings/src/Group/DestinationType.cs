/*
 * Lists output destinations, numbered explicitly from None (0) to Memory (5).
 */
namespace IxnoRel.Settings.Group
{
  public enum DestinationType
  {
    None = 0,
    Printer = 1,
    File = 2,
    Email = 3,
    Twain = 4,
    Memory = 5
  } // DestinationType
}
