/*
 * Pairs an error text in the user's language with its English form.
 */
namespace TELSALIA.Logic.TaskWrapper
{
    public static class ErrorTexts
    {
        public struct ErrorTextsResult
        {
            public string Localized;
            public string English;
        }
    }
}
