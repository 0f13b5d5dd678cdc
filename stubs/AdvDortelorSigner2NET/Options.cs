// Stand-in for the options of the document signer library (AdvDortelorSigner2NET): the
// time-stamping authority and the environment a licence is verified against.
namespace AdvDortelorSigner2NET;

/// <summary>The time-stamping authority: its account and its URL .</summary>
public class TsaOptions(string userName, string password, string url)
{
    public string UserName { get; } = userName;

    public string Password { get; } = password;

    public string Url { get; } = url;
}

public enum LicenseVerifyEnvironment
{
    DEVTEST,
    PRETEST,
    PRODUCTION,
}
