/*
 * Request body for creating a one-time password sent to an email address, naming the subject it is
 * for and the answer language.
 */
using RAConnection;
using System.Xml.Serialization;

namespace ZALBERIO.Abstractions.Models.EmailVerification;

public class CreateOtpRequest
{
    /// <summary>
    /// The parameterless constructor lets the object be built property by property, for example by
    /// a serializer, so Email and Subject may stay null.
    /// </summary>
    public CreateOtpRequest() { }
    public CreateOtpRequest(
        string email,
        OtpSubject subject,
        AnswerFormatLanguages language)
    {
        Email = email;
        Subject = subject;
        Language = language;
    }

    public string? Email { get; set; }

    public OtpSubject? Subject { get; set; }
    public AnswerFormatLanguages Language { get; set; }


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
