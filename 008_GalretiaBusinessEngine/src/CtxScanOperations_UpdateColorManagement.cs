/*
 * Configures color management on the final engine. Without an applicable profile it turns color
 * management off and passes the print media name. With a profile it sends the profile's media id
 * and then selects CLC or ICC mode, except that black-and-white scan modes turn color management
 * off.
 */
using System;
using Galretia.BusinessEngine.TaskEngineWrapper;

namespace Galretia.BusinessEngine
{
	public partial class CtxScanOperations : CtxOperationsBase
	{
		internal override void UpdateColorManagement(ref XmlProfileColorManagement profileColorManagement)
		{
			ParamsDestination destP = this.TheDestinationParams;
			CtxColorManagement theClrMan = this.TheColorManagement;
			CtxPrinterSpecs printerSpecs = this.PrinterSpecs;
			ParamsAdjustBase scanP = this.TheScannerParams;

			// UseColorManagement fills profileColorManagement by reference; the caller uses it
			// afterwards for the color balance.
			if (!UseColorManagement(destP, scanP, theClrMan, ref profileColorManagement))
			{
				FinalTE.SetProperty("ctxScannerProp_propColorManagementMode", "ColorManagementModeNone");
				if (printerSpecs.IsMediaNameSupported)
				{
					printerSpecs.MediaName = destP.PrintMediaName.Value;
				}
				return;
			}
			else
			{
				if (printerSpecs.IsMediaNameSupported)
				{
					printerSpecs.MediaNameVal = profileColorManagement.PrinterMediaId;
				}
				// Black-and-white modes have color management turned off even when a profile is
				// available.
				switch (scanP.ScanMode.Value)
				{
					case SCANMODE.BWTHRESHOLD:
					case SCANMODE.BWADAPTIVE:
						FinalTE.SetProperty("ctxScannerProp_propColorManagementMode", "ColorManagementModeNone");
						break;
					default:
						switch (destP.PrintColorManagementMode.Value)
						{
							case COLORMANAGEMENTMODE.CLC:
								FinalTE.SetProperty("ctxScannerProp_propColorManagementMode", "ColorManagementModeCLC");
								FinalTE.SetProperty("ctxScannerProp_propCLCCorrectMetamerisms", false);
								FinalTE.SetProperty("ctxScannerProp_propCLCFile", profileColorManagement.FilePath);
								if (FinalTE.IsPropertySupported("IMG_IO_P_INKLEVEL"))
								{
									// Ink level is converted from percent to a 0 to 255 scale, so
									// 80 becomes 80 * 255 / 100 = 204.
									FinalTE.SetProperty("IMG_IO_P_INKLEVEL",
										(profileColorManagement.InkLevel * 255 / 100));
								}
								return;
							case COLORMANAGEMENTMODE.ICC:
								FinalTE.SetProperty("ctxScannerProp_propColorManagementMode", "ColorManagementModeICC");
								string filesource = CtxColorManagementInputIcc.GetFileName(destP.PrintICCFileSource.Value);
								FinalTE.SetProperty("ctxScannerProp_propICCFileSource", filesource);
								FinalTE.SetProperty("ctxScannerProp_propICCFileDestination", profileColorManagement.FilePath);
								string rndrIntent = GetIccRenderIntentString(destP.PrintICCRenderIntent.Value);
								FinalTE.SetProperty("ctxScannerProp_propICCRenderIntent", rndrIntent);
								
								if (FinalTE.IsPropertySupported("IMG_IO_P_INKLEVEL"))
								{
									FinalTE.SetProperty("IMG_IO_P_INKLEVEL",
										(profileColorManagement.InkLevel * 255 / 100));
								}
								
								return;
						}
						CtxLog.Log.WriteLine(CtxLog.Log.Level.Warning, String.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid color management mode {0}", destP.PrintColorManagementMode.Value));
						break;
				}
			}
		}
	}
}
