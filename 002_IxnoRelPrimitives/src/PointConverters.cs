/*
 * Three zero-based enums: paper sizes A0 to A4 with L forms, units, and sizing methods.
 */
namespace IxnoRel.Primitives
{
    public enum PaperSizesEnums
	{
		A0 = 0,
		A1,
		A2,
		A3,
		A4,
		A0L,
		A1L,
		A2L,
		A3L,
		A4L
	}

	public enum unitType
	{
		mm = 0,
		cm,
		inch,
		inchDiv1200,
		pixels
	}

	public enum SizeMethodType
	{
		FIXEDSIZE = 0,
		AUTOWIDTH,
		AUTOLENGTH,
		AUTOSIZE,
		MANUAL
	}
}
