/*
 * Holds the app's settings read from the configuration section named by KEY_APP_CONFIG:
 * environment, language, per-environment backend URL, data folders and polling timings. Properties
 * left unset in configuration keep the defaults shown here.
 */
using System;
using System.IO;

namespace ZALBERIO.Abstractions.Models.Configuration;

public class AppOptions
{
    public const string KEY_APP_CONFIG = "AppOptions";

    public AppEnvironment Environment { get; set; }
    public Language Language { get; set; }

    /// <summary>
    /// Initialised with null! only to satisfy nullability, so it stays null unless configuration
    /// supplies it.
    /// </summary>
    public EnvSpecificValue<string> BackendUrl { get; set; } = null!;

    /// <summary>
    /// Both data folders default to vendor and app subfolders under the current user's roaming and
    /// local application data folders.
    /// </summary>
    public string RoamingAppDataDirectory { get; set; } = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "ExampleSoft", "ZALBERIO");
    public string LocalAppDataDirectory { get; set; } = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "ExampleSoft", "ZALBERIO");

    public string DistributionId { get; set; } = null!;

    /// <summary>
    /// Defaults: requests are checked every 30 seconds starting with no delay, and email
    /// verification is polled every 15 seconds with a repeat allowed after one minute.
    /// </summary>
    public TimeSpan RequestCheckInterval { get; set; } = TimeSpan.FromSeconds(30);
    public TimeSpan BackgroundRequestCheckStartDelay { get; set; } = TimeSpan.Zero;
    public TimeSpan EmailVerificationCheckInterval { get; set; } = TimeSpan.FromSeconds(15);
    public TimeSpan RepeatEmailVerificationInterval { get; set; } = TimeSpan.FromMinutes(1);
}
