/*
 * Declares source-generated logging methods for request validation. Every message begins with the
 * CA request id, so all entries for one request share a searchable prefix. The generator
 * implements the partial methods and binds each template placeholder to the parameter with the
 * same name, matched without regard to case.
 */
using System;
using ZALBERIO.Abstractions.Services.CA;
using Microsoft.Extensions.Logging;

namespace ZALBERIO.ViewModels.Request.Validation;

internal static partial class RequestValidationLoggerExtensions
{
    [LoggerMessage(Level = LogLevel.Information, Message = "RequestId: {CaRequestId} | {message}")]
    public static partial void LogRequestInformation(this ILogger logger, string caRequestId, string message);

    [LoggerMessage(Level = LogLevel.Debug, Message = "RequestId: {CaRequestId} | {message}")]
    public static partial void LogRequestDebug(this ILogger logger, string caRequestId, string message);

    /// <summary>
    /// The exception is passed through separately from the message, so the logger records its
    /// details and stack trace.
    /// </summary>
    [LoggerMessage(Level = LogLevel.Error, Message = "RequestId: {CaRequestId} | {message}")]
    public static partial void LogRequestError(this ILogger logger, string caRequestId, Exception exception, string message);

    [LoggerMessage(Level = LogLevel.Debug, Message = "RequestId: {CaRequestId} | Checking email {Email} verification state")]
    public static partial void LogRequestEmailVerificationCheck(this ILogger logger, string caRequestId, string email);

    /// <summary>
    /// Logs the status as a structured value, so entries can be filtered by verification status.
    /// </summary>
    [LoggerMessage(Level = LogLevel.Debug, Message = "RequestId: {CaRequestId} | Email {Email} verification has status {VerificationStatus}")]
    public static partial void LogRequestEmailVerificationStatus(this ILogger logger, string caRequestId, string email, EmailVerificationStatus verificationStatus);

    /// <summary>
    /// Logged at Information level, unlike the per-email checks, so it still appears when Debug
    /// output is filtered out.
    /// </summary>
    [LoggerMessage(Level = LogLevel.Information, Message = "RequestId: {CaRequestId} | All emails for this request are successfully verified")]
    public static partial void LogRequestAllEmailsVerified(this ILogger logger, string caRequestId);

    [LoggerMessage(Level = LogLevel.Debug, Message = "RequestId: {CaRequestId} | Sending verification request to email {Email}")]
    public static partial void LogRequestEmailVerificationSend(this ILogger logger, string caRequestId, string email);
}
