/*
 * Replaces the numeric prefix of a request id with the Code produced by CodeRA.FromNumericString
 * and keeps the rest of the id.
 */
using ZALBERIO.Guard;
using ZALBERIO.Abstractions.Services.Security;

namespace ZALBERIO.Abstractions.Models.Helpers;

public static class RequestIdHelper
{
    public static string TransformFromNumericRaCode(string requestId)
    {
        ThrowHelper.ThrowIfNullOrTooShort(requestId, 6);
        
        // If the third character is '0', the prefix is 5 characters; otherwise it is 6. Example:
        // "1203456" splits into "12034" + "56", and "1234567" into "123456" + "7".
        var raCode = CodeRA.FromNumericString(requestId[2] == '0' ? requestId[..5] : requestId[..6]);
            
        var rq = requestId[2] != '0' ? requestId[6..] : requestId[5..];
        var idWithRaCodeName = raCode.Code + rq;

        return idWithRaCodeName;
    }
}
