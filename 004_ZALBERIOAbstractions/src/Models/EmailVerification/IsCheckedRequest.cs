/*
 * Request asking whether an email address has already been verified for a given subject.
 */
namespace ZALBERIO.Abstractions.Models.EmailVerification;

public class IsCheckedRequest
{
    /// <summary>
    /// With the parameterless constructor both properties may be null.
    /// </summary>
    public IsCheckedRequest() { }
    public IsCheckedRequest(string email,
        OtpSubject subject)
    {
        Email = email;
        Subject = subject;
    }

    public string? Email { get; set; }

    public OtpSubject? Subject { get; set; }


    //Inner class

    public class OtpSubject
    {
        public OtpSubject() { }
        public OtpSubject(string commonName)
        {
            CommonName = commonName;
        }

        public string? CommonName { get; set; }
    }
}
