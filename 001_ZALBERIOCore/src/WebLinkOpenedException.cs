/*
 * Exception type that carries a message and the inner exception that caused it.
 */
namespace ZALBERIO.Core;

    public class WebLinkOpenedException : Exception
    {
        public WebLinkOpenedException(string message, Exception exception) 
            : base(message, exception)
        {
        }
    }
