// Stand-in for sign-in (an identity server is not rebuilt here): "Authorization: Bearer <user id as a Guid>"
// signs that user in, with no password or token check.
using System.Security.Claims;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Volo.Abp.AspNetCore.Mvc;

public class BearerUserIdAuthenticationHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder)
    : AuthenticationHandler<AuthenticationSchemeOptions>(options, logger, encoder)
{
    public const string SchemeName = "Bearer";

    protected override Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        var header = Request.Headers.Authorization.ToString();
        if (!header.StartsWith(SchemeName + " "))
        {
            return Task.FromResult(AuthenticateResult.NoResult());
        }
        if (!Guid.TryParse(header[(SchemeName.Length + 1)..], out var userId))
        {
            return Task.FromResult(AuthenticateResult.Fail("The bearer token is not a user id."));
        }

        var identity = new ClaimsIdentity(new[] { new Claim(ClaimTypes.NameIdentifier, userId.ToString()) }, SchemeName);
        return Task.FromResult(AuthenticateResult.Success(new AuthenticationTicket(new ClaimsPrincipal(identity), SchemeName)));
    }
}
