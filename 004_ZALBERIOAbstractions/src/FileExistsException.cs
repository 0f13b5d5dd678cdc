/*
 * A plain exception type that passes an optional message and inner exception through the three
 * standard base constructors.
 */
namespace ZALBERIO.Abstractions;

public class FileExistsException : Exception
{
	public FileExistsException()
	{
	}

	public FileExistsException(string message) : base(message)
	{
	}

	public FileExistsException(string message, Exception innerException) : base(message, innerException)
	{
	}
}
