/*
 * Adds email verification to DorteLorConnector: send a request for an email and common name, then
 * check its status.
 */
using System.Threading.Tasks;
using ZALBERIO.Abstractions.Models.EmailVerification;
using RAConnection.Abstraction;

namespace ZALBERIO.Abstractions.Services.CA;

public interface ISicaConnector : DorteLorConnector
{
    Task<IsCheckedResponse> CheckEmailVerificationStatusAsync(string email, string commonName);
    Task SendEmailVerificationRequestAsync(string email, string commonName);
}
