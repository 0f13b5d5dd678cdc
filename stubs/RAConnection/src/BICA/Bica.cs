// Stand-in for the RAConnection CA client: values shared by BICA's calls.
namespace RAConnection.BICA;

/// <summary>Which CA's database a request is kept in.</summary>
public enum ReqDb
{
    QICA,
    SICA
}

/// <summary>BICA's yes/no strings.</summary>
public static class DortelorBool
{
    public const string True = "1";
    public const string False = "0";
}
