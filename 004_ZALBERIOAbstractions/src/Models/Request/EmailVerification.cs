/*
 * Pairs an email address with a Verified flag that starts false until set.
 */
namespace ZALBERIO.Abstractions.Models.Request
{
    public class EmailVerification
    {
        public EmailVerification(string email)
        {
            Email = email;
        }

        public string? Email { get; set; }

        public bool Verified { get; set; }
    }
}
