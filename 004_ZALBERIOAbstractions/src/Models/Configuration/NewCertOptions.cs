/*
 * Holds an executable path setting, empty by default rather than null.
 */
namespace ZALBERIO.Abstractions.Models.Configuration;

public class NewCertOptions
{
	public string ApplicationExecutablePath { get; set; } = "";
}
