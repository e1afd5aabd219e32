/*
 * Lists scanner family codes with explicit integer values. Real families run from 0 to 24 without
 * gaps, MML_FAMILY_NR_FAMILIES holds their count, and two sentinel codes sit outside that range.
 * Since every value is explicit, reordering members changes nothing, but the numbers must match
 * across the boundary.
 */
namespace TELSALIA.Logic.TaskWrapper.Scanner
{
    // This enum must always be aligned with mml_family_type_t
    // from MachineOS/components/scanner_library/inc/mmlScannerConstants.h
    public enum SoftwareScannerFamilyType
    {
        /// <summary>
        /// At -1 it lies below the family range and cannot collide with a real family.
        /// </summary>
        MML_FAMILY_UNDEFINED = -1,

        MML_FAMILY_SCANWING               =  0,
        MML_FAMILY_XWING_24               =  1,
        MML_FAMILY_XWING_44               =  2,
        MML_FAMILY_LIGHTWING              =  3,
        MML_FAMILY_CIS_TEST_JIG           =  4,
        MML_FAMILY_TOPWING_42             =  5,
        MML_FAMILY_DRAGONWING             =  6,
        MML_FAMILY_SINGWING               =  7,
        MML_FAMILY_EWING_24               =  8,
        MML_FAMILY_EWING_44               =  9,
        MML_FAMILY_LIGHTWING_2            = 10,
        MML_FAMILY_EFLEX                  = 11,
        MML_FAMILY_DUALLED_24             = 12,
        MML_FAMILY_DUALLED_44             = 13,
        MML_FAMILY_LIGHTWING_3            = 14,
        MML_FAMILY_PLASTWING_24           = 15,
        MML_FAMILY_PLASTWING_36           = 16,
        MML_FAMILY_GOLDWING_60            = 17,
        MML_FAMILY_FLATWING               = 18,
        MML_FAMILY_PLASTWING_24_PLUS      = 19,
        MML_FAMILY_PLASTWING_36_PLUS      = 20,
        MML_FAMILY_PLASTWING_44_PLUS      = 21,
        MML_FAMILY_PLASTWING_60_PLUS      = 22,
        MML_FAMILY_RUBUSTA                = 23,
        MML_FAMILY_PANDA_24               = 24,
        /// <summary>
        /// Equals the number of families 0 through 24 and is not a family itself; adding family 25
        /// means raising this to 26.
        /// </summary>
        MML_FAMILY_NR_FAMILIES            = 25,
        /// <summary>
        /// At 255 it lies above the counted range, so a check against MML_FAMILY_NR_FAMILIES
        /// rejects it just as it rejects -1.
        /// </summary>
        MML_FAMILY_NO_SW_SCANNER          = 255
    }
}
