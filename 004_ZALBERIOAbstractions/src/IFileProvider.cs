/*
 * Declares file operations: reading, writing, deleting, copying or moving, listing, and temporary
 * paths. Most operations come as pairs of overloads, one taking FileInfo or DirectoryInfo and one
 * taking a string path. Write methods return the FileInfo of the written file.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace ZALBERIO.Abstractions;

/// <summary>
/// How to manage files 
/// </summary>
public interface IFileProvider
{
    #region Read file

    byte[] ReadFile(FileInfo file);
    Task<byte[]> ReadFileAsync(FileInfo file);

    byte[] ReadFile(string path);
    Task<byte[]> ReadFileAsync(string path);

    /// <summary>
    /// Reads a file named by KnownDataFile instead of a path; the async form returns ValueTask
    /// rather than Task.
    /// </summary>
    byte[] ReadFile(KnownDataFile file);

    ValueTask<byte[]> ReadFileAsync(KnownDataFile file);

    #endregion

    #region Write file

    /// <summary>
    /// overwrite defaults to true on every write overload. Span input has no async form, since
    /// ReadOnlySpan cannot be held across an await.
    /// </summary>
    FileInfo WriteFile(FileInfo file, ReadOnlySpan<byte> data, bool overwrite = true);
    FileInfo WriteFile(FileInfo file, byte[] data, bool overwrite = true);
    FileInfo WriteFile(FileInfo file, string data, bool overwrite = true);
    FileInfo WriteFile(FileInfo file, Stream data, bool overwrite = true);

    FileInfo WriteFile(string path, ReadOnlySpan<byte> data, bool overwrite = true);
    FileInfo WriteFile(string path, byte[] data, bool overwrite = true);
    FileInfo WriteFile(string path, string data, bool overwrite = true);
    FileInfo WriteFile(string path, Stream data, bool overwrite = true);

    Task<FileInfo> WriteFileAsync(FileInfo file, byte[] data, bool overwrite = true);
    Task<FileInfo> WriteFileAsync(FileInfo file, string data, bool overwrite = true);
    Task<FileInfo> WriteFileAsync(FileInfo file, Stream data, bool overwrite = true);

    Task<FileInfo> WriteFileAsync(string path, byte[] data, bool overwrite = true);
    Task<FileInfo> WriteFileAsync(string path, string data, bool overwrite = true);
    Task<FileInfo> WriteFileAsync(string path, Stream data, bool overwrite = true);

    /// <summary>
    /// Callers give only an extension, and the returned FileInfo holds the location that was
    /// chosen.
    /// </summary>
    FileInfo WriteTemporaryFile(string extension, ReadOnlySpan<byte> data);
    FileInfo WriteTemporaryFile(string extension, byte[] data);
    FileInfo WriteTemporaryFile(string extension, string data);
    FileInfo WriteTemporaryFile(string extension, Stream data);

    #endregion

    #region Delete file

    void DeleteFile(string path);
    void DeleteFile(FileInfo file);
    
    /// <summary>
    /// recursive defaults to true, so callers must pass false to keep a non-empty directory.
    /// </summary>
    void DeleteDirectory(string path, bool recursive = true);
    void DeleteDirectory(DirectoryInfo dir, bool recursive = true);

    void ClearTemporaryDirectory();

    #endregion

    #region Copy/move file

    FileInfo CopyFile(string source, string destination);
    FileInfo MoveFile(string source, string destination);

    #endregion

    #region List files

    /// <summary>
    /// Returns matches as path strings, not FileInfo objects.
    /// </summary>
    string[] GetFiles(DirectoryInfo dir, string searchPattern, SearchOption searchOption);

    string[] GetFiles(string path, string searchPattern, SearchOption searchOption);

    #endregion

    #region Path utils

    /// <summary>
    /// create defaults to true; pass false to get the path without asking for the directory.
    /// </summary>
    string GetTempPath(bool create = true);
    string GetRandomFile(string extension);
    string GetRandomFile(string directory, string extension);
    string GetTempDirectoryName();

    #endregion
}
