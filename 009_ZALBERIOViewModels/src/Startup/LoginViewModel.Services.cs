using System.Collections.ObjectModel;
using ZALBERIO.Abstractions.Models.Security;

namespace ZALBERIO.ViewModels.Startup;

public partial class LoginViewModel
{
	/// <summary>
	/// Prepares what the login needs, showing each stage in the loading text: the database (and its
	/// expired cache entries), the document signer unless it is already up, the CA certificate lists
	/// and the operator certificates used before. Any failure is left to the caller's retry loop.
	/// </summary>
	private async Task InitializeServicesAsync(bool signerInitialized)
	{
		LoadingText = _stringLocalizer["LoginViewModel_InitAsync_CheckDb"];
		await _dbService.TryMigrateDatabaseAsync();
		await _cacheService.ClearIfnecessaryAsync();

		if (!signerInitialized)
		{
			LoadingText = _stringLocalizer["LoginViewModel_InitAsync_InitializingSigner"];
			await _documentSigner.InitDocumentSignerAsync();
		}

		LoadingText = _stringLocalizer["LoginViewModel_InitAsync_DownloadingCaCerts"];
		await _certificateService.DownloadCertificateProvidersListAsync();

		LoadingText = _stringLocalizer["LoginViewModel_InitAsync_LoadingUsedOpraCerts"];
		CertificateHistory = new ObservableCollection<CertificatePair>(await _certificateService.GetUsedCertificatesHistoryAsync());
	}
}
