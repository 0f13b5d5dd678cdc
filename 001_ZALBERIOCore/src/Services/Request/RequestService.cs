/*
 * Manages certificate requests held as RequestModel objects: it turns raw input into a model,
 * stores, reads, copies, updates and deletes it through the repository, and moves it through a
 * fixed sequence of RequestStep values. Every store call maps between model and entity with
 * RequestModelMapper, and add, copy, update and delete then raise RequestChanged with the request
 * id and the kind of change. A cached selected request is returned by GetRequestAsync without a
 * repository call, and UpdateRequestAsync replaces it when the ids match. AdvanceRequestAsync
 * computes the next step with GetNextStep, saves, and then asks the derived class for the route
 * through the abstract GetNextRoute.
 */
using System.Text;
using ZALBERIO.Abstractions.Models;
using ZALBERIO.Abstractions.Models.Attachments;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.PayParent;
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Core.Mappers.Request;
using ZALBERIO.Core.Services.Request.Parsers;
using ZALBERIO.Guard;
using ZALBERIO.Infrastructure.Filters;
using ZALBERIO.Infrastructure.Repositories.Request;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace ZALBERIO.Core.Services.Request;

/// <summary>
/// Derived classes supply only the route names for steps; the step sequence, persistence and change
/// notification live here.
/// </summary>
public abstract class RequestService : IRequestService
{
    protected readonly ILogger<RequestService> _logger;
    protected readonly IRequestRepository _reqRepository;

    protected readonly IOptionsMonitor<RequestServiceOptions> _options;

    protected readonly IRequestParsingService _requestParsingService;
    protected readonly IPKCS10Parser _pkcs10Parser;
    protected readonly DorteLorForRaService _caForRaService;
    protected readonly IOptionsMonitor<Features> _features;

    private readonly ICertificateRequestValidationService _requestValidationService;
    private readonly TimeProvider _timeProvider;

    /// <summary>
    /// Cached current request; because GetRequestAsync hands back this same instance on an id
    /// match, edits made to it are seen by later callers even before they are saved.
    /// </summary>
    protected ZALBERIO.Abstractions.Models.Request.RequestModel _selectedRequest;

    protected RequestService(ILogger<RequestService> log, IRequestRepository reqRepository,
        IOptionsMonitor<RequestServiceOptions> options, IRequestParsingService requestParsingService,
        IPKCS10Parser pkcs10Parser, DorteLorForRaService caForRaService, IOptionsMonitor<Features> features,
        ICertificateRequestValidationService requestValidationService, TimeProvider timeProvider)
    {
        _logger = log;
        _reqRepository = reqRepository;
        _options = options;
        _requestParsingService = requestParsingService;
        _pkcs10Parser = pkcs10Parser;
        _caForRaService = caForRaService;
        _features = features;
        _requestValidationService = requestValidationService;
        _timeProvider = timeProvider;
    }

    /// <summary>
    /// Raised with Added by CreateRequestAsync and CopyRequestAsync, Updated by UpdateRequestAsync
    /// (and so by AdvanceRequestAsync, ValidateRequestAsync and SpecifyRequestType), and Removed by
    /// DeleteRequestAsync; parsing and in-memory setters such as SetQscd raise nothing.
    /// </summary>
    public event EventHandler<RequestChangedEventArgs> RequestChanged;

    #region implemented interface's methods

    public async Task<ZALBERIO.Abstractions.Models.Request.RequestModel> CreateRequestFromDataAsync(RaInData data)
    {
        // Parsing and storing run together on a thread-pool task, and the caller awaits the stored
        // model.
        return await Task.Run(async () =>
        {
            // Parsing fills defaults such as 365-day validity and the starting step before
            // anything is stored.
            ZALBERIO.Abstractions.Models.Request.RequestModel request = await ParseRequestAsync(data);
            // The parsed model is replaced by the one rebuilt from the stored entity, so it
            // carries the repository-assigned id.
            request = await CreateRequestAsync(request);

            return request;
        });
    }

    public Pkcs10Properties SplitPkcs10(CertificateRequestModel model)
    {
        // General PKCS#10 properties come from the PEM text first; only the card number is then
        // overwritten from the CA service lookups.
        var props = _pkcs10Parser.GetPropertiesPEM(model.Pkcs10);

        props.CardNumber = _caForRaService.GetDortelorCardNumberFromRequest(model.Pkcs10);
        // The DORTELOR card number is preferred. The EOP number is looked up only when that result is
        // null.
        props.CardNumber ??= _caForRaService.GetEopNumberFromRequest(model.Pkcs10);

        return props;
    }

    /// <summary>
    /// Creates and saves new RequestModel.
    /// </summary>
    /// <param name="request">Initial request data from input</param>
    public async Task<ZALBERIO.Abstractions.Models.Request.RequestModel> CreateRequestAsync(
        ZALBERIO.Abstractions.Models.Request.RequestModel request)
    {
        ThrowHelper.ThrowIfNull(request);

        // The model goes through an entity round trip so the returned model reflects what the
        // repository actually stored, including generated ids.
        var requestEntity = RequestModelMapper.ToEntity(request);
        requestEntity = await _reqRepository.AddRequestAsync(requestEntity);
        request = RequestModelMapper.ToModel(requestEntity);

        // A new request starts with its current step equal to its recorded step;
        // AdvanceRequestAsync and UpdateRequestAsync later compare the two.
        request.ActualState = request.State;
        OnRequestChanged(request.Id, RequestChangedType.Added);
        return request;
    }

    /// <summary>
    /// Get request by its ID.
    /// </summary>
    public async Task<ZALBERIO.Abstractions.Models.Request.RequestModel> GetRequestAsync(int requestId)
    {
        // When nothing is selected the null id never equals an int, so the repository is queried;
        // a match returns the cached instance, unsaved edits included.
        if (_selectedRequest?.Id == requestId)
        {
            return _selectedRequest;
        }

        var request = await _reqRepository.GetRequestByIdAsync(requestId);

        // An unknown id yields null rather than an exception.
        return request is null ? null : RequestModelMapper.ToModel(request);
    }

    public async Task<ZALBERIO.Abstractions.Models.Request.RequestModel> CopyRequestAsync(ZALBERIO.Abstractions.Models.Request.RequestModel request)
    {
        _logger.LogInformation("Request {CaRequestId} | Copying request", request.MasterRequest.RequestInfo.CaRequestId);
        // The repository builds the copy from a freshly mapped entity of the source, so the source
        // model itself is left unchanged.
        var newEntity = await _reqRepository.CopyRequestEntityAsync(RequestModelMapper.ToEntity(request));
        
        //Clear fields from old entity
        newEntity.ErrorsJson = null;
        // The copy restarts at Draft in both step fields, so it must go through every step again
        // from the beginning.
        newEntity.State = (int)RequestStep.Draft;
        newEntity.ActualState = (int)RequestStep.Draft;
        // Protocol attachments are not carried into the copy; all other attachment types stay.
        newEntity.Attachments.RemoveAll(a => a.Type == (int)AttachmentType.Protocol);
        await _reqRepository.UpdateRequestAsync(newEntity);
        
        // The model is mapped from the copied entity after the second save, so its id is the
        // copy's, and that id is what the Added event reports.
        var newModel = RequestModelMapper.ToModel(newEntity);
        OnRequestChanged(newModel.Id, RequestChangedType.Added);
        return newModel;
    }

    public async Task<List<ZALBERIO.Abstractions.Models.Request.RequestModel>> GetAllRequestsAsync()
    {
        // Sorted by id descending, so the highest id comes first.
        var requestEntities = await _reqRepository.GetAllRequestsAsync(new GetRequestsFilter
                                                                       {
                                                                           OrderBy = GetRequestsFilter.OrderByProperty.Id,
                                                                           Order = Order.Descending,
                                                                       });
        return RequestModelMapper.ToModels(requestEntities);
    }

    public async Task UpdateRequestAsync(ZALBERIO.Abstractions.Models.Request.RequestModel request)
    {
        ThrowHelper.ThrowIfNull(request);

        _logger.LogInformation("Request {CaRequestId} | Saving changes to request", request.MasterRequest.RequestInfo.CaRequestId);
        
        // Keeps the cache in step with the caller: if an update arrives for the selected id
        // through a different instance, that instance becomes the selected one, so GetRequestAsync
        // returns the saved version.
        var selectedId = _selectedRequest?.Id;
        var requestId = request.Id;
        
        if (selectedId == requestId && selectedId != null)
        {
            if (!ReferenceEquals(request, _selectedRequest))
            {
                _selectedRequest = request;
            }
        }

        // State is never saved below ActualState; for example ActualState Validation with State
        // RequestTypeSelected is stored with State Validation, provided Validation has the higher
        // enum value.
        if (request.ActualState > request.State)
        {
            request.State = request.ActualState;
        }

        var requestEntity = RequestModelMapper.ToEntity(request);
        var updatedRequestEntity = await _reqRepository.UpdateRequestAsync(requestEntity);
        
        // From here the saved ids are copied back into the existing model in place instead of
        // returning a new model, so references held elsewhere, such as the selected request, see
        // the ids the repository assigned.
        request.Id = updatedRequestEntity.Id;
        
        if (request.ActingOnBehalf != null && updatedRequestEntity.ActingOnBehalfPerson != null)
        {
            request.ActingOnBehalf.Id = updatedRequestEntity.ActingOnBehalfPerson?.Id;
        }
        
        if (request.ApplicantInfo != null && updatedRequestEntity.Applicant != null)
        {
            request.ApplicantInfo.Id = updatedRequestEntity.Applicant.Id;
            
            if (request.ApplicantInfo.IdpDocument is not null && updatedRequestEntity.Applicant.IdpDocument != null)
            {
                // IdpDocument and MasterRequest are records, so a with-expression builds a new
                // instance carrying the saved id and that instance is assigned back.
                request.ApplicantInfo.IdpDocument = request.ApplicantInfo.IdpDocument with
                {
                    Id = updatedRequestEntity.Applicant.IdpDocument.Id
                };
            }
        }
        
        // Unlike the other parts, the master request id is taken from the saved entity with no
        // null check.
        request.MasterRequest = request.MasterRequest with
        {
            Id = updatedRequestEntity.MasterRequest.Id
        };
        
        if (request.Psd2Attributes != null && updatedRequestEntity.Psd2Data != null)
        {
            request.Psd2Attributes.Id = updatedRequestEntity.Psd2Data.Id;
        }
        
        if (request.OrganizationInfo != null && updatedRequestEntity.OrganizationBillingData != null)
        {
            request.OrganizationInfo.Id = updatedRequestEntity.OrganizationBillingData.Id;
        }

        // The hardware list is rebuilt from the saved entity only when the model already held
        // items; a null or empty list is left as it is.
        if (request.HardwareSoldWithCertificate is { Count: > 0 })
        {
            request.HardwareSoldWithCertificate.Clear();
            foreach (var hw in updatedRequestEntity.AdditionalHardware)
            {
                request.HardwareSoldWithCertificate.Add(RequestModelMapper.ToModel(hw));
            }
        }
        
        // Slave requests are replaced by their saved versions only when the model had any, so a
        // request without slaves is never given slaves here.
        if (request.SlaveRequests.Count != 0)
        {
            request.SlaveRequests.Clear();
            foreach (var slaveRequest in updatedRequestEntity.SlaveRequests)
            {
                request.SlaveRequests.Add(RequestModelMapper.ToModel(slaveRequest));
            }
        }
        
        // Attachments follow the same rule: rebuilt from the saved entity only when the model
        // already had some.
        if (request.Attachments.Count != 0)
        {
            request.Attachments.Clear();
            foreach (var attachment in updatedRequestEntity.Attachments)
            {
                request.Attachments.Add(RequestModelMapper.ToModel(attachment));
            }
        }
        
        OnRequestChanged(request.Id, RequestChangedType.Updated);
        _logger.LogInformation("Request {CaRequestId} | Request changes saved", request.MasterRequestCaId);
    }

    /// <summary>
    /// Set currently processed request.
    /// </summary>
    /// <param name="request">Request</param>
    public void SetSelectedRequest(ZALBERIO.Abstractions.Models.Request.RequestModel request)
    {
        // Passing null clears the cache, so GetRequestAsync then always goes to the repository.
        _selectedRequest = request;
    }
    
    public void SelectPayParent(ZALBERIO.Abstractions.Models.Request.RequestModel request, AvailablePayParent selectedPayParent)
    {
        // A zero-price pay parent supplies its own billing data: the organization info is rebuilt
        // from it, keeping the existing organization id (0 when there was none) so the stored
        // record is reused, and payment is set to None.
        if (selectedPayParent.Price.IsZeroPrice())
        {
            var payParentBillingData = selectedPayParent.BillingData;
            request.OrganizationInfo = new LegalEntity
            {
                Name = payParentBillingData.FirmName,
                CinNumber = payParentBillingData.OrganizationIdentifier,
                VatNumber = payParentBillingData.VatNumber,
                Country = payParentBillingData.Country,
                Address = new Address
                {
                    Country = payParentBillingData.Country,
                    Street = payParentBillingData.Street,
                    HouseNumber = payParentBillingData.StreetNumber,
                    City = payParentBillingData.City,
                    PostalCode = payParentBillingData.PostalCode
                },
                Id = request.OrganizationInfo?.Id ?? 0
            };
            request.Payment = PaymentType.None;
        }
        // If selected new pay parent with other pay parent ID, clear organization billing data
        else if (request.SelectedPayParent?.PayParentId != selectedPayParent.PayParentId)
        {
            request.OrganizationInfo = null;
        }
        
        // The pay parent is stored in every branch; GetNextStep reads it to choose between
        // branches.
        request.SelectedPayParent = selectedPayParent;
    }
    
    public async Task DeleteRequestAsync(ZALBERIO.Abstractions.Models.Request.RequestModel request)
    {
        ThrowHelper.ThrowIfNull(request);

        _logger.LogInformation("Request {CaRequestId} | Deleting request", request.MasterRequest.RequestInfo.CaRequestId);
        
        // The whole model is mapped to an entity for the repository delete; the Removed event is
        // raised only after that call returns.
        var talnevoRequestEntity = RequestModelMapper.ToEntity(request);
        await _reqRepository.DeleteRequestAsync(talnevoRequestEntity);
        
        OnRequestChanged(request.Id, RequestChangedType.Removed);
        _logger.LogInformation("Request {CaRequestId} | Request deleted", request.MasterRequestCaId);
    }

    public Task<ZALBERIO.Abstractions.Models.Request.RequestModel> ParseRequestAsync(RaInData input)
    {
        _logger.LogInformation("Parsing request");
        _logger.LogDebugJson("Request data: {RequestData}", input);
        
        // The raw bytes are decoded as UTF-8 before being handed to the parsing service.
        var req = _requestParsingService.Parse(Encoding.UTF8.GetString(input.RequestData));
        // Additional properties are attached first because CheckRequestAdditionalData reads them
        // in the following steps.
        req.AdditionalData = input.AdditionalProperties;
        CheckParsedRequestValidity(req);
        CheckRequestAdditionalData(req);
        SetRenewalRequestAcceptanceTime(req);
        // If the master or any slave lacks a billing type, both step fields are set to
        // NoneBillingEntered and the master billing type is cleared, even when only a slave was
        // missing one; SpecifyRequestType later fills it in.
        if (HasNoBillingType(req))
        {
            req.State = req.ActualState = RequestStep.NoneBillingEntered;
            req.MasterRequest = req.MasterRequest with
            {
                BillingType = null
            };
        }
        
        _logger.LogInformation("Request parsed");
        _logger.LogDebugJson("Parsed request data: {Request}", req);
        
        // All work is synchronous, so the result is wrapped in a completed task.
        return Task.FromResult(req);
        
        bool HasNoBillingType(ZALBERIO.Abstractions.Models.Request.RequestModel req)
        {
            // A null request or master request also counts as having no billing type.
            return req?.MasterRequest?.BillingType is null || req.SlaveRequests.Any(x => x.BillingType is null);
        }

        void SetRenewalRequestAcceptanceTime(ZALBERIO.Abstractions.Models.Request.RequestModel req)
        {
            // The acceptance time is set only when the request is a renewal and renewal data is
            // present, using the injected TimeProvider's local time.
            if (req.IsRenewal && req.CertificateRenewal is { } renewal)
            {
                renewal.RequestAcceptanceTime = _timeProvider.GetLocalNow().LocalDateTime;
            }
        }
    }

    public async Task<RequestInfo> GetRequestInfoAsync(int id)
    {
        // Maps a single request summary from the repository lookup by id.
        return RequestModelMapper.ToModel(await _reqRepository.GetRequestInformationsAsync(id));
    }

    public async Task<IReadOnlyList<RequestInfo>> GetRequestInfoForAllRequestsAsync()
    {
        // Unlike GetAllRequestsAsync, these summaries are sorted by id ascending.
        return RequestModelMapper.ToModels(await _reqRepository.GetAllRequestInformationsAsync(new GetRequestsFilter
        {
            Order = Order.Ascending,
            OrderBy = GetRequestsFilter.OrderByProperty.Id
        }));
    }
    
    public async Task<ZALBERIO.Abstractions.Models.Request.RequestModel> FindRequestByCaIdAsync(string caId)
    {
        _logger.LogInformation("Finding request with CA ID {CaId} in application database", caId);
        // The CA id is checked before the repository is queried; a request that is not found
        // yields null.
        ThrowHelper.ThrowIfInvalidCaRequestId(caId);
        var requestEntity = await _reqRepository.FindByCaIdAsync(caId);
        if (requestEntity == null)
        {
            _logger.LogInformation("Request with CA ID {CaId} not found", caId);
            return null;
        }
        var requestModel=RequestModelMapper.ToModel(requestEntity);
        _logger.LogInformation("Request with CA ID {CaId} found",caId);
        return requestModel;
    }
    
    public async Task<string> AdvanceRequestAsync(ZALBERIO.Abstractions.Models.Request.RequestModel req)
    {
        ThrowHelper.ThrowIfNull(req);
        _logger.LogInformation("Request {CaRequestId} | Advancing request with ID {RequestId} from state {OldRequestState}", req.MasterRequestCaId, req.Id, req.State);
        // The current step always moves one step forward; the recorded State moves one step from
        // its own value only if the current step has passed it. For example, with both at
        // Validation on a non-renewal request, ActualState becomes ExemptionSelected and, if that
        // ranks higher, State does too.
        req.ActualState = GetNextStep(req.ActualState, req);
        if (req.ActualState > req.State)
        {
            req.State = GetNextStep(req.State, req);
        }

        // Saving also raises the Updated event and raises State to ActualState if it is still
        // behind.
        await UpdateRequestAsync(req);
        _logger.LogInformation("Request {CaRequestId} | Request with ID {RequestId} advanced to state {NewRequestStat}", req.MasterRequestCaId, req.Id, req.State);
        
        // The route is asked for only after the save, so the derived class sees the advanced and
        // stored steps.
        var nextRoute = GetNextRoute(req);
        _logger.LogInformation("Request {CaRequestId} | Next route for request with ID {RequestId} is {NextRoute}", req.MasterRequestCaId, req.Id,nextRoute);

        return nextRoute;
    }

    public async Task<IReadOnlyList<ZALBERIO.Abstractions.Models.Request.RequestModel>> GetPendingRequestsAsync()
    {
        _logger.LogDebug("Getting pending requests");
        // Newest id first, limited by RequestProcessStateRange as the repository applies it.
        var filter = new GetRequestsFilter
        {
            Order     = Order.Descending,
            OrderBy   = GetRequestsFilter.OrderByProperty.Id,
            RequestProcessStateRange = 600..602
        };


        var requests = await _reqRepository.GetAllRequestsAsync(filter);
        _logger.LogDebug("Found {RequestCount} pending requests", requests.Count);
        return RequestModelMapper.ToModels(requests);
    }

    public void SetQscd(ZALBERIO.Abstractions.Models.Request.RequestModel request, QscdSpecification qscdSpecification, string qscdDeviceId)
    {
        // Set master CA request
        request.MasterRequest = ChangeRequestQscd(request.MasterRequest, qscdSpecification, qscdDeviceId);

        // Set all slave CA requests
        for (int i = 0; i < request.SlaveRequests.Count; i++)
        {
            request.SlaveRequests[i] = ChangeRequestQscd(request.SlaveRequests[i], qscdSpecification, qscdDeviceId, true);
        }

        CertificateRequestModel ChangeRequestQscd(CertificateRequestModel certificateRequest, QscdSpecification spec, string deviceId, bool isSlave = false)
        {
            // Requests marked NotApplicable are returned untouched, so one call can set a device
            // on some requests and skip others.
            if (certificateRequest.QscdUsageSpecification == QscdSpecification.NotApplicable)
            {
                return certificateRequest;
            }
            
            if (!isSlave)
            {
                _logger.LogInformation("Request {CaRequestId} | Settings QscdSpecification to {Qscd Specification} with DeviceId {DeviceId}",
                    certificateRequest.RequestInfo.CaRequestId, spec, deviceId);
            }
            else
            {
                // Slave log lines also carry the master CA id so they can be matched to the master
                // request.
                _logger.LogInformation("Request {CaRequestId} | Settings QscdSpecification for slave request {SlaveRequestCaId} to {Qscd Specification} with DeviceId {DeviceId}",
                    request.MasterRequest.RequestInfo.CaRequestId, certificateRequest.RequestInfo.CaRequestId, spec, deviceId);
            }
            
            return certificateRequest with
            {
                QscdUsageSpecification = spec,
                QscdDeviceId = deviceId
            };
        }
    }

    public async Task ValidateRequestAsync(ZALBERIO.Abstractions.Models.Request.RequestModel request)
    {
        _logger.LogInformation("Request {RequestId} | Validating request", request.Id);
        
        // Old errors are cleared first, so the list only ever holds the results of this run.
        request.ValidationErrors.Clear();
        // Renewals skip validation entirely: the step is set to Validation and the method returns
        // without saving, so no Updated event is raised.
        if (request.IsRenewal)
        {
            _logger.LogInformation("Request {RequestId} | Request is renewal, renewal requests are ommited from validation", request.Id);
            request.ActualState = RequestStep.Validation;
            return;
        }

        try
        {
            // Errors from the master and from every slave are gathered into one list; an empty
            // list means the request is valid.
            request.ValidationErrors.AddRange(ValidateNonRenewalCertificateRequest(request.MasterRequest));
            foreach (var slaveRequest in request.SlaveRequests)
            {
                var slaveValidationErrors = ValidateNonRenewalCertificateRequest(slaveRequest);
                request.ValidationErrors.AddRange(slaveValidationErrors);
            }
            
            if (request.ValidationErrors.Count == 0)
            {
                _logger.LogInformation("Request {RequestId} | Request is valid", request.Id);
            }
            else
            {
                _logger.LogInformation("Request {RequestId} | Request is invalid", request.Id);
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Request {RequestId} | Error while validating request", request.Id);
            // A missing billing type adds a dedicated error whose message key depends on whether
            // the request has slaves; the two internal-error entries below are then added for
            // every exception, this one included.
            if (e is BillingTypeNotSetException)
            {
                if (request?.SlaveRequests is { Count: 0 })
                {
                    request.ValidationErrors.Add(new RequestValidationError(
                        "ValidateRequestViewModel_InitAsync_BillingTypeNotSetError",
                        "ValidateRequestViewModel_InitAsync_RequestTypeNotSetError",
                        true)
                    {
                        ErrorMessageIsResxKey = true
                    });
                }
                else
                {
                    request.ValidationErrors.Add(new RequestValidationError(
                        "ValidateRequestViewModel_InitAsync_BillingTypeNotSetError",
                        "ValidateRequestViewModel_InitAsync_TwinsRequestTypeNotSetError",
                        true)
                    {
                        ErrorMessageIsResxKey = true
                    });
                }
            }
            // Entries marked ErrorMessageIsResxKey hold resource keys; the detail entry below
            // carries the raw exception message, so the flag stays unset.
            request.ValidationErrors.Add(new RequestValidationError(
                "ValidateRequestViewModel_InitAsync_InternalError",
                "CertificateRequestValidationViewModel_ValidateAllRequests_InternalErrorTitle",
                true)
            {
                ErrorMessageIsResxKey = true
            });
            request.ValidationErrors.Add(new RequestValidationError(
                "ValidateRequestViewModel_InitAsync_InternalErrorDetail",
                e.Message,
                true));
        }
        
        // The step is set and the request saved whether it was valid, invalid or failed with an
        // exception.
        request.ActualState = RequestStep.Validation;
        await UpdateRequestAsync(request);
    }

    public async Task SpecifyRequestType(ZALBERIO.Abstractions.Models.Request.RequestModel request,
        CertificateBillingType masterRequestBillingType, bool isRenewal)
    {
        _logger.LogInformation("Request {RequestId} | Specify request type: {type}", request.Id, masterRequestBillingType);
        
        request.MasterRequest = request.MasterRequest with
        {
            BillingType = masterRequestBillingType
        };
        
        if (request.SlaveRequests.Count > 0)
        {
            // Slaves get a billing type derived from the master: Normal becomes Twin, Renewal
            // becomes TwinRenewal, Staff and NonCompliant become NonCompliantTwin, and any other
            // value leaves slaves with a null billing type.
            var slaveRequestBillingType = masterRequestBillingType switch
            {
                CertificateBillingType.Normal  => CertificateBillingType.Twin,
                CertificateBillingType.Renewal => CertificateBillingType.TwinRenewal,
                CertificateBillingType.Staff or CertificateBillingType.NonCompliant => CertificateBillingType.NonCompliantTwin,
                _                              => (CertificateBillingType?)null
            };
            
            _logger.LogInformation("Request {RequestId} | Setting billing type for slave requests to {type}", request.Id, slaveRequestBillingType);
            for (int i = 0; i < request.SlaveRequests.Count; i++)
            {
                var certificateRequestModel = request.SlaveRequests[i];
                request.SlaveRequests[i] = certificateRequestModel with
                {
                    BillingType = slaveRequestBillingType
                };
            }
        }
        
        if (isRenewal)
        {
            // A client renewal is recorded in the additional data as the Renewal entry with value
            // "client".
            request.AdditionalData["Renewal"] = "client";
        }
        
        // State is set directly, even if it was further ahead; the save below raises it back to
        // ActualState when ActualState is higher.
        request.State = RequestStep.RequestTypeSelected;
        request.ValidationErrors.Clear();
        await UpdateRequestAsync(request);
        _logger.LogInformation("Request {RequestId} | Request type specified", request.Id);
    }

    #endregion

    #region abstract methods

    /// <summary>
    /// Derived classes map the request's current step to the route to show next;
    /// AdvanceRequestAsync returns this value.
    /// </summary>
    public abstract string GetNextRoute(ZALBERIO.Abstractions.Models.Request.RequestModel request);

    public abstract string GetPreviousRoute(ZALBERIO.Abstractions.Models.Request.RequestModel request);

    #endregion abstract methods

    /// <summary>
    /// Returns the route for an arbitrary step, so callers can jump to an earlier or later screen.
    /// </summary>
    public abstract string GetStepRoute(ZALBERIO.Abstractions.Models.Request.RequestModel request, RequestStep desiredStep);

    #region private methods

    private void OnRequestChanged(int requestId, RequestChangedType changeType)
    {
        _logger.LogDebug("Notifying for request change with ID {RequestId} and type {ChangeType}", requestId, changeType);
        // The null-conditional call makes having no subscribers harmless; handlers run on the
        // calling thread before the caller's method continues.
        RequestChanged?.Invoke(this, new RequestChangedEventArgs(requestId, changeType));
    }

    /// <summary>
    /// Checks if RequestModel has its validity specified. If not, adds default validity of 365 days.
    /// </summary>
    /// <param name="req">RequestModel which we are checking</param>
    private void CheckParsedRequestValidity(ZALBERIO.Abstractions.Models.Request.RequestModel req)
    {
        // Null and zero both count as unspecified; for example a master with validity 0 is given
        // 365.
        if (req.MasterRequest.Validity == null || req.MasterRequest.Validity == 0)
        {
            _logger.LogDebug("Request has not validity specified. Setting default validity for 365 days");
            req.MasterRequest = req.MasterRequest with
            {
                Validity = 365
            };
        }
        
        for (int i = 0; i < req.SlaveRequests.Count; i++)
        {
            var slave = req.SlaveRequests[i];
            if (slave.Validity is null or 0)
            {
                _logger.LogDebug("Slave request has no validity specified. Setting default validity for 365 days");
                // Each slave is a record, so the defaulted copy replaces it at its index.
                req.SlaveRequests[i] = slave with
                {
                    Validity = 365
                };
            }
        }
    }

    private void CheckRequestAdditionalData(ZALBERIO.Abstractions.Models.Request.RequestModel req)
    {
        // A missing key or an empty value leaves PayParentIdFromRequest as it was.
        var recommendedPayParentId = req.AdditionalData.TryGetValue("RecommendedPayParentId", out var x)
                                         ? x : "";
        if (!recommendedPayParentId.IsNullOrEmpty())
        {
            req.PayParentIdFromRequest = recommendedPayParentId;
        }
        
        // Same rule for the mandate id: only a non-empty value overwrites the property.
        var mandateId = req.AdditionalData.TryGetValue("MandateId", out var y)
                                     ? y : "";
        if (!mandateId.IsNullOrEmpty())
        {
            req.MandateId = mandateId;
        }
    }

    private RequestStep GetNextStep(RequestStep currentStep, ZALBERIO.Abstractions.Models.Request.RequestModel req)
    {
        // Computes one forward step from the given step; it is called separately for ActualState
        // and State, and some branches depend on renewal, pay parent price, hardware sale and
        // issued CA data. MandateIdEntered and OrderSigned have next steps here, but no step
        // listed here leads to them.
        return currentStep switch
        {
            // Creating request and entering request type
            RequestStep.NoneBillingEntered => req.MasterRequest.BillingType is null 
                ? RequestStep.NoneBillingEntered
                : RequestStep.RequestTypeSelected,
            RequestStep.Draft => RequestStep.RequestTypeSelected,
            
            RequestStep.RequestTypeSelected => RequestStep.Validation,
            
            // Renewal requests skip right to billing settings
            RequestStep.Validation when req.IsRenewal => RequestStep.BillingSettingsEntered,
            RequestStep.Validation => RequestStep.ExemptionSelected,
            
            RequestStep.MandateIdEntered => RequestStep.ExemptionSelected,
            
            RequestStep.ExemptionSelected => RequestStep.PayParentTypeSelected,

            // If PayParent price is zero and we SellHardware, we offer Additional Services, otherwise we skip it
            RequestStep.PayParentTypeSelected when ThrowHelper.OrThrow(req.SelectedPayParent).Price.IsZeroPrice() && _features.CurrentValue.SellHardware &&
                                                   ThrowHelper.OrThrow(req.SelectedPayParent).AvailableHardware?.Count > 0 => RequestStep.AdditionalServicesSelected,
            // If PayParent price is zero, we skip right to billing settings
            RequestStep.PayParentTypeSelected when ThrowHelper.OrThrow(req.SelectedPayParent).Price.IsZeroPrice() => RequestStep.BillingSettingsEntered,
            RequestStep.PayParentTypeSelected => RequestStep.PayParentSelected,
            
            RequestStep.PayParentSelected => RequestStep.BillingSubjectSelected,

            // If we SellHardware, we offer Additional Services, otherwise we skip it
            RequestStep.BillingSubjectSelected when _features.CurrentValue.SellHardware && 
                                                    ThrowHelper.OrThrow(req.SelectedPayParent).AvailableHardware?.Count > 0 => RequestStep.AdditionalServicesSelected,
            RequestStep.BillingSubjectSelected => RequestStep.BillingSettingsEntered,
            
            RequestStep.AdditionalServicesSelected => RequestStep.DeliveryAddressSelected,
            
            RequestStep.DeliveryAddressSelected => RequestStep.BillingSettingsEntered,
            
            RequestStep.BillingSettingsEntered => RequestStep.HardwareSelected,
            
            RequestStep.HardwareSelected => RequestStep.ShippingSelected,
            
            RequestStep.ShippingSelected when req.IsRenewal => RequestStep.RequestCaIssued,
            RequestStep.ShippingSelected => RequestStep.RequestSummaryStarted,

            RequestStep.RequestSummaryStarted => ThrowHelper.OrThrow(req.SelectedPayParent).IsElectronicPayParent()
                                                     ? RequestStep.DocumentsSigned
                                                     : RequestStep.DocumentsSent,
            
            RequestStep.OrderSigned         => RequestStep.DocumentsSent,
            RequestStep.DocumentsSigned     => RequestStep.DocumentsSent,
            RequestStep.DocumentsSent       => RequestStep.RequestSigned,
            RequestStep.RequestSigned       => RequestStep.RequestCaIssued,
            
            // Operator approved request and it was sent to CA
            RequestStep.RequestCaIssued when req.MasterRequest.RequestInfo is IssuedCaRequest => RequestStep.OperatorApprovedRequest,
            
            // When operatorRevokes the certificate, we just jump to OperatorApprovedRequest
            RequestStep.CertificateRevoked => RequestStep.OperatorApprovedRequest,
            
            RequestStep.OperatorApprovedRequest => RequestStep.WaitingForPayment,
            
            RequestStep.WaitingForPayment => RequestStep.PreIssueApproved,
            
            RequestStep.PreIssueApproved => RequestStep.PostIssueApproved,
            
            RequestStep.PostIssueApproved => RequestStep.CeremonyPerformed,
            
            RequestStep.CeremonyPerformed when ThrowHelper.OrThrow(req.SelectedPayParent).Optionals.InsertIntoStorageRequired.GetValueOrDefault()
                => RequestStep.LeftForwardingComplete,
            RequestStep.CeremonyPerformed => RequestStep.Finished,
            
            RequestStep.LeftForwardingComplete => RequestStep.Finished,
            
            RequestStep.Finished => RequestStep.Finished,
            
            _ => throw new ArgumentOutOfRangeException("req.State", req.State, "Invalid request state"),
        };
    }

    private IReadOnlyCollection<RequestValidationError> ValidateNonRenewalCertificateRequest(CertificateRequestModel requestModel)
    {
        // Only required-field validation is performed; the result lists the missing or invalid
        // items for one certificate request.
        return _requestValidationService.ValidateRequired(requestModel);
    }
    #endregion private methods
}
