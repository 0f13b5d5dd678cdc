using ZALBERIO.Abstractions.Models;
using ZALBERIO.Abstractions.Models.PayParent;
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Models.Security;
using ZALBERIO.Abstractions.Models.SmartCards;

namespace ZALBERIO.Abstractions.Services.Request;

/// <summary>
///     Manages the creation, modification and deletion of requests.<br />
///     Also changes the current request on the application.
/// </summary>
public interface IRequestService
{
    /// <summary>
    ///     Occurs when a request created through this service, is modified.
    /// </summary>
    event EventHandler<RequestChangedEventArgs> RequestChanged;

    /// <summary>
    ///     Retrieves all saved requests
    /// </summary>
    /// <returns>Task object containing requests collection</returns>
    Task<List<RequestModel>> GetAllRequestsAsync();

    /// <summary>
    ///     Try split a PKCS#10 blob into separate components.
    ///     <br /><br />
    ///     Throws an Exception on failure.
    /// </summary>
    /// <param name="model">PKCS#10 source</param>
    /// <returns>Individual components<br /> (org, org id, suid,...)</returns>
    Pkcs10Properties SplitPkcs10(CertificateRequestModel model);

    /// <summary>
    ///     Gets the request by its ID
    /// </summary>
    /// <param name="id">Request ID</param>
    /// <returns>Request object with given ID</returns>
    Task<RequestModel> GetRequestAsync(int id);

    /// <summary>
    ///     Creates new request
    /// </summary>
    /// <param name="request">Request to create</param>
    /// <returns>Task which completes when the request is created in the database</returns>
    Task<RequestModel> CreateRequestAsync(RequestModel request);

    /// <summary>
    ///     Updates existing request
    /// </summary>
    /// <param name="request">Request to update</param>
    /// <returns>Task which completes when the request is updated in the database</returns>
    Task UpdateRequestAsync(RequestModel request);

    /// <summary>
    ///     Deletes the request
    /// </summary>
    /// <param name="request">Request to delete</param>
    /// <returns>Task which completes when the request is deleted</returns>
    Task DeleteRequestAsync(RequestModel request);

    /// <summary>
    ///     Creates a shallow copy of the master request and all its slave requests
    ///     Also sets up their parent/child references correctly.
    /// </summary>
    /// <param name="request">The request to copy</param>
    /// <returns>Task with copied request</returns>
    Task<RequestModel> CopyRequestAsync(RequestModel request);

    /// <summary>
    /// Entry point for turning plugin input into a request; CreateRequestFromDataAsync defers to
    /// this one per its remark.
    /// </summary>
    Task<RequestModel> ParseRequestAsync(RaInData input);
    Task<IReadOnlyList<RequestInfo>> GetRequestInfoForAllRequestsAsync();
    Task<RequestInfo> GetRequestInfoAsync(int id);

    /// <remarks>Use ParseRequestAsync instead</remarks>
    Task<RequestModel> CreateRequestFromDataAsync(RaInData data);

    /// <summary>
    /// Looks up by the string caId, which is distinct from the integer ID taken by GetRequestAsync.
    /// </summary>
    Task<RequestModel> FindRequestByCaIdAsync(string caId);
    /// <summary>
    /// Next, previous and explicit-step routes come back as strings for the navigator; these calls
    /// do not navigate themselves.
    /// </summary>
    string GetNextRoute(RequestModel request);
    string GetPreviousRoute(RequestModel request);
    string GetStepRoute(RequestModel request, RequestStep desiredStep);
    /// <summary>
    /// Asynchronous counterpart of GetNextRoute that also advances req; await it before navigating
    /// to the returned route.
    /// </summary>
    Task<string> AdvanceRequestAsync(RequestModel req);
    Task<IReadOnlyList<RequestModel>> GetPendingRequestsAsync();
    /// <summary>
    /// Changes the application's current request, as the interface summary says; it returns no task
    /// and completes synchronously.
    /// </summary>
    void SetSelectedRequest(RequestModel request);

    /// <summary>
    /// Changes the request in memory and returns nothing; UpdateRequestAsync is the call that
    /// writes a request to the database.
    /// </summary>
    void SelectPayParent(RequestModel request, AvailablePayParent selectedPayParent);

    /// <summary>
    ///     Sets the qscd specification which will be used during the request, and also set the Qscd device id which will be
    ///     used during signature if available
    /// </summary>
    /// <param name="request">Request to update</param>
    /// <param name="qscdSpecification">Qscd specification</param>
    /// <param name="qscdDeviceId">Qscd device ID</param>
    void SetQscd(RequestModel request, QscdSpecification qscdSpecification, string qscdDeviceId);

    /// <summary>
    ///     Validate the request and set the IsValid property
    /// </summary>
    /// <param name="request">Request to update</param>
    /// <remarks>
    ///     This method should be unused now. We should use the
    ///     CertificateRequestValidationService.
    /// </remarks>
    Task ValidateRequestAsync(RequestModel request);

    /// <summary>
    /// The type comes from the master request's billing type, not this request's own, together with
    /// the renewal flag.
    /// </summary>
    Task SpecifyRequestType(RequestModel request, CertificateBillingType masterRequestBillingType, bool isRenewal);
}

/// <summary>
/// Member values follow declaration order, so append new kinds at the end if the values are ever
/// stored.
/// </summary>
public enum RequestChangedType
{
    Created,

    Updated,

    Deleted,
    Added = Created,
    StateChanged = Updated,
    Removed = Deleted
}
