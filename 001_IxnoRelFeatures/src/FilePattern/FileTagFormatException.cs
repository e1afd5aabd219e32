/*
 * Exception raised when a pattern's counter tag is rejected; it carries the FileTagFormatError,
 * and its message is the error's name.
 */
namespace IxnoRel.Features.FilePattern
{
	public class FileTagFormatException : System.Exception
	{
		public FileTagFormatError Error { get; private set; }

		public FileTagFormatException(FileTagFormatError error) : base(error.ToString())
		{
			Error = error;
		}
	}
}
