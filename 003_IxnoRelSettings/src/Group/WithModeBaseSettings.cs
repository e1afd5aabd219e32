/*
 * Abstract settings base that adds to CollectionBaseSettings a scan mode, a scan-mode-in-preset
 * parameter and a bit depth derived from the scan mode.
 */
using IxnoRel.Settings.Item;
using IxnoRel.TaskEngine;

namespace IxnoRel.Settings.Group
{
  public abstract class WithModeBaseSettings : CollectionBaseSettings
  {
    public EnumSetting<ScanModeType> ScanMode;
    protected CTParameter<bool> m_bScanModeInPreset = new CTParameter<bool>(PARAMETER_ID.SCAN_MODE_IN_PRESET);
    protected WithModeBaseSettings(string sectionSettings)
      : base(sectionSettings)
    {
    }

    /// <summary>
    /// Indicates whether the scanner should scan in 8-bit or 24-bit channel. 
    /// </summary>
    public ScanBitModeType ScanBitMode
    {
      get
      {
        // Every mode ordered below COLOR24BIT gives 8-bit; COLOR24BIT and each later value give
        // 24-bit.
        return ScanMode.Value < ScanModeType.COLOR24BIT ? ScanBitModeType.SCANMODE_8BIT : ScanBitModeType.SCANMODE_24BIT;
      }
    }
  }
}
