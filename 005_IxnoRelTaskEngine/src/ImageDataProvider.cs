/*
 * Enum of six image data providers, with Scanner as the zero value.
 */
namespace IxnoRel.TaskEngine
{
    public enum ImageDataProvider
    {
        Scanner,
        FileInput,
        FileOutput,
        Printer,
        FilterData,
        Progress,

    }
}
