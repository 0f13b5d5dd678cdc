/*
 * Three send modes; the PascalCase names alias the upper-case ones.
 */
namespace ZALBERIO.Abstractions.Models.Request.TALNEVO;

public enum SendCertType
{
    DONT_SEND, SEND_OPEN, SEND_ZIP,
    DontSend = DONT_SEND,
    SendMail = SEND_OPEN,
    SendZip = SEND_ZIP
}
