namespace ZALBERIO.Abstractions.Models.Request.TALNEVO;

// Poskytovatelé platebních služeb
public enum RoleOfPSP
{
    /// <summary>
    /// Same member names and order as V12.RoleOfPSP, so values 0 to 3 line up between the two
    /// enums.
    /// </summary>
    PSP_AS, // Poskytovatel platebních služeb – ověřování aplikací (Account Servicing)
    PSP_PI, // Poskytovatel platebních služeb – zahájení platby (Payment Initiation)
    PSP_AI, // Poskytovatel platebních služeb – přístup k informacím o účtu (Account Information)
    PSP_IC // Poskytovatel platebních služeb – vydávání platebních instrumentů (Issuing of Card-Based Payment Instruments)
}
