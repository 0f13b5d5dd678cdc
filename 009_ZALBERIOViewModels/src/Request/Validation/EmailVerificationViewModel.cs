/*
 * Shows one email address with its verification status and a derived verified flag, each raising
 * property notifications on change.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using ZALBERIO.Abstractions.Services.CA;
using ZALBERIO.Guard;

namespace ZALBERIO.ViewModels.Request.Validation;
public class EmailVerificationViewModel : ObservableObject
{
    private string _email;
    private bool _isVerified;
    private EmailVerificationStatus _status;

    public EmailVerificationViewModel(string email, EmailVerificationStatus status) 
    {
        _email = email;
        // IsVerified is worked out from the status only here; the setters below then change Status
        // and IsVerified independently of each other.
        _isVerified = status == EmailVerificationStatus.VERIFIED;
        _status = status;
    }

    public string Email { get => _email; set => SetProperty(ref _email, value); }
    public bool IsVerified { get => _isVerified; set => SetProperty(ref _isVerified, value); }
    public EmailVerificationStatus Status { get => _status; set => SetProperty(ref _status, value); }
}
