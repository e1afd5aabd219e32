/*
 * Numbers scanner family types with fixed explicit values. The numbering has gaps, and the
 * software and demo scanners sit at 255 and above.
 */
namespace Scanner.DataTypes {
	/// <summary>
	/// NOTE: Do NOT change any of the enumeration values. Add
	/// additional enumeration values to the end for new products.
	/// </summary>
	public enum eScannerFamilyType {
		eNoSimulation = 0,
		eScanWing = 1,
		eLightWingSUL = 2,
		eXWing24 = 3,
		eXWing44 = 4,
		eCISTestjig = 5,
		eTopWing42 = 6,
		eSingWing = 7,
		eEWing24 = 8,
		eEWing44 = 9,
		eLightWingSUL2 = 10,
		eeFlex = 11,
		eDualLed24 = 12,
		eDualLed44 = 13,
		eLightWingSUL3 = 14,
		ePlastWing24 = 15,
		ePlastWing36 = 16,
		eGoldWing60 = 17,
		eFlatWing = 18,
		/// <summary>
		/// No names take 19 to 22, nor later 37, 38, 43 or 44.
		/// </summary>
		eRubusta = 23,
		ePanda24 = 24,
		ePanda36 = 25,
		ePanda44 = 26,
		eDualLed36 = 27,
		eTiger36 = 28,
		eTiger42 = 29,
		eTiger60 = 30,
		eLightWing21 = 31,
		eLightWing31 = 32,
		eOrca24 = 33,
		eOrca36 = 34,
		eOrca44 = 35,
		eGenericSux = 36,
		ePluto42 = 39,
		eTiger36WithCBV = 40,
		eTiger42WithCBV = 41,
		eTiger60WithCBV = 42,
		eLightWing22Canon = 45,
		eLightWing32Canon = 46,
		eLightWing22Rohm = 47,
		eLightWing32Rohm = 48,
		eTiger1WithCBT = 49,
		eTiger1WithCBV = 50,
		eTiger42Daylight = 51,
		eTiger60Daylight = 52,
		eDolphin36 = 53,
		eDolphin24 = 54,
		eDolphin44 = 55,
		/// <summary>
		/// eDemoScanner and eOtherSoftwareScanner exceed a byte's range; the enum's underlying type
		/// is the default int.
		/// </summary>
		eNoSoftwareScanner = 255,
		eDemoScanner = 256,
		eOtherSoftwareScanner = 257
	};
}
