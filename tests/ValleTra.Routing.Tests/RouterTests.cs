/*
 * Tests that a Router subclass matches paths against its parsed templates and copies the captured
 * values, plus any query parameters, into objects marked with FromRoute and FromQuery. Matching
 * returns the template and a value set that PopulateObject then applies. Paths that fit no
 * template throw ArgumentException, and malformed paths fail Route.TryParse.
 */
using ValleTra.Routing;

namespace ValleTra.Routing.Tests;

public class RouterTests
{
    private sealed class RequestRouter : Router
    {
        /// <summary>
        /// The first template requires requestId to be an int, so "/request/abc/validate" does not
        /// match. The second template takes any single segment as pem.
        /// </summary>
        protected override RouteCollection RouteTemplates { get; } = new()
        {
            new RouteParser().ParseRoute("/request/{requestId:int}/validate"),
            new RouteParser().ParseRoute("/clientCertificate/revocation/{pem}"),
        };
    }

    private sealed class ValidateTarget
    {
        [FromRoute("requestId")] public int RequestId { get; set; }
    }

    private sealed class RevocationTarget
    {
        [FromRoute("pem")] public string Pem { get; set; } = "";
        [FromQuery("type", null)] public string? Type { get; set; }
        /// <summary>
        /// Reason stays 0 when the query has no reason key, as the query test asserts for
        /// "?type=user".
        /// </summary>
        [FromQuery("reason", 0)] public int Reason { get; set; }
    }

    [Fact]
    public void RequestRouteIsMatchedAndItsParameterFillsTheTarget()
    {
        var router = new RequestRouter();
        var template = router.MatchRouteToTemplate("/request/42/validate", out var values);

        Assert.Equal("/request/{requestId:int}/validate", template.ToString());
        var target = new ValidateTarget();
        router.PopulateObject(target, values);
        Assert.Equal(42, target.RequestId);
    }

    [Fact]
    public void QueryParametersFillFromQueryPropertiesWithDefaults()
    {
        var router = new RequestRouter();
        var route = new RouteParser().ParseRoute("/clientCertificate/revocation/abc?type=user");
        router.MatchRouteToTemplate(route, out var values);
        var target = new RevocationTarget();
        router.PopulateObject(target, values, route.QueryParameters);

        Assert.Equal(("abc", "user", 0), (target.Pem, target.Type, target.Reason));
    }

    [Theory]
    [InlineData("/request/abc/validate")]   // not an int
    [InlineData("/request/1/validate/more")] // other length
    public void RouteThatFitsNoTemplateIsRejected(string route)
    {
        Assert.Throws<ArgumentException>(() => new RequestRouter().MatchRouteToTemplate(route, out _));
    }

    [Theory]
    [InlineData("request/1")]
    [InlineData("/request//1")]
    public void MalformedRouteIsNotParsed(string route)
    {
        Assert.False(Route.TryParse(route, out _));
    }
}
