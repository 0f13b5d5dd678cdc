namespace ZALBERIO.Abstractions.Models.Request;

[System.Text.Json.Serialization.JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter))]
public enum RequestStep
{
    /// <summary>
    /// In integer division -1 / 100 is 0, the same phase number as Created.
    /// </summary>
    UnknownRequestType = -1,
    Created = 0,

    // Pokud je request načten, tak se musí vyhodnotit na jaký krok nastavit
    Validate = 100, // Ověřuji vyplněná data a nastavuji krok default dle poslední vyplněné informace
    Validated = 101, // Všechna data jsou vyplněna

    // První krok - vyplnění Záhlaví
    FillData = 200,

    // Výběr plátce
    FillData_SelectPayParent = 201,
    FillData_PayParentSelected = 202,

    // Výběr typu platby
    FillData_SelectPayment = 203,
    FillData_PaymentSelected = 204,

    // Výběr nástroje
    FillData_SelectAdditionalHardware = 205,
    FillData_AdditionalHardwareSelected = 206,

    // Vyplnění dat o subjektu
    FillData_FillApplicantData = 207,
    FillData_ApplicantDataFilled = 208,

    // Rekapitulace
    Recapitulate = 300,

    // Tisk a podpis protokolu
    PrintSignProtocol = 400,
    PrintSignProtocol_PrintedOrSignedProtocol = 401,

    // Odeslání žádosti
    SendRequest = 500,
    SendRequest_SendOnStorage = 501,
    SendRequest_SendOnCa = 502,
    SendRequest_SendComplete = 503,

    // Čekání na vydání
    WaitForCa = 600,
    WaitForCa_WaitForInvoice = 601,
    WaitForCa_CertIssued = 602,
    WaitForCa_RejectedOrCancelled = 603,

    // Uložení certifikátu
    SaveCert = 700,
    SaveCert_SavedCert = 701,

    // Tisk smlouvy
    PrintSignAgreement = 800,
    PrintSignAgreement_PrintedOrSignedAgreement = 801,
    PrintSignAgreement_SendAgreementOnStorage = 802,

    // Dokončení žádosti
    Finish = 900
}
