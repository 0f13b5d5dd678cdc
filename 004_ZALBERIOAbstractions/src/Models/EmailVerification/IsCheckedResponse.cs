/*
 * XML reply to a verification check, with the root element named OK.
 */
using RAConnection;
using System;
using System.Xml.Serialization;

namespace ZALBERIO.Abstractions.Models.EmailVerification;

[XmlRoot("OK")]
public class IsCheckedResponse
{    
    [XmlElement("Status")]
    public CheckStatus Status { get; set; }

    /// <summary>
    /// The CheckTimeTo element maps to VerifiedUntil and stays null when the reply does not include
    /// it.
    /// </summary>
    [XmlElement("CheckTimeTo")]
    public DateTime? VerifiedUntil { get; set; }
}
