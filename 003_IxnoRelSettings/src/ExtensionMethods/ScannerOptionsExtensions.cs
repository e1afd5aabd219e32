/*
 * Copies the general scan settings into a scanner options struct that is passed by reference, so
 * the caller's own copy is changed in place.
 */
using IxnoRel.Settings.Group;
using IxnoRel.TaskEngine.Interfaces;
using TELSALIA.Logic.TaskWrapper.Scanner;
using static GalretiaLog.Log;

namespace IxnoRel.Settings.ExtensionMethods
{
  public static class ScannerOptionsExtensions
  {
    public static void ApplyGeneralScanSettings(this ref ScannerOptions options, ScannerSettings settings,
      IScannerPropertyInterface scanner)
    {
      // If a speed limit is stored for this scanner's connection, speed is set to 0 and
      // speedAbsolute takes the limit. The checked cast throws OverflowException for a limit
      // outside the int range instead of wrapping.
      if (settings.ScanSpeedLimits.ContainsKey(scanner.Connection))
      {
        options.speed = 0;
        options.speedAbsolute = checked((int)settings.ScanSpeedLimits[scanner.Connection].Value);
      }
      else
      {
        // With no limit for the connection, speed is set to 100 and speedAbsolute to 0.
        options.speed = 100;
        options.speedAbsolute = 0;
      }

      options.verticalAdjustmentFactor = settings.VerticalAdjustmentFactor.Value;
      options.horizontalAdjustmentFactor = settings.HorizontalAdjustmentFactor.Value;
    }
  }
}
