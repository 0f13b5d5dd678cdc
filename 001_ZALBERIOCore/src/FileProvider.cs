/*
 * Wraps System.IO file operations behind IFileProvider: reading and writing by path or FileInfo,
 * cached reads of known data files from a "data" folder under the application executable
 * directory, uniquely named files and folders under the application temp directory, and delete,
 * copy, move and listing helpers. FileInfo overloads null-check and forward to the string-path
 * overloads, which run BeforeRead or BeforeWrite before touching the disk. Write methods create
 * the target's parent folder first and return a new FileInfo for the written path. The memory
 * cache, keyed by data file name, is the only state shared between calls.
 */
using ELRIVO.IO;
using ZALBERIO.Abstractions;
using ZALBERIO.Guard;
using Microsoft.Extensions.Caching.Memory;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ZALBERIO.Core
{
    public class FileProvider : IFileProvider
    {
        /// <summary>
        /// Subfolder name for known data files; its value "data" is also passed as the parameter
        /// name when the write data is null-checked.
        /// </summary>
        const string DATA_FOLDER = "data";
        private readonly DirectoryInfo _dataDir;
        private readonly IMemoryCache _cache;

        public FileProvider(IMemoryCache cache)
        {
            // Computed once here and neither created nor checked, so a missing data folder only
            // shows up as an exception from File.ReadAllBytes in ReadFile(KnownDataFile).
            _dataDir = new DirectoryInfo(Path.Combine(DortelorDirectory.GetApplicationExeDirectory(), DATA_FOLDER));
            _cache = cache;
        }

        public byte[] ReadFile(FileInfo file)
        {
            ArgumentNullException.ThrowIfNull(file, nameof(file));
            return ReadFile(file.FullName);
        }

        public async Task<byte[]> ReadFileAsync(FileInfo file)
        {
            ArgumentNullException.ThrowIfNull(file, nameof(file));
            return await ReadFileAsync(file.FullName);
        }

        public byte[] ReadFile(string path)
        {
            // Checking existence first turns a missing file into an ArgumentException naming the
            // path rather than a FileNotFoundException.
            BeforeRead(path);
            return File.ReadAllBytes(path);
        }

        public async Task<byte[]> ReadFileAsync(string path)
        {
            BeforeRead(path);
            return await File.ReadAllBytesAsync(path);
        }

        public byte[] ReadFile(KnownDataFile file)
        {
            ThrowHelper.ThrowIfNull(file, nameof(file));

            // The cache key is the data file name alone; a cached null or empty array counts as a
            // miss, so an empty file on disk is read again on every call.
            if (_cache.TryGetValue(file.FileName, out byte[]? dataCache))
            {
                if (dataCache is not null && dataCache.Length > 0)
                    return dataCache;
            }

            var data = File.ReadAllBytes(Path.Combine(_dataDir.FullName, file.FileName));
            // Set stores the array with no expiration options passed and returns that same array,
            // so this caller and every later cache hit share one buffer.
            return _cache.Set(file.FileName, data);
        }

        public ValueTask<byte[]> ReadFileAsync(KnownDataFile file)
        {
            ThrowHelper.ThrowIfNull(file, nameof(file));

            if (_cache.TryGetValue(file.FileName, out byte[]? dataCache))
            {
                if (dataCache is not null && dataCache.Length > 0)
                    return ValueTask.FromResult(dataCache);
            }

            // On a miss the synchronous ReadFile runs on the thread pool and repeats the cache
            // check; two concurrent misses can both read the file, and the later Set replaces the
            // earlier entry.
            return new ValueTask<byte[]>(Task.Run(() =>
            {
                return ReadFile(file);
            }));
        }

        public FileInfo WriteFile(FileInfo file, ReadOnlySpan<byte> data, bool overwrite = true)
        {
            ArgumentNullException.ThrowIfNull(file, nameof(file));
            return WriteFile(file.FullName, data, overwrite);
        }

        public FileInfo WriteFile(FileInfo file, byte[] data, bool overwrite = true)
        {
            ArgumentNullException.ThrowIfNull(file, nameof(file));
            return WriteFile(file.FullName, data, overwrite);
        }

        public FileInfo WriteFile(FileInfo file, string data, bool overwrite = true)
        {
            ArgumentNullException.ThrowIfNull(file, nameof(file));
            return WriteFile(file.FullName, data, overwrite);
        }

        public FileInfo WriteFile(FileInfo file, Stream data, bool overwrite = true)
        {
            ArgumentNullException.ThrowIfNull(file, nameof(file));
            return WriteFile(file.FullName, data, overwrite);
        }

        public FileInfo WriteFile(string path, ReadOnlySpan<byte> data, bool overwrite = true)
        {
            // Copying the span to an array lets span callers reuse the byte[] overload and its
            // validation.
            return WriteFile(path, data.ToArray(), overwrite);
        }

        public FileInfo WriteFile(string path, byte[] data, bool overwrite = true)
        {
            BeforeWrite(path, data, overwrite);
            File.WriteAllBytes(path, data);
            return new FileInfo(path);
        }

        public FileInfo WriteFile(string path, string data, bool overwrite = true)
        {
            // This overload has no data check, unlike WriteFileAsync(string, string);
            // File.WriteAllText writes UTF-8 without a byte order mark.
            BeforeWrite(path, overwrite);
            File.WriteAllText(path, data);
            return new FileInfo(path);
        }

        public FileInfo WriteFile(string path, Stream data, bool overwrite = true)
        {
            BeforeWrite(path, overwrite);

            using FileStream fileStream = new(
                path,
                FileMode.Create,
                FileAccess.Write,
                FileShare.ReadWrite);
            // Copies from the stream's current position without rewinding and leaves it at the
            // end; FileMode.Create truncates any existing file, and FileShare.ReadWrite lets
            // others open it during the copy.
            data.CopyTo(fileStream);

            return new FileInfo(path);
        }

        public async Task<FileInfo> WriteFileAsync(FileInfo file, byte[] data, bool overwrite = true)
        {
            ArgumentNullException.ThrowIfNull(file, nameof(file));
            return await WriteFileAsync(file.FullName, data, overwrite);
        }

        public async Task<FileInfo> WriteFileAsync(FileInfo file, string data, bool overwrite = true)
        {
            ArgumentNullException.ThrowIfNull(file, nameof(file));
            return await WriteFileAsync(file.FullName, data, overwrite);
        }

        public async Task<FileInfo> WriteFileAsync(FileInfo file, Stream data, bool overwrite = true)
        {
            ArgumentNullException.ThrowIfNull(file, nameof(file));
            return await WriteFileAsync(file.FullName, data, overwrite);
        }

        public async Task<FileInfo> WriteFileAsync(string path, byte[] data, bool overwrite = true)
        {
            BeforeWrite(path, data, overwrite);
            await File.WriteAllBytesAsync(path, data);
            return new FileInfo(path);
        }

        public async Task<FileInfo> WriteFileAsync(string path, string data, bool overwrite = true)
        {
            // Rejects null text before any validation or folder creation happens.
            ThrowHelper.ThrowIfNull(data, DATA_FOLDER);
            BeforeWrite(path, overwrite);
            await File.WriteAllTextAsync(path, data);
            return new FileInfo(path);
        }

        public async Task<FileInfo> WriteFileAsync(string path, Stream data, bool overwrite = true)
        {
            BeforeWrite(path, overwrite);

            using FileStream fileStream = new(
                path,
                FileMode.Create,
                FileAccess.Write,
                FileShare.ReadWrite);
            // Unlike the synchronous overload, the whole stream is written and the caller's
            // position restored, which needs a seekable stream. Example: a 100-byte stream at
            // position 10 writes all 100 bytes and ends back at 10.
            var initialPosition = data.Position;
            data.Position = 0;
            await data.CopyToAsync(fileStream);
            data.Position = initialPosition;
            return new FileInfo(path);
        }

        public FileInfo WriteTemporaryFile(string extension, ReadOnlySpan<byte> data)
        {
            return WriteTemporaryFile(extension, data.ToArray());
        }

        public FileInfo WriteTemporaryFile(string extension, byte[] data)
        {
            // The random path is generated outside the try, so failures there propagate unwrapped;
            // anything thrown by the write, including path validation, becomes a
            // TemporaryFileWriteException with the original as inner exception.
            var tempFile = GetRandomFile(extension);
            try
            {
                return WriteFile(tempFile, data);
            }
            catch (Exception ex)
            {
                throw new TemporaryFileWriteException("Error while writing in temporary file", ex);
            }
        }

        public FileInfo WriteTemporaryFile(string extension, string data)
        {
            var tempFile = GetRandomFile(extension);
            try
            {
                return WriteFile(tempFile, data);
            }
            catch (Exception ex)
            {
                throw new TemporaryFileWriteException("Error while writing in temporary file", ex);
            }
        }

        public FileInfo WriteTemporaryFile(string extension, Stream data)
        {
            var tempFile = GetRandomFile(extension);
            try
            {
                return WriteFile(tempFile, data);
            }
            catch (Exception ex)
            {
                throw new TemporaryFileWriteException("Error while writing in temporary file", ex);
            }
        }

        public void DeleteFile(string path)
        {
            DeleteFile(new FileInfo(path));
        }

        public void DeleteFile(FileInfo file)
        {
            // A missing file is ignored rather than reported.
            if (file.Exists)
            {
                file.Delete();
            }
        }

        public void DeleteDirectory(string path, bool recursive = true)
        {
            DeleteDirectory(new DirectoryInfo(path), recursive);
        }

        public void DeleteDirectory(DirectoryInfo dir, bool recursive = true)
        {
            if (dir.Exists)
            {
                // With recursive false, DirectoryInfo.Delete throws IOException when the directory
                // is not empty.
                dir.Delete(recursive);
            }
        }

        public void ClearTemporaryDirectory()
        {
            // Passes false for the same flag GetTempPath exposes as create, then removes the whole
            // tree if it exists.
            var tempFolder = DortelorDirectory.GetApplicationTempDirectory(false);
            DeleteDirectory(tempFolder, true);
        }

        public FileInfo CopyFile(string source, string destination)
        {
            // Each value is checked with its label as the reported name; File.Copy without an
            // overwrite flag throws IOException if the destination already exists.
            CheckStrings((source, "Source"), (destination, "Destination"));
            File.Copy(source, destination);
            return new FileInfo(destination);
        }

        public FileInfo MoveFile(string source, string destination)
        {
            CheckStrings((source, "Source"), (destination, "Destination"));
            // File.Move likewise throws if the destination exists, and the source path no longer
            // exists afterwards.
            File.Move(source, destination);
            return new FileInfo(destination);
        }

        public string[] GetFiles(DirectoryInfo dir, string searchPattern, SearchOption searchOption)
        {
            ArgumentNullException.ThrowIfNull(dir, nameof(dir));
            return GetFiles(dir.FullName, searchPattern, searchOption);
        }

        public string[] GetFiles(string path, string searchPattern, SearchOption searchOption)
        {
            CheckStrings((path, "Path"), (searchPattern, "Search Pattern"));
            return Directory.GetFiles(path, searchPattern, searchOption);
        }

        public string GetTempPath(bool create = true)
             => DortelorDirectory.GetApplicationTempDirectory(create);

        public string GetTempDirectoryName()
        {
            // A null extension gives a name with no added suffix, and the directory is created at
            // once so the caller receives an existing folder.
            var path = GetRandomName(GetTempPath(), null);
            Directory.CreateDirectory(path);
            return path;
        }

        public string GetRandomFile(string extension)
            => GetRandomFile(GetTempPath(), extension);

        public string GetRandomFile(string directory, string extension)
        {
            // Null is rejected here even though GetRandomName accepts it; an empty string passes
            // and yields no added suffix.
            ThrowHelper.ThrowIfNull(extension, nameof(extension));
            return GetRandomName(directory, extension);
        }

        private static string GetRandomName(string directory, string? extension)
        {
            string path;
            string? dotExtension;
            // Normalizes the suffix: "txt" becomes ".txt", ".txt" stays as is, and null or empty
            // adds nothing.
            if (extension.IsNullOrEmpty())
            {
                dotExtension = "";
            }
            else if (extension!.StartsWith('.'))
            {
                dotExtension = extension;
            }
            else
            {
                dotExtension = "." + extension;
            }

            do
            {
                // Path.GetRandomFileName already returns a name with its own random extension, so
                // "txt" produces something like "abcdefgh.xyz.txt".
                var fileName = Path.GetRandomFileName() + dotExtension;
                path = Path.Combine(directory, fileName);
            } while (Path.Exists(path));
            return path;
        }


        #region Helpers
        /// <summary>
        /// StackTraceHidden keeps these helper frames out of stack traces, so exceptions appear to
        /// come from the public method that called them.
        /// </summary>
        [System.Diagnostics.StackTraceHidden]
        private static void BeforeRead(string path)
        {
            if (!File.Exists(path))
            {
                throw new ArgumentException("File " + path + " does not exist.");
            }
        }

        [System.Diagnostics.StackTraceHidden]
        private static void BeforeWrite(string path, byte[] data, bool overwrite)
        {
            ThrowHelper.ThrowIfNullOrEmpty(path, nameof(path));
            ThrowHelper.ThrowIfNull(data, DATA_FOLDER);

            // With overwrite false an existing file is rejected before any folder is created or
            // bytes written.
            if (!overwrite && File.Exists(path))
            {
                ThrowHelper.ThrowFileExists(path);
            }

            // Creating the parent folder here lets callers write to paths whose directories do not
            // exist yet.
            CreateDirectoryIfNotExists(path);
        }

        [System.Diagnostics.StackTraceHidden]
        private static void BeforeWrite(string path, bool overwrite)
        {
            ThrowHelper.ThrowIfNullOrEmpty(path, nameof(path));

            if (!overwrite && File.Exists(path))
            {
                ThrowHelper.ThrowFileExists(path);
            }

            CreateDirectoryIfNotExists(path);
        }

        [System.Diagnostics.StackTraceHidden]
        private static void CheckStrings(params (string, string)[] values)
        {
            foreach (var value in values)
            {
                ThrowHelper.ThrowIfStringIsNullOrWhitespace(value.Item1, value.Item2);
            }
        }

        private static void CreateDirectoryIfNotExists(string path)
        {
            // GetDirectoryName gives null for a root path and empty for a bare file name; both
            // skip creation, so a bare name is written to the current directory.
            var folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrWhiteSpace(folder) && !Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }
        #endregion
    }
}
