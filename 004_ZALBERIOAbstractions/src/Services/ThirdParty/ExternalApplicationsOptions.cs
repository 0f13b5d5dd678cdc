using System;
using System.Text.Json.Serialization;

namespace ZALBERIO.Abstractions.Services.ThirdParty
{
    public class ExternalApplicationsOptions
    {
        public ExternalApplication[] Apps { get; private set; } = [];

        /// <summary>
        /// The array is stored as passed, with no copy and no null check.
        /// </summary>
        public ExternalApplicationsOptions(ExternalApplication[] externalApplications)
        {
            Apps = externalApplications;
        }

        /// <summary>
        /// Parameterless constructor for System.Text.Json. Apps starts as an empty array here.
        /// </summary>
        [JsonConstructor]
        public ExternalApplicationsOptions()
        {
            
        }
    }

    public class ExternalApplication
    {
        /// <summary>
        /// No argument is validated. When upgradeCode is set, exeName names the file to launch;
        /// otherwise Path is used.
        /// </summary>
        public ExternalApplication(string name, string path, Guid? upgradeCode, string exeName, string args, bool checkIsRunning)
        {
            Name = name;
            Path = path;
            UpgradeCode = upgradeCode;
            ExeName = exeName;
            Args = args;
            CheckIsRunning = checkIsRunning;
        }

        /// <summary>
        /// Leaves every string property null and UpgradeCode null until values are assigned.
        /// </summary>
        [JsonConstructor]
        public ExternalApplication()
        {

        }


        public string Name { get; private set; }
        public string Path { get; private set; }
        public Guid? UpgradeCode { get; private set; } // If null, app should be launched over the executable path
        public string ExeName { get; private set; } // If upgrade code is specified, this should be the executable name to launch
        public string Args { get; private set; }

        /// <summary>
        /// If true, we should check for already running instances and focus on them instead of launching a new one.
        /// </summary>
        public bool CheckIsRunning { get; private set; }
    }
}
