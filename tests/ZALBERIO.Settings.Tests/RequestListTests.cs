/*
 * Exercises the request screen's list and its process tree on a real host. Requests are created
 * from plug-in-style data, then selected, closed, and listed again by a second host on the same
 * folder. Selection and list updates run on their own, so each check polls the recorded navigation
 * through WaitFor and LastRoute. A request's text is a fresh PEM CSR followed by optional extra
 * lines; a TYPE= line picks the request type.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using CommunityToolkit.Mvvm.Input;
using ZALBERIO.Abstractions;
using ZALBERIO.Abstractions.Models.Plugins;
using ZALBERIO.Abstractions.Models.Request;
using ZALBERIO.Abstractions.Services.Request;
using ZALBERIO.Abstractions.UI;
using ZALBERIO.ViewModels;
using ZALBERIO.ViewModels.Request;

namespace ZALBERIO.Settings.Tests;

/// <summary>The request list of the request screen and its process tree, on the program's host and database.</summary>
public class RequestListTests
{
    /// <summary>A request created as CreateRequestViewModel does with a plug-in's data; "TYPE" selects the request type.</summary>
    internal static async Task<RequestModel> CreateAsync(ProgramHost host, string subject, string extra = "", params (string Key, string Value)[] properties)
    {
        using var key = RSA.Create(2048);
        // Extra text follows the PEM and a newline, so a line like TYPE=S-PE reaches the request
        // parser together with the CSR.
        string text = new CertificateRequest(subject, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSigningRequestPem() + "\n" + extra;
        var data = new RaInData(Encoding.UTF8.GetBytes(text));
        // Properties go into the data's AdditionalProperties, and a repeated name keeps its last
        // value.
        foreach (var (name, value) in properties)
            data.AdditionalProperties[name] = value;
        var requests = host.Get<IRequestService>();
        var request = await requests.CreateRequestFromDataAsync(data);
        // Advancing takes the request past input: the tests expect a typed request to reach
        // validation and an untyped one type selection.
        await requests.AdvanceRequestAsync(request);
        return request;
    }

    /// <summary>
    /// ToList copies the recorded calls before the last one is taken; the result is null when
    /// nothing was navigated or the argument is not a string.
    /// </summary>
    internal static string? LastRoute(ProgramHost host) => host.Navigator.CallsTo(nameof(IViewNavigator.NavigateTo)).ToList().LastOrDefault()?[0] as string;

    /// <summary>Selection and list updates run on their own (fire-and-forget and async void handlers).</summary>
    private static async Task WaitFor(Func<bool> done)
    {
        // Polls up to 500 times at 20 ms, about ten seconds, then asserts so that a timeout fails
        // here.
        for (int i = 0; i < 500 && !done(); i++)
            await Task.Delay(20);
        Assert.True(done());
    }

    /// <summary>The request screen as it opens after login; the RA's allowed request types come with the login.</summary>
    private static async Task<(RequestScreenViewModel, RequestProcessTreeViewModel)> OpenScreenAsync(ProgramHost host)
    {
        using var operatorCertificate = ProgramHost.OperatorCertificate();
        await host.LoginAsync(operatorCertificate);
        var screen = host.Get<RequestScreenViewModel>();
        // The screen is initialized after login because the login brings the RA's allowed request
        // types.
        await screen.InitAsync();
        return (screen, host.Get<RequestProcessTreeViewModel>());
    }

    [Fact]
    public async Task Two_open_requests_switch_the_tree_and_route_and_a_closed_one_leaves_list_and_database()
    {
        string root = ProgramHost.NewRoot();
        try
        {
            using var host = new ProgramHost(root);
            var (screen, tree) = await OpenScreenAsync(host);

            var typed = await CreateAsync(host, "CN=Anna Lee, C=CZ", "TYPE=S-PE\n");
            // Waiting for the first request's route keeps its navigation from being taken for the
            // second one's.
            await WaitFor(() => LastRoute(host) == Routes.Request.ValidateRequest(typed.Id));
            var untyped = await CreateAsync(host, "CN=Bob Novak, C=CZ");
            // A new request is selected at once and the tree leads to its step: the request type is still to choose.
            await WaitFor(() => LastRoute(host) == Routes.Request.SelectRequestType(untyped.Id));
            Assert.Equal((untyped.Id, untyped.Id), (screen.SelectedRequest!.Id, tree.CurrentRequest!.Id));
            // Both requests are listed by name, the typed one first.
            Assert.Equal(["Anna Lee", "Bob Novak"], screen.Requests.Select(x => x.Name));

            screen.SelectedRequest = screen.Requests.Single(x => x.Id == typed.Id);
            await WaitFor(() => LastRoute(host) == Routes.Request.ValidateRequest(typed.Id));
            Assert.Equal((typed.Id, RequestStep.Validate), (tree.CurrentRequest!.Id, tree.CurrentRequest.State));

            // Closing asks first; "No" keeps the request.
            var close = (IAsyncRelayCommand)tree.CloseRequestCommand!;
            // No answer is set on the question dialog yet, and that default answer keeps the
            // request.
            await close.ExecuteAsync(null);
            Assert.Equal(2, (await host.Get<IRequestService>().GetAllRequestsAsync()).Count);
            Assert.Equal(typed.Id, tree.CurrentRequest?.Id);

            host.Dialogs.On(nameof(ITalnevoDialogManager.ShowQuestionDialogAsync), _ => true);
            await close.ExecuteAsync(null);
            // Both close attempts asked the question, so two question dialogs are recorded.
            Assert.Equal(2, host.Dialogs.CallsTo(nameof(ITalnevoDialogManager.ShowQuestionDialogAsync)).Count());
            Assert.Equal(Routes.Request.GetInputRequest(), LastRoute(host));
            // Closing clears both the screen's selection and the tree's current request.
            Assert.Equal((null, null), (screen.SelectedRequest, tree.CurrentRequest));
            Assert.Equal([untyped.Id], screen.Requests.Select(x => x.Id));
            Assert.Equal([untyped.Id], (await host.Get<IRequestService>().GetAllRequestsAsync()).Select(x => x.Id));
        }
        finally
        {
            ProgramHost.Delete(root);
        }
    }

    [Fact]
    public async Task An_open_request_is_listed_with_its_state_after_a_restart()
    {
        string root = ProgramHost.NewRoot();
        try
        {
            int id;
            // The first host is disposed before the second starts, so the second one opens the
            // database as after a restart.
            using (var first = new ProgramHost(root))
                id = (await CreateAsync(first, "CN=Anna Lee, C=CZ", "TYPE=S-PE\n")).Id;

            using var second = new ProgramHost(root);
            var (screen, tree) = await OpenScreenAsync(second);
            var item = screen.Requests.Single();
            // After the restart the item shows its stored step, Validate, and no error.
            Assert.Equal((id, "Anna Lee", RequestStep.Validate, false), (item.Id, item.Name, item.ProcessingStatus, item.IsError));

            screen.SelectedRequest = item;
            // Selecting the listed item routes to its stored step, as it did before the restart.
            await WaitFor(() => LastRoute(second) == Routes.Request.ValidateRequest(id));
            Assert.Equal(RequestStep.Validate, tree.CurrentRequest!.State);
        }
        finally
        {
            ProgramHost.Delete(root);
        }
    }

    [Fact]
    public async Task A_request_of_a_type_the_RA_may_not_issue_is_sent_back_to_type_selection()
    {
        string root = ProgramHost.NewRoot();
        try
        {
            using var host = new ProgramHost(root);
            await OpenScreenAsync(host);

            var request = await CreateAsync(host, "CN=Anna Lee, C=SK", "TYPE=Q-ES-SK\n"); // not among the operator's types
            await WaitFor(() => LastRoute(host) == Routes.Request.SelectRequestType(request.Id));
            // The validation route is never opened, not even briefly before the redirect to type
            // selection.
            Assert.DoesNotContain(Routes.Request.ValidateRequest(request.Id), host.Navigator.CallsTo(nameof(IViewNavigator.NavigateTo)).Select(x => x[0]));
        }
        finally
        {
            ProgramHost.Delete(root);
        }
    }
}
