/*
 * Four paper series, each paired with an _L form, plus CUSTOM and GENERIC.
 */
namespace IxnoRel.Primitives
{
    public enum PaperSeriesType{
        ANSI,
        ANSI_L,
        ARCH,
        ARCH_L,
        ISOA,
        ISOA_L,
        ISOB,
        ISOB_L,
        CUSTOM,
        GENERIC
    }
}
