/*
 * Checks how request state predicates read particular RequestStep values, and that alias enum
 * members format and parse under their older names.
 */
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Request;
using Talnevo = ZALBERIO.Abstractions.Models.Request.TALNEVO;

namespace ZALBERIO.Abstractions.Tests;

public class EnumGapTests
{
    /// <summary>
    /// Builds a minimal request in which only State varies, so each assertion isolates how one step
    /// is classified.
    /// </summary>
    private static RequestModel Request(RequestStep state) => new()
    {
        MasterRequest = new CertificateRequestModel("", null) { RequestInfo = new UnsentCaRequest("1"), KeyInfo = new PrivateKeyInfo(2048, "", "", KeyType.RSA) },
        State = state
    };

    // The background processor sets these CA outcomes; the wait-for-CA and save steps read them.
    [Fact]
    public void Ca_outcome_steps_read_as_sent_and_issued()
    {
        Assert.True(Request(RequestStep.ProformaInvoiceReceived).IsIssued());
        Assert.False(Request(RequestStep.ProformaInvoiceMiss).IsIssued());
        Assert.False(Request(RequestStep.Rejected).IsIssued());
        Assert.True(Request(RequestStep.RequestCaIssued).IsSent);
        Assert.False(Request(RequestStep.Recapitulation).IsSent);
    }

    // Names are parsed again (document types), used as resource keys and as the database folder.
    [Fact]
    public void Aliases_keep_the_original_names()
    {
        // Round-trips the value through ToString and a case-insensitive Parse, so Op must format
        // to a name that PersonalIdentificationDocumentType accepts as IdCard.
        Assert.Equal(PersonalIdentificationDocumentType.IdCard, Enum.Parse<PersonalIdentificationDocumentType>(Talnevo.DocumentType.Op.ToString(), true));
        Assert.Equal(PersonalIdentificationDocumentType.Passport, Enum.Parse<PersonalIdentificationDocumentType>(Talnevo.DocumentType.Pas.ToString(), true));
        // IDCard formats as IdCard, so both members share one value and stored text keeps the
        // IdCard spelling.
        Assert.Equal("IdCard", PersonalIdentificationDocumentType.IDCard.ToString());
        Assert.Equal("Test", AppEnvironment.FutureProduction.ToString());
    }
}
