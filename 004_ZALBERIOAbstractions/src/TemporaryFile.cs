/*
 * Wraps a FileInfo in a disposable struct that deletes the file on Dispose, so a using block
 * removes it afterwards; implicit conversions let it stand in for a FileInfo in either direction.
 */
namespace ZALBERIO.Abstractions;

public readonly struct TemporaryFile : IDisposable
{
	public TemporaryFile(FileInfo fileInfo)
	{
		FileInfo = fileInfo;
	}

	public FileInfo FileInfo { get; }


	public void Dispose()
	{
		// Any exception from Delete is swallowed, so disposal never throws; this includes a
		// default struct whose FileInfo is null.
		try
		{
			FileInfo.Delete();
		}
		catch
		{
			// ignore
		}
	}

	public static implicit operator FileInfo(TemporaryFile tempFile) => tempFile.FileInfo;
	public static implicit operator TemporaryFile(FileInfo file) => new TemporaryFile(file);
}

public class TemporaryFileWriteException : Exception
{
	public TemporaryFileWriteException()
	{
	}

	public TemporaryFileWriteException(string message) : base(message)
	{
	}

	public TemporaryFileWriteException(string message, Exception innerException) : base(message, innerException)
	{
	}
}
