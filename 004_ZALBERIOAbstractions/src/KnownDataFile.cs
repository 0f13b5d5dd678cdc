/*
 * Wraps a data file name in a record and exposes fixed instances for known files, so callers pick
 * a file by property rather than by a literal name.
 */
namespace ZALBERIO.Abstractions;

/// <summary>
/// Record equality compares FileName, so any two instances holding the same name are equal.
/// </summary>
public record KnownDataFile(string FileName)
{
	public static KnownDataFile Countries { get; } = new KnownDataFile("Countries.txt");
	public static KnownDataFile Psd2BusinessCategories { get; } = new KnownDataFile("BusinessCategories.txt");
	public static KnownDataFile AdvDortelorSigner2LicenseProd { get; } = new KnownDataFile("ZALBERIO-DocumentSignerLicense.iulf");
	public static KnownDataFile AdvDortelorSigner2LicenseTest { get; } = new KnownDataFile("ZALBERIO-DocumentSignerLicense_test.iulf");
	public static KnownDataFile CaBicaLanguages { get; } = new KnownDataFile("CaBicaLanguages.txt");
}
