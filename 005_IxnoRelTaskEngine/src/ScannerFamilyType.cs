/*
 * Scanner families with explicit numeric values. The numbers have gaps: no member has 17, 19 to 23
 * or 28 to 253, so casting one of those numbers gives an unnamed value.
 */
namespace IxnoRel.TaskEngine
{
    public enum ScannerFamilyType
    {
        ScanWing = 0,
        XWing24 = 1,
        XWing44 = 2,
        LightWing = 3,
        CISTestJig = 4,
        TopWing42 = 5,
        DragonWing = 6,
        SingWing = 7,
        EWing24 = 8,
        EWing44 = 9,
        LightWing2 = 10,
        eFlex = 11,
        DualLed24 = 12,
        DualLed44 = 13,
        LightWing3 = 14,
        PlastWing24 = 15,
        PlastWing36 = 16,
        FlatWing = 18,
        Panda24 = 24,
        Panda36 = 25,
        Panda44 = 26,
        DualLed36 = 27,
        DemoScanner = 254,
        NoSoftwareScanner = 255
    }
}
