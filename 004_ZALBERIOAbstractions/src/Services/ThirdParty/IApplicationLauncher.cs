using System;
using System.Diagnostics;

namespace ZALBERIO.Abstractions.Services.ThirdParty
{
    /// <summary>
    /// The overloads without args are default interface members. They can be called only through an
    /// IApplicationLauncher reference, not through a variable typed as the implementing class.
    /// </summary>
    public interface IApplicationLauncher
    {
        /// <summary>
        ///  Launches another application which belongs to the installation group (determined based on the MSI upgrade code).
        /// </summary>
        /// <param name="upgradeCode">The MSI upgrade code of an application.</param>
        /// <param name="exeName">The executable file name of the application to launch (not a full path, just a filename, e.g. "my_app.exe")</param>
        /// <returns>The <see cref="Process"/> that was launched.</returns>
        public Process StartInstalled(Guid upgradeCode, string exeName)
        {
            // Passes an empty argument string rather than null, so implementers only handle the
            // args overload.
            return StartInstalled(upgradeCode, exeName, "");
        }

        /// <summary>
        /// Launches another application which belongs to the installation group (determined based on the MSI upgrade code).
        /// </summary>
        /// <param name="upgradeCode">The MSI upgrade code of an application.</param>
        /// <param name="exeName">The executable file name of the application to launch (not a full path, just a filename, e.g. "my_app.exe")</param>
        /// <param name="args">The command-line arguments with which the third-party application should be started.</param>
        /// <returns>The <see cref="Process"/> that was launched.</returns>
        public Process StartInstalled(Guid upgradeCode, string exeName, string args);

        /// <summary>
        /// Launches another application which is not installed using MSI.
        /// </summary>
        /// <param name="path">Fill path to the application to launch.</param>
        /// <returns>The <see cref="Process"/> that was launched.</returns>
        public Process Start(string path)
        {
            // Same delegation as StartInstalled: an empty argument string, never null.
            return Start(path, "");
        }

        /// <summary>
        /// Launches another application which is not installed using MSI.
        /// </summary>
        /// <param name="path">Fill path to the application to launch.</param>
        /// <param name="args">The command-line arguments with which the third-party application should be started.</param>
        /// <returns>The <see cref="Process"/> that was launched.</returns>
        public Process Start(string path, string args);


        /// <summary>
        /// Try to bring focus to an existing running window of a process.
        /// </summary>
        /// <param name="process">Process to focus on.</param>
        /// <returns>True if found, false otherwise.</returns>
        bool TryBringProcessToFront(Process process);


        /// <summary>
        /// Launches another application which is not installed using MSI.
        /// Also, launches child app as a Windows Job, meaning it will be shut down with us.
        /// </summary>
        /// <param name="path">Fill path to the application to launch.</param>
        /// <returns>The <see cref="Process"/> that was launched.</returns>
        public Process StartAsJob(string path)
        {
            // Same delegation, so job launching is implemented once, in the args overload.
            return StartAsJob(path, "");
        }

        /// <summary>
        /// Launches another application which is not installed using MSI.
        /// Also, launches child app as a Windows Job, meaning it will be shut down with us.
        /// </summary>
        /// <param name="path">Fill path to the application to launch.</param>
        /// <param name="args">The command-line arguments with which the third-party application should be started.</param>
        /// <returns>The <see cref="Process"/> that was launched.</returns>
        public Process StartAsJob(string path, string args);



        /// <summary>
        /// Blocks execution of the caller thread until the child process exits.
        /// </summary>
        /// <param name="child">The launched child process you want to block the app on.</param>
        public void BlockWindowUntilExit(Process child);
    }

    /// <summary>
    /// Thrown when a third-party application is not installed on the machine.
    /// </summary>
    public class ApplicationNotInstalledException : Exception
    {
        /// <summary>
        /// Standard exception constructor set, so it can be thrown with or without a message and
        /// can wrap the underlying failure.
        /// </summary>
        public ApplicationNotInstalledException() { }

        public ApplicationNotInstalledException(string message) : base(message) { }

        public ApplicationNotInstalledException(string message, Exception innerException) : base(message, innerException) { }
    }
}
