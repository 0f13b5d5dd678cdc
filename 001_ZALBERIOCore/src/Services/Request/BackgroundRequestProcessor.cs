/*
 * Polls a certificate authority for the state of pending requests on a one-shot timer and saves
 * the requests whose state changed. StartAsync arms the timer, and each tick runs ProcessRequests
 * under a single-slot semaphore. A tick with no authenticated operator waits for a login event
 * instead of re-arming the timer. Otherwise the tick loads pending requests and checks the master
 * and each slave certificate request through CheckRequestAsync. ProcessRequestAsync then derives
 * the overall state: rejected, or issued with a proforma invoice received, missing or not needed.
 * StopAsync disposes the timer and cancels the shared token, which ends a running pass between
 * requests.
 */
using System.Diagnostics;
using System.Threading;
using ZALBERIO.Abstractions.Models.Attachments;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.Services.Security;
using ZALBERIO.Infrastructure.Entities;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace ZALBERIO.Core.Services.Request;

public class BackgroundRequestProcessor : IHostedService
{
    /// <summary>
    /// Holds one slot, so timer callbacks and the pass each one runs never overlap.
    /// </summary>
    private readonly SemaphoreSlim _semaphore = new(1);
    private readonly ILogger<BackgroundRequestProcessor> _logger;
    private readonly IRequestService _requestService;
    private readonly DorteLorService _caService;
    private readonly IAuthenticationStateProvider _authenticationStateProvider;
    private readonly IOptionsMonitor<AppOptions> _options;
    /// <summary>
    /// One-shot timer: its period is infinite, and it is re-armed after each pass or after login.
    /// </summary>
    private Timer? _timer;
    /// <summary>
    /// Guards against a second start while running, and is the cancellation fallback once the token
    /// source has been cleared.
    /// </summary>
    private bool _isRunning;
    /// <summary>
    /// Created on each start and cancelled on stop; the timer callback and the per-request loop
    /// both read its token.
    /// </summary>
    private CancellationTokenSource? _cancellationTokenSource;

    public BackgroundRequestProcessor(ILogger<BackgroundRequestProcessor> logger, IRequestService requestService, DorteLorService caService,
        IAuthenticationStateProvider authenticationStateProvider, IOptionsMonitor<AppOptions> options)
    {
        _logger = logger;
        _requestService = requestService;
        _caService = caService;
        _authenticationStateProvider = authenticationStateProvider;
        _options = options;
    }

    /// <summary>
    /// A repeated call while running returns at once, so no second timer is created.
    /// </summary>
    public Task StartAsync(CancellationToken cancellationToken)
    {
        if (_isRunning)
        {
            return Task.CompletedTask;
        }
        
        _cancellationTokenSource = new CancellationTokenSource();
        
        _logger.LogRequestProcessorStarting();
        // The first check waits BackgroundRequestCheckStartDelay, read from options at start time.
        _timer = new Timer(ProcessRequests, null, _options.CurrentValue.BackgroundRequestCheckStartDelay, Timeout.InfiniteTimeSpan);
        _isRunning = true;
        _logger.LogRequestProcessorStarted();
        
        return Task.CompletedTask;
    }

    public async Task StopAsync(CancellationToken cancellationToken)
    {
        _logger.LogInformation("Stopping background request processor");
        // The timer is disposed before the token is cancelled, so no new tick starts while a
        // running pass sees cancellation and stops between requests.
        _isRunning = false;
        
        if (_timer != null)
        {
            await _timer.DisposeAsync();
            _timer = null;
        }
        
        if (_cancellationTokenSource != null)
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _cancellationTokenSource = null;
        }
    }
    
    /// <summary>
    /// A failure on one request is logged and the loop moves on, so the other requests are still
    /// checked and saved.
    /// </summary>
    public async Task ProcessPendingRequests()
    {
        _logger.LogInformation("Getting requests to process");
        var pending = await _requestService.GetPendingRequestsAsync();
        _logger.LogInformation("Found {Count} requests to process", pending.Count);
        
        if (pending.Count == 0)
        {
            return;
        }
        
        LogDebugRequests(pending);
        
        foreach (var req in pending)
        {
            _logger.LogDebug("Processing request {RequestId}", req.MasterRequest.RequestInfo.CaRequestId);

            // Cancellation is checked only between requests, so a request already being checked
            // finishes first.
            if (_cancellationTokenSource!.Token.IsCancellationRequested)
            {
                _logger.LogDebug("Cancellation requested, stopping processing requests");
                return;
            }
            
            try
            {
                var toUpdate = await ProcessRequestAsync(req);
                // A request is written back only when ProcessRequestAsync reports a change, which
                // avoids a store write on each poll.
                if (toUpdate)
                {
                    await _requestService.UpdateRequestAsync(req);
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error processing request {RequestId}", req.MasterRequest.RequestInfo.CaRequestId);
            }
        }
    }
    
    private void ProcessRequests(object? state)
    {
        // The scope lasts until the method returns, and the pass below is awaited synchronously,
        // so the whole pass runs inside it.
        using var _ = _semaphore.WaitScope(_cancellationTokenSource!.Token);
        
        // Without an authenticated operator the timer is not re-armed; polling resumes only
        // through WaitForAuthenticated.
        if (!_authenticationStateProvider.GetAuthenticationState().IsAuthenticated)
        {
            _logger.LogDebug("Operator is not authenticated, cannot check requests in process");
            _authenticationStateProvider.LoginSessionChanged += WaitForAuthenticated;
            return;
        }

        Task.Run(async () =>
        {
            try
            {
                // After StopAsync the source is null and _isRunning is false, so the expression is
                // true and the pass is skipped.
                if (_cancellationTokenSource?.Token.IsCancellationRequested ?? !_isRunning)
                {
                    return;
                }

                await ProcessPendingRequests();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error processing requests");
            }

            try
            {
                // Re-arming after the pass, rather than on a fixed period, keeps
                // RequestCheckInterval as the gap between the end of one pass and the start of the
                // next.
                _timer?.Change(_options.CurrentValue.RequestCheckInterval, Timeout.InfiniteTimeSpan);
            }
            catch (ObjectDisposedException)
            {
                // The processor was stopped during the pass, so nothing is re-armed.
            }
        }).GetAwaiter().GetResult();
    }
    
    private void WaitForAuthenticated(object? sender, EventArgs e)
    {
        // Login events that leave the operator unauthenticated, or that arrive after stop has
        // cleared the timer, are ignored, and the handler stays subscribed for the next event.
        if (!_authenticationStateProvider.GetAuthenticationState().IsAuthenticated || _timer is null)
        {
            return;
        }
        
        _logger.LogDebug("Operator authenticated, starting request processing");
        // Unsubscribing first means a later login event cannot re-arm the timer a second time.
        _authenticationStateProvider.LoginSessionChanged -= WaitForAuthenticated;
        _timer!.Change(_options.CurrentValue.BackgroundRequestCheckStartDelay, Timeout.InfiniteTimeSpan);
    }

    private async Task<bool> ProcessRequestAsync(RequestModel req)
    {
        // Returns whether the request must be saved: true when any certificate request changed
        // state, when all are rejected, or when the request is issued and its invoice was checked.
        const bool toUpdate = true;
        
        _logger.LogDebug("Processing request {RequestId} in state {RequestState}", req.MasterRequest.RequestInfo.CaRequestId, req.State);

        
        
        var update = false;
        var master = req.MasterRequest;
        var slaves = req.SlaveRequests;
        // The master is at index 0 and the slaves follow in order, which the write-back below
        // relies on.
        List<CertificateRequestModel> requests = [master, ..slaves];

        
        
        try
        {
            for (var i = 0; i < requests.Count; i++)
            {
                _logger.LogDebug("Checking request at index {Index}", i);
                
                var request = requests[i];
                var checkedRequest = await CheckRequestAsync(request);

                // CheckRequestAsync returns the same instance for requests already issued or
                // rejected, so those never count as changes.
                if (checkedRequest == request)
                {
                    _logger.LogDebug("Request {CaRequestId} is in the same state as before", request.RequestInfo.CaRequestId);
                    continue;
                }
                
                update |= toUpdate;
                
                requests[i] = checkedRequest;
                if (checkedRequest.RequestInfo is RejectedCaRequest rejected)
                {
                    _logger.LogRequestRejected(request.RequestInfo.CaRequestId, rejected.Error.Code, rejected.Error.Message ?? "No rejection message provided by CA",
                        rejected.Error.OpicaNote ?? "OPICA left no note");
                    update = toUpdate;
                }
            }
        }
        finally
        {
            // Runs even when a check throws, so requests checked before the failure keep their new
            // state on the model; the exception still reaches the caller, which then skips the
            // save.
            req.MasterRequest = requests[0];
            if (requests.Count > 1)
            {
                // For a master with two slaves, the range 1..3 takes the two slaves back; with no
                // slaves the existing SlaveRequests list is left as it is.
                req.SlaveRequests = requests[1..requests.Count];
            }
        }

        if (req.AllRequestsAreInRejectedState())
        {
            _logger.LogDebug("All requests for master request ({MasterRequestId} are rejected, setting state to Rejected", req.MasterRequest.RequestInfo.CaRequestId);
            req.State = RequestStep.Rejected;
            return toUpdate;
        }
        
        if (req.IsIssued())
        {
            _logger.LogRequestIssued(req.MasterRequest.RequestInfo.CaRequestId);
            var pif = await _caService.GetInvoiceForRequestAsync(req);
            // The counter grows on every pass that finds the request issued, since issued requests
            // keep coming back as pending until their state changes.
            req.ProformaInvoiceRequestCounter++;
            _logger.LogRequestInvoiceCounter(req.MasterRequest.RequestInfo.CaRequestId, req.ProformaInvoiceRequestCounter);

            // A zero-priced invoice means none is expected; otherwise the PDF data may or may not
            // have arrived yet.
            req.ShouldHaveProformaInvoice = !pif.IsZero;
            update = toUpdate;
            
            if (req.ShouldHaveProformaInvoice && pif.Data is not null)
            {
                _logger.LogRequestInvoiceState(req.MasterRequest.RequestInfo.CaRequestId, "Invoice received");
                req.ProformaInvoicePrice = pif.Price;
                // The PDF is attached only once, even if later passes fetch the invoice again.
                if (req.ProformaInvoice is null)
                {
                    req.Attachments.Add(new Attachment(new AttachmentFile($"{req.MasterRequest.RequestInfo.CaRequestId}_proformaInvoice", ".pdf", pif.Data),
                        AttachmentType.ProformaInvoice));
                }
                req.State = req.ActualState = RequestStep.ProformaInvoiceReceived;
            }
            else if (req.ShouldHaveProformaInvoice && pif.Data is null)
            {
                _logger.LogRequestInvoiceState(req.MasterRequest.RequestInfo.CaRequestId, "Invoice not received yet");
                // The request stays in ProformaInvoiceMiss, and the next pass asks the CA for the
                // invoice again.
                req.State = req.ActualState = RequestStep.ProformaInvoiceMiss;
            }
            else if (!req.ShouldHaveProformaInvoice)
            {
                _logger.LogRequestInvoiceState(req.MasterRequest.RequestInfo.CaRequestId, "No invoice needed - 0 price");
                req.State = req.ActualState = RequestStep.ProformaInvoiceReceived;
            }
        }
        
        return update;
    }

    private async Task<CertificateRequestModel> CheckRequestAsync(CertificateRequestModel request)
    {
        _logger.LogCheckingRequest(request.RequestInfo.CaRequestId);

        // Requests in the pending set must already have been sent, so an unsent one throws instead
        // of being polled.
        if (request.RequestInfo is UnsentCaRequest)
        {
            throw new UnreachableException($"RequestInfo for request ({request.RequestInfo.CaRequestId}) has unexpected type of {request.RequestInfo.GetType()}");
        }
        // Issued and rejected requests are final, so the CA is not queried and the same instance
        // is returned.
        if (request.RequestInfo is IssuedCaRequest)
        {
            _logger.LogRequestIsAlreadyIssued(request.RequestInfo.CaRequestId);
            return request;
        }
        if (request.RequestInfo is RejectedCaRequest)
        {
            _logger.LogRequestIsAlreadyRejected(request.RequestInfo.CaRequestId);
            return request;
        }
                
        // The CA service returns the request with its current state, whose RequestInfo type is
        // then logged as the state name.
        var apiRequest = await _caService.CheckRequestStateAsync(request);
        _logger.LogRequestChecked(request.RequestInfo.CaRequestId, apiRequest.RequestInfo.GetType().Name);
                
        return apiRequest;
    }
    
    private void LogDebugRequests(IEnumerable<RequestModel> reqs)
    {
        // Serializing every request to anonymized JSON is skipped unless debug logging is enabled.
        if (!_logger.IsEnabled(LogLevel.Debug))
        {
            return;
        }
        
        _logger.LogDebugJson("Processing requests (anonymized): {Reqs}", reqs.Select(x => x.ToAnonymizedJson(false)));
    }
}

internal static partial class RequestLoggerExtensions
{
    /// <summary>
    /// The [LoggerMessage] attribute makes the logging source generator produce these partial
    /// method bodies.
    /// </summary>
    [LoggerMessage(LogLevel.Information, Message = "Background request processor starting")]
    public static partial void LogRequestProcessorStarting(this ILogger logger);
    
    [LoggerMessage(LogLevel.Information, Message = "Background request processor started")]
    public static partial void LogRequestProcessorStarted(this ILogger logger);
    
    [LoggerMessage(LogLevel.Information, Message = "Background request processor stopping")]
    public static partial void LogRequestProcessorStopping(this ILogger logger);
    
    [LoggerMessage(LogLevel.Information, Message = "Background request processor stopped")]
    public static partial void LogRequestProcessorStopped(this ILogger logger);
    
    // Request processing
    [LoggerMessage(LogLevel.Information, Message = "RequestId {RequestId} | Checking request state on CA")]
    public static partial void LogCheckingRequest(this ILogger logger, string requestId);

    [LoggerMessage(LogLevel.Information, Message = "RequestId {RequestId} | Request state on CA checked, request is in state {RequestState}")]
    public static partial void LogRequestChecked(this ILogger logger, string requestId, string requestState);
    
    [LoggerMessage(LogLevel.Debug, Message = "RequestId {RequestId} | Request is already issued, there is no need to call CA")]
    public static partial void LogRequestIsAlreadyIssued(this ILogger logger, string requestId);

    [LoggerMessage(LogLevel.Debug, Message = "RequestId {RequestId} | Request is already rejected, there is no need to call CA")]
    public static partial void LogRequestIsAlreadyRejected(this ILogger logger, string requestId);

    [LoggerMessage(LogLevel.Error,
        Message = "RequestId {RequestId} | Request got rejected by CA\n{RejectionCode}: {RejectionMessage}\nOpica note: {OpicaNote}")]
    public static partial void LogRequestRejected(this ILogger logger, string requestId, string rejectionCode, string rejectionMessage, string opicaNote);

    [LoggerMessage(LogLevel.Information, Message = "RequestId {RequestId} | Request issued, checking invoice")]
    public static partial void LogRequestIssued(this ILogger logger, string requestId);

    [LoggerMessage(LogLevel.Debug, Message = "RequestId {RequestId} | Invoice check counter: {InvoiceCounter}")]
    public static partial void LogRequestInvoiceCounter(this ILogger logger, string requestId, uint invoiceCounter);

    [LoggerMessage(LogLevel.Debug, Message = "RequestId {RequestId} | Invoice check state: {InvoiceState}")]
    public static partial void LogRequestInvoiceState(this ILogger logger, string requestId, string invoiceState);

    /// <summary>
    /// Writes the same text as the direct call in StopAsync.
    /// </summary>
    public static void RequestProcessorStopping(this ILogger logger)
    {
        logger.LogInformation("Stopping background request processor");
    }
}
