/*
 * Six timeout choices numbered 0 to 5, from Sec10 through Never.
 */
namespace IxnoRel.Primitives
{
	public enum ImageClearTimeOuts
	{
		Sec10 = 0,
		Sec30,
		Min1,
		Min5,
		Min10,
		Never
	}
}
