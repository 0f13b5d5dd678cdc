/*
 * Wraps one RequestInfo as a bindable list row. The info constructor fills the backing fields
 * directly, and Update later pushes new snapshots through the setters so bound views are notified.
 * The error and success flags are derived from the request state rather than copied.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using ZALBERIO.Abstractions.Models.Request;

namespace ZALBERIO.ViewModels.Request;

public class RequestListItemViewModel : ObservableObject
{
	private int                  _id;
	private string               _requestId;
	private string               _name;
	private RequestStep          _processingStatus;
	private bool                 _isError;
	private bool                 _isSuccess;
	/// <summary>
	/// Starts true, and neither the info constructor nor Update touches it, so a row's visibility
	/// is kept across updates.
	/// </summary>
	private bool                 _isVisible = true;

	public RequestListItemViewModel() { }

	/// <summary>
	/// SetsRequiredMembers lets callers build from an info without an initializer for Id, Name and
	/// ProcessingStatus. Assigning fields here raises no change events, which no view needs before
	/// it has subscribed.
	/// </summary>
	[SetsRequiredMembers]
	public RequestListItemViewModel(RequestInfo info)
	{
		_id                = info.Id;
		_requestId         = info.RequestId;
		_name              = info.Name;
		_processingStatus  = info.State;
		_isError           = info.IsError || info.State is RequestStep.Invalid;
		_isSuccess         = info.State is RequestStep.Ready;
	}


	public required int                           Id                { get => _id;                 set => SetProperty(ref _id,                value); }

	public           string                       RequestId         { get => _requestId;          set => SetProperty(ref _requestId,         value); }

	public required  string                       Name              { get => _name;               set => SetProperty(ref _name,              value); }
	public required  RequestStep                  ProcessingStatus  { get => _processingStatus;   set => SetProperty(ref _processingStatus,  value); }

	public           bool                         IsVisible         { get => _isVisible;          set => SetProperty(ref _isVisible,         value); }
	public           bool                         IsError           { get => _isError;            set => SetProperty(ref _isError,           value); }
	public           bool                         IsSuccess         { get => _isSuccess;          set => SetProperty(ref _isSuccess,         value); }

	/// <summary>
	/// SetProperty raises PropertyChanged only for values that actually changed. For example, State
	/// Invalid with IsError false still yields IsError true and IsSuccess false.
	/// </summary>
	public void Update(RequestInfo info)
	{
		Id = info.Id;
		RequestId = info.RequestId;
		Name = info.Name;
		ProcessingStatus = info.State;
		IsError          = info.IsError ||
		                   info.State is RequestStep.Invalid;
		IsSuccess        = info.State is RequestStep.Ready;
	}
}
