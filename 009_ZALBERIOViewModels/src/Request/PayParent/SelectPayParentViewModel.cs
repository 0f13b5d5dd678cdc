/*
 * Backs the screen where an operator picks a pay parent for a request, loads the available and
 * unavailable options, and moves the request on to the next step. InitAsync loads and saves the
 * request, then calls GetPayParentsAsync, which fetches both lists, keeps or preselects a
 * selection, and snapshots them into the private source lists. Search filters the bound
 * collections from those snapshots, runs on thread-pool tasks started by the SearchText setter,
 * and is serialized by _searchLock. GoNextAsync saves the choice, may ask for an issue method,
 * prepares mandatory attachments and navigates to the route the request service returns.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ValleTra.Abstractions;
using ValleTra.Abstractions.Dialogs;
using ValleTra.Abstractions.Localization;
using ValleTra.Abstractions.Navigation;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Collections;
using ZALBERIO.Abstractions.Models.Configuration;
using ZALBERIO.Abstractions.Models.PayParent;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.Guard;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Diagnostics;
using System.Windows.Input;

namespace ZALBERIO.ViewModels.Request.PayParent;

public partial class SelectPayParentViewModel : ObservableObject
{
	/// <summary>
	/// Set only by the injecting constructor; the parameterless constructor leaves them null, so
	/// anything that logs or calls a service will not work on an instance built that way.
	/// </summary>
	private readonly ILogger<SelectPayParentViewModel> _logger;
	private readonly IRequestService _requestService;
	private readonly DorteLorService _caService;
	private readonly ITalnevoDialogManager _dialogManager;
	private readonly IViewNavigator _viewNavigator;
	private readonly IStringLocalizer _stringLocalizer;
	private readonly IWebLinkHelper _webLinkHelper;
	private readonly IOptionsMonitor<Features> _features;

	public SelectPayParentViewModel()
	{
		// Parameterless path: after the guard call it fills both lists with 50 generated sample
		// entries and creates no commands.
		ThrowHelper.EnsureDesignTime();

		AvailablePayParents = new(Enumerable.Range(0, 50)
			.Select(x =>
			{
				var payParentId = x.ToString();
				var name = $"PayParent {x}";
				var instructions = @"vyžádej si občanku&#13;
vyžádej si řidičák&#13;
RAINFO#id=57/22&#13;
RAINFO#Type=public&amp;GL_ID=57/22&#13;
RAINFO#Type=client&amp;GL_ID=57/22&#13;
Potvrzení o zaměstnání může podepisovat paní Testová a paní Vzorová, může být zasláno v elektronické podobě. Pokud jej obdržíte, stačí jej vytisknout a přiložit k dokumentaci&#13;";
				// Price text is built from the index, e.g. x = 5 gives "105" and "106"; the symbol
				// alternates with the parity of x.
				var price = new PriceInfo("CZK", x % 2 == 0 ? "Kč" : "€", "10" + x.ToString(), "10" + (x + 1).ToString(), x % 3 == 0);
				var billingData = new PayParentBillingData("");
				var optionals = new PayParentOptionals(null, null, true, x % 3 == 0 ? true : x % 3 == 1 ? null : false, x % 4 == 0, x % 5 == 0);
				var pp = new AvailablePayParent(payParentId, name, instructions, price, billingData, optionals, new SaleHardwareList(new List<Hardware>()));

				return new SelectablePayParentViewModel(pp, null);
			}));

		// Assigned through the setter, so the first sample entry is also marked IsSelected.
		SelectedPayParent = AvailablePayParents[0];

		UnavailablePayParents = new(Enumerable.Range(0, 50)
			.Select(x => new Selectable<UnavailablePayParent>(new(x.ToString(), $"PayParent {x}", "Instructions", "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa")))
			);
	}

	public SelectPayParentViewModel(
		ILogger<SelectPayParentViewModel> logger,
		IRequestService requestService,
		DorteLorService caService,
		ITalnevoDialogManager dialogManager,
		IViewNavigator viewNavigator,
		IStringLocalizer stringLocalizer,
		IWebLinkHelper webLinkHelper,
		IOptionsMonitor<Features> features)
	{
		_logger = logger;
		_requestService = requestService;
		_caService = caService;
		_dialogManager = dialogManager;
		_viewNavigator = viewNavigator;
		_stringLocalizer = stringLocalizer;
		_webLinkHelper = webLinkHelper;
		_features = features;

		// Commands exist only on this constructor path; the parameterless one never assigns them.
		GoNextCommand = new AsyncRelayCommand(GoNextAsync);
		GoBackCommand = new RelayCommand(GoBack);
	}

	private RequestModel _request = null!;
	/// <summary>
	/// Being required, any object initializer that creates this view model with new must set
	/// Request.
	/// </summary>
	public required RequestModel Request
	{
		get => _request;
		set => SetProperty(ref _request, value);
	}

	private bool _availablePayParentsAreVisible;
	private ObservableCollectionEx<SelectablePayParentViewModel> _availablePayParents = [];
	public ObservableCollectionEx<SelectablePayParentViewModel> AvailablePayParents
	{
		get => _availablePayParents;
		// Replacing the whole collection is the only place the visibility flag is recomputed.
		// Clear and AddRange in Search do not pass through here, so filtering never hides the
		// section. When no available items arrive, the unavailable section is expanded instead.
		set
		{
			SetProperty(ref _availablePayParents, value);
			AvailablePayParentsAreVisible = value.Count > 0;
			UnavailablePayParentsAreExpanded = !AvailablePayParentsAreVisible;
		}
	}

	public bool AvailablePayParentsAreVisible
	{
		get => _availablePayParentsAreVisible;
		set => SetProperty(ref _availablePayParentsAreVisible, value);
	}

	private bool _unavailablePayParentsAreVisible;
	private ObservableCollectionEx<Selectable<UnavailablePayParent>> _unavailablePayParents = [];
	public ObservableCollectionEx<Selectable<UnavailablePayParent>> UnavailablePayParents
	{
		get => _unavailablePayParents;
		set
		{
			SetProperty(ref _unavailablePayParents, value);
			UnavailablePayParentsAreVisible = value.Count > 0;
		}
	}

	public bool UnavailablePayParentsAreVisible
	{
		get => _unavailablePayParentsAreVisible;
		set => SetProperty(ref _unavailablePayParentsAreVisible, value);
	}

	private bool _unavailablePayParentsAreExpanded;
	public bool UnavailablePayParentsAreExpanded
	{
		get => _unavailablePayParentsAreExpanded;
		// Search(false) filters only while the section is expanded, so a change here reruns it
		// with the current text to bring the list in line.
		set
		{
			SetProperty(ref _unavailablePayParentsAreExpanded, value);

			if (!SearchText.IsNullOrEmpty())
			{
				Search(false);
			}
		}
	}

	private Selectable<AvailablePayParent> _selectedPayParent = null!;
	public Selectable<AvailablePayParent> SelectedPayParent
	{
		get => _selectedPayParent;
		// Null is ignored, so the previous selection stays. Otherwise the old item's IsSelected is
		// cleared before the new one is set. This keeps a single flagged item among those chosen
		// through this setter.
		set
		{
			if (value is null)
			{
				return;
			}

			if (_selectedPayParent is not null)
			{
				_selectedPayParent.IsSelected = false;
			}

			value.IsSelected = true;

			SetProperty(ref _selectedPayParent!, value);
		}
	}


	#region Search

	private bool _searching;
	/// <summary>
	/// Set for the duration of GetPayParentsAsync. Search returns early while it is true, so
	/// filtering cannot work on half-replaced lists.
	/// </summary>
	public bool PreventSearching
	{
		get => _searching;
		set => SetProperty(ref _searching, value);
	}

	private string? _searchText;
	public string? SearchText
	{
		get => _searchText;
		// On every real change both lists are filtered on separate thread-pool tasks. They may run
		// in either order, but _searchLock makes them run one after the other.
		set
		{
			var old = _searchText;
			_ = SetProperty(ref _searchText, value);

			if (value != old)
			{
				_ = Task.Run(() =>
				{
					Search(true);
				});
				_ = Task.Run(() =>
				{
					Search(false);
				});
			}
		}
	}

	/// <summary>
	/// Full unfiltered snapshots taken at the end of GetPayParentsAsync. Search always starts from
	/// these, never from the bound collections it overwrites.
	/// </summary>
	private readonly List<SelectablePayParentViewModel> _availablePayParentsSource = [];
	private readonly List<Selectable<UnavailablePayParent>> _unavailablePayParentsSource = [];

	private readonly object _searchLock = new();

	/// <summary>
	/// searchAvb selects the list: true for available, false for unavailable. Empty or null text
	/// restores the full snapshot. The unavailable list is filtered only while expanded and is
	/// otherwise left untouched.
	/// </summary>
	public void Search(bool searchAvb)
	{
		var sw = Stopwatch.GetTimestamp();

		lock (_searchLock)
		{
			try
			{
				if (PreventSearching)
				{
					return;
				}

				if (SearchText.IsNullOrEmpty())
				{
					if (searchAvb)
					{
						AvailablePayParents.Clear();
						AvailablePayParents.AddRange(_availablePayParentsSource);
					}
					else
					{
						UnavailablePayParents.Clear();
						UnavailablePayParents.AddRange(_unavailablePayParentsSource);
					}

					return;
				}

				var input = SearchText;

				if (searchAvb)
				{
					// The generic Search returns the base Selectable type. The cast restores the
					// view model type the bound collection holds, which works because the sources
					// were filled from that collection.
					var filtered = Search<AvailablePayParent>(_availablePayParentsSource, input).Select(x => (SelectablePayParentViewModel)x);

					AvailablePayParents.Clear();
					AvailablePayParents.AddRange(filtered);
				}
				else if (UnavailablePayParentsAreExpanded)
				{
					var filtered = Search(_unavailablePayParentsSource, input);

					UnavailablePayParents.Clear();
					UnavailablePayParents.AddRange(filtered);
				}
			}
			finally
			{
				// Runs through finally, so the timing is logged on the early returns too.
				_logger.LogDebug("Request {CaRequestId} | Search in pay parents took {SearchTime} milliseconds", Request.MasterRequestCaId, Stopwatch.GetElapsedTime(sw).Milliseconds);
			}
		}
	}

	/// <summary>
	/// Each item scores one point per test that matches either its name or its id, ignoring case:
	/// starts with, contains, ends with. For input "7", "PayParent 7" with id "7" scores 3. For
	/// input "Pay", the same item scores 2. Items scoring 0 are dropped. OrderByDescending is
	/// stable, so ties keep their source order.
	/// </summary>
	internal static IEnumerable<Selectable<T>> Search<T>(IEnumerable<Selectable<T>> src, string input)
		where T : Abstractions.Models.PayParent.PayParent
	{
		return src.Select(x =>
		{
			// A null Item counts as empty name and id. Such an item matches only when the input is
			// empty, and Search never gets that far with empty input.
			var name = x.Item?.Name ?? "";
			var id = x.Item?.PayParentId ?? "";
			var score = 0;

			if (name.StartsWith(input, StringComparison.InvariantCultureIgnoreCase) || id.StartsWith(input, StringComparison.InvariantCultureIgnoreCase))
			{
				score++;
			}

			if (name.Contains(input, StringComparison.InvariantCultureIgnoreCase) || id.Contains(input, StringComparison.InvariantCultureIgnoreCase))
			{
				score++;
			}

			if (name.EndsWith(input, StringComparison.InvariantCultureIgnoreCase) || id.EndsWith(input, StringComparison.InvariantCultureIgnoreCase))
			{
				score++;
			}

			return (x, score);
		})
			.Where(x => x.score > 0)
			.OrderByDescending(x => x.score)
			.Select(x => x.x);
	}

	#endregion

	private bool _canEditRequest;

	public bool CanEditRequest
	{
		get => _canEditRequest;
		set => SetProperty(ref _canEditRequest, value);
	}

	public ICommand GoNextCommand { get; set; }
	public ICommand GoBackCommand { get; set; }

	/// <summary>
	/// ActualState is clamped: a request already at or past Done stays Done, and anything earlier
	/// is set to SelectPayParent. The result is saved before the lists load. Any failure, including
	/// one while saving, is reported in an error detail dialog.
	/// </summary>
	public async Task InitAsync(int requestId)
	{
		try
		{
			var req = await _requestService.GetRequestAsync(requestId);
			Request = req;

			req.ActualState = req.State >= RequestStep.Done ? RequestStep.Done : RequestStep.SelectPayParent;

			await _requestService.UpdateRequestAsync(Request);
			// Editing is allowed only while the request is not sent. GoNextAsync uses this flag to
			// skip saving a selection.
			CanEditRequest = Request.IsNotSent;

			await GetPayParentsAsync(true);

		}
		catch (Exception ex)
		{
			_logger.LogError(ex, "Error while initializing view model");
			await _dialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer["ViewInitError"]);
		}
	}

	/// <summary>
	/// The cache key joins the CA request id and the billing type. A forced refresh passes false
	/// for delayDialog, so the wait dialog appears at once rather than after the 100 ms delay.
	/// </summary>
	public async Task LoadPayParentsAsync(bool deleteCache)
	{
		if (deleteCache)
		{
			_caService.ClearCache(CachedDataType.PayParents, $"{Request.MasterRequest.RequestInfo.CaRequestId}{Request.MasterRequest.BillingType}");
		}
		await GetPayParentsAsync(!deleteCache);
	}


	#region GetPayParents
	private bool _loadingPayParents;
	private async Task GetPayParentsAsync(bool delayDialog)
	{
		// Reentrancy guard: a second call made while a load is still running returns immediately
		// without loading anything.
		if (_loadingPayParents)
		{
			return;
		}

		using CancellationTokenSource cts = new();
		try
		{
			_loadingPayParents = true;
			PreventSearching = true;
			if (delayDialog)
			{
				// The delayed dialog receives the token that is cancelled as soon as the fetch
				// returns or fails.
				_dialogManager.ShowDelayedWaitDialog(_stringLocalizer["PleaseWait"],
					   _stringLocalizer["GetPayParentsAsync_DownloadingPayParents"],
					   TimeSpan.FromMilliseconds(100), cts.Token);
			}
			else
			{
				await _dialogManager.ShowWaitDialogAsync(_stringLocalizer["PleaseWait"], _stringLocalizer["GetPayParentsAsync_DownloadingPayParents"]);
			}

			var pps = await _caService.GetPayParentsAsync(Request);

			cts.Cancel();

			// A match with either the request's saved pay parent or the on-screen selection is
			// moved to the front of the list. The list is then rebuilt with that match selected,
			// so a refresh keeps the operator's choice.
			if (Request.SelectedPayParent is not null || SelectedPayParent is not null)
			{
				var selected = pps.AvailablePayParents.FirstOrDefault(x => x.PayParentId == Request.SelectedPayParent?.PayParentId || x.PayParentId == SelectedPayParent?.Item?.PayParentId);

				if (selected is not null)
				{
					var js = pps.AvailablePayParents.ToList();
					_ = js.Remove(selected);
					js.Insert(0, selected);
					AvailablePayParents = CreatePayParents(js, _webLinkHelper);

					SelectDefaultPayParent(selected);
				}
			}

			// Runs only when the list is still empty, for example on the first load with no saved
			// selection found. The list then keeps the server's order. The preselection comes from
			// the request's PayParentIdFromRequest if one is present, otherwise from the server
			// default.
			if (AvailablePayParents.Count == 0)
			{
				AvailablePayParents = CreatePayParents(pps.AvailablePayParents, _webLinkHelper);

				if (!Request.PayParentIdFromRequest.IsNullOrEmpty())
				{
					var preselected = pps.AvailablePayParents.FirstOrDefault(x => x.PayParentId == Request.PayParentIdFromRequest);
					SelectDefaultPayParent(preselected);
				}
				else
				{
					SelectDefaultPayParent(pps.DefaultPayParent);
				}
			}

			var upp = new ObservableCollectionEx<Selectable<UnavailablePayParent>>();

			foreach (var item in pps.UnavailablePayParents)
			{
				upp.Add(item);
			}

			UnavailablePayParents = upp;

			// Snapshots are taken after the selection reordering, so clearing a search later shows
			// the selected item first.
			_availablePayParentsSource.Clear();
			_availablePayParentsSource.AddRange(AvailablePayParents);
			_unavailablePayParentsSource.Clear();
			_unavailablePayParentsSource.AddRange(UnavailablePayParents);

			// Clearing the text makes the setter rerun both searches whenever the old text was not
			// null, putting the full new lists on screen.
			SearchText = null;
		}
		catch (Exception ex)
		{
			cts.Cancel();
			_logger.LogError(ex, "Request {CaRequestId} | Error while getting pay parents", Request.MasterRequestCaId);
			_ = await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"], _stringLocalizer["OK"],
				_stringLocalizer["SelectPayParentViewModel_GetPayParentsAsync_ErrorWhileDownloadingPayParents"],
				new StyleableString(ex.Message, StyleableString.FontWeight.Bold),
				ex.Message.EndsWith('.') ? "" : ".");

			_logger.LogError("Request {CaRequestId} | Navigation back to validation view", Request.MasterRequestCaId);

			// After a failed load the operator is sent to the route of the AnswerQuestions step,
			// and the list stays as it was.
			var route = _requestService.GetStepRoute(Request, RequestStep.AnswerQuestions);
			_ = _viewNavigator.NavigateTo(route);
		}
		finally
		{
			// Runs on success and on failure, so searching is re-enabled, the dialog is hidden and
			// the guard is released in every case.
			PreventSearching = false;
			_dialogManager.HideWaitDialog();
			_loadingPayParents = false;
		}

		return;
	}
	#endregion

	#region Pay parent selection
	/// <summary>
	/// Swaps the matching item with the first one and selects index 0. If the match is at index 3,
	/// items 0 and 3 trade places. A null or unmatched preselection simply selects the current
	/// first item. On an empty list the selection is left unchanged.
	/// </summary>
	private void SelectDefaultPayParent(AvailablePayParent? preselected)
	{
		var selectIndex = -1;
		if (preselected is not null)
		{
			foreach (var (item, index) in AvailablePayParents.WithIndex())
			{
				if (item.Item?.PayParentId == preselected.PayParentId)
				{
					selectIndex = index;
					break;
				}
			}
		}

		if (selectIndex != -1)
		{
			(AvailablePayParents[0], AvailablePayParents[selectIndex]) = (AvailablePayParents[selectIndex], AvailablePayParents[0]);
		}

		if (AvailablePayParents.Count > 0)
		{
			SelectedPayParent = AvailablePayParents[0];
		}
	}

	private async Task GoNextAsync()
	{
		try
		{
			_logger.LogInformation("Request {CaRequestId} | Operator wants to continue, selected pay parent: {SelectedPP}", Request.MasterRequestCaId, SelectedPayParent);

			if (SelectedPayParent is null)
			{
				_ = await _dialogManager.ShowErrorDialogAsync(_stringLocalizer["Error"], _stringLocalizer["SelectPayParentViewModel_GoNextAsync_NoPayParentSelected"], _stringLocalizer["OK"]);

				return;
			}

			// Since a request must not be recreated, it is only advancing steps which are no longer editable, but up to the actual state of their progress
			// this is so that it will be possible to pair the request also after all files are uploaded to CA

			if (!CanEditRequest)
			{
				_logger.LogInformation("Request {CaRequestId} | Request is already sent to CA, navigating to next step without saving any changes, only actual state", Request.MasterRequestCaId);
				var nextStep = await _requestService.AdvanceRequestAsync(Request);

				_ = _viewNavigator.NavigateTo(nextStep);
				return;
			}

			var isSameAsPrevious = false;
			var previousSelected = Request.SelectedPayParent;
			// Optionals is compared by value. The earlier choice is reused only if its issue
			// method was already recorded. A null InsertIntoStorageRequired falls through and asks
			// again.
			if (previousSelected is not null && SelectedPayParent.Item?.PayParentId == Request.SelectedPayParent.PayParentId && SelectedPayParent.Item.Optionals == previousSelected.Optionals)
			{
				if (previousSelected.Optionals.InsertIntoStorageRequired is not null)
				{
					_logger.LogInformation("Request {CaRequestId} | Selected pay parent {PayParentName} ({PayParentId}) is the same as the one already selected, continuing to next step", Request.MasterRequestCaId, Request.SelectedPayParent.Name, Request.SelectedPayParent.PayParentId);
					isSameAsPrevious = true;
				}
				// Insertion method not selected, so continue to selecting
			}

			if (!isSameAsPrevious)
			{
				_logger.LogInformation("Request {CaRequestId} | New pay parent selected, updating request", Request.MasterRequestCaId);

				_requestService.SelectPayParent(Request, SelectedPayParent);

				// only ask for issue method if not requested for electronic issue
				// if some hardware devices are set as required and non are added, the operator should be prompted to select them, but is up to CA to add them, so the electronic issue method from request is persisted
				if (!Request.SelectedPayParent.OrThrow().Optionals.InsertIntoStorageRequired.HasValue)
				{
					// A cancelled dialog stops here. By this point the new pay parent has already
					// been applied to the request by SelectPayParent.
					if (!await SelectIssueMethodAsync())
					{
						return;
					}
				}
			}

			// Disposed explicitly right after the attachments load, so the dialog closes before
			// the request advances. The using declaration disposes it again when the scope ends.
			using var waitDialog = await _dialogManager.ShowDisposableWaitDialogAsync(_stringLocalizer["PleaseWait"],
				_stringLocalizer["SelectPayParentViewModel_GoNextAsync_DownloadingListOfMandatoryAttachments"]);

			await InitMandatoryAttachmentsAsync();

			waitDialog.Dispose();

			await _requestService.AdvanceRequestAsync(Request);

			_logger.LogInformation("Request {CaRequestId} | Updating request with selected pay parent", Request.MasterRequestCaId);

			// The route returned by this call is the one the operator is navigated to.
			var route = await _requestService.AdvanceRequestAsync(Request);

			_logger.LogInformation("Request {CaRequestId} | Navigating to next route: {Route}", Request.MasterRequestCaId, route);
			_ = _viewNavigator.NavigateTo(route);
		}
		catch (Exception ex)
		{
			_logger.LogError(ex, "Request {CaRequestId} | Error while setting payParent.", Request.MasterRequestCaId);
			await _dialogManager.ShowErrorDetailDialogAsync(ex, _stringLocalizer["SelectPayParentViewModel_GoNextAsync_SettingPayParentError"]);
		}
	}

	public async Task PayParentDoubleClicked(Selectable<AvailablePayParent> pp)
	{
		// Ignored unless the QoL feature flag is enabled and the clicked item equals the current
		// selection by !=.
		if (!_features.CurrentValue.QoL.EnableContinueOnPayParentDoubleClick || pp != SelectedPayParent)
		{
			return;
		}

		await GoNextAsync();
	}
	#endregion

	private void GoBack()
	{
		var route = _requestService.GetPreviousRoute(Request);
		_logger.LogInformation("Request {CaRequestId} | Navigating back to {Route}", Request.MasterRequestCaId, route);
		_ = _viewNavigator.NavigateTo(route);
	}

	/// <summary>
	/// Returns false only when the dialog yields null, which the caller treats as staying on this
	/// view. Otherwise a true result (electronic) or false result (paper) is stored by rebuilding
	/// the pay parent with every field copied and only InsertIntoStorageRequired changed. The
	/// request is then saved.
	/// </summary>
	private async Task<bool> SelectIssueMethodAsync()
	{
		_logger.LogInformation("Request {CaRequestId} | Operator must select issue method (paper/electronic)", Request.MasterRequestCaId);

		var r = await _dialogManager.ShowSelectIssueMethodDialogAsync();

		if (r is null)
		{
			_logger.LogWarning("User cancelled issue method selection, returning to pay parent selection");
			return false;
		}
		else
		{
			_logger.LogInformation("Request {CaRequestId} | Selected issue method: {IssueMethod}", Request.MasterRequestCaId, r.Value ? "electronic" : "paper");
		}

		var selectedPayParent = Request.SelectedPayParent.OrThrow();

		if (r.HasValue && r.Value is true)
		{
			Request.SelectedPayParent = new AvailablePayParent(selectedPayParent.PayParentId, selectedPayParent.Name, selectedPayParent.OperatorInstructions, selectedPayParent.Price,
				selectedPayParent.BillingData, selectedPayParent.Optionals with { InsertIntoStorageRequired = true }, selectedPayParent.AvailableHardware);
		}
		else
		{
			Request.SelectedPayParent = new AvailablePayParent(selectedPayParent.PayParentId, selectedPayParent.Name, selectedPayParent.OperatorInstructions, selectedPayParent.Price,
				selectedPayParent.BillingData, selectedPayParent.Optionals with { InsertIntoStorageRequired = false }, selectedPayParent.AvailableHardware);
		}

		await _requestService.UpdateRequestAsync(Request);

		return true;
	}

	/// <summary>
	/// The CA service initializes attachments and the request is saved only when
	/// IsElectronicPayParent reports true. Otherwise the request is left untouched.
	/// </summary>
	private async Task InitMandatoryAttachmentsAsync()
	{
		if (Request.SelectedPayParent.IsElectronicPayParent())
		{
			await _caService.InitMandatoryAttachmentsAsync(Request);
			await _requestService.UpdateRequestAsync(Request);
		}
	}

	internal static ObservableCollectionEx<SelectablePayParentViewModel> CreatePayParents(IEnumerable<AvailablePayParent> payParents, IWebLinkHelper webLinkHelper) // for tests
	{
		// Each item is wrapped with the shared web link helper, keeping the input order.
		return [.. payParents.Select(x => new SelectablePayParentViewModel(x, webLinkHelper))];
	}
}
