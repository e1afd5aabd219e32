/*
 * Reasons a counter tag in a file pattern is rejected, as thrown by FilePatternFormat.
 */
namespace IxnoRel.Features
{
	public enum FileTagFormatError
	{
		MULTIPLE_AUTO_COUNT,
		AUTO_COUNT_IN_FOLDER,
		EMPTY_TAG,
		UNKNOWN_TAG,
		AUTO_COUNT_LIMIT_REACHED,
	}
}
