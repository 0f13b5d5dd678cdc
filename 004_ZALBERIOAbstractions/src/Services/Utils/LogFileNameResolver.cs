namespace ZALBERIO.Abstractions.Services.Utils
{
    /// <summary>
    /// Abstract base class that defines a contract for resolving the file name to use when logging output to a file.
    /// </summary>
    public abstract class LogFileNameResolver
    {
        /// <summary>
        /// When implemented in a derived class, returns the name of the log file to write to.
        /// </summary>
        /// <returns>
        /// A string containing the file name (not full path) where log output should be written.
        /// The name can be used as a static, timestamped, or otherwise dynamically generated file name.
        /// </returns>
        public abstract string GetLogFileName();
    }
}
