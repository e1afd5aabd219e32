/*
 * Color-management setup for ICC output profiles: passes the output-profile folder to the base and
 * marks the profile type ICC_OUPUT.
 */
namespace Galretia.BusinessEngine
{
	public class GalretiaColorManagementOutputIcc : GalretiaColorManagementBase
	{
		public GalretiaColorManagementOutputIcc(GalretiaPrinterSpecs printerSpecs, ParamsDestination paramsDestination)
			: base(printerSpecs, paramsDestination, IxnoRelPaths.IccOutputProfiles)
		{
			m_profileType = XmlProfileColorManagement.eColorManagementProfileType.ICC_OUPUT;
		}
	}
}
