// Stand-in for the Microsoft.AspNetCore.Authentication.Facebook package: its only served version (2.2.0)
// was made for ASP.NET Core 2 and fails at sign-in here. This one runs on the OAuth handler that
// ASP.NET Core ships and turns Facebook's user info into the claims that the site reads.
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication.OAuth;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Microsoft.AspNetCore.Authentication.Facebook {
  public class FacebookOptions : OAuthOptions {
    public FacebookOptions() {
      CallbackPath = "/signin-facebook";
      AuthorizationEndpoint = "https://www.facebook.com/v18.0/dialog/oauth";
      TokenEndpoint = "https://graph.facebook.com/v18.0/oauth/access_token";
      UserInformationEndpoint = "https://graph.facebook.com/v18.0/me";
      // Only the id and first-name claims are mapped here, while the package's FacebookOptions
      // also map email, name, surname and other keys.
      ClaimActions.MapJsonKey(ClaimTypes.NameIdentifier, "id");
      ClaimActions.MapJsonKey(ClaimTypes.GivenName, "first_name");
    }

    public string AppId { get => ClientId; set => ClientId = value; }
    public string AppSecret { get => ClientSecret; set => ClientSecret = value; }
  }

  public class FacebookHandler : OAuthHandler<FacebookOptions> {
    public FacebookHandler(IOptionsMonitor<FacebookOptions> options, ILoggerFactory logger, UrlEncoder encoder) : base(options, logger, encoder) { }

    protected override async Task<AuthenticationTicket> CreateTicketAsync(ClaimsIdentity identity, AuthenticationProperties properties, OAuthTokenResponse tokens) {
      // The fields are fixed here and no appsecret_proof is sent, whereas the package's handler
      // asks for Options.Fields and by default adds that proof.
      string address = QueryHelpers.AddQueryString(Options.UserInformationEndpoint, new Dictionary<string, string> { ["access_token"] = tokens.AccessToken, ["fields"] = "id,first_name" });
      using var response = await Backchannel.GetAsync(address, Context.RequestAborted);
      response.EnsureSuccessStatusCode();
      using var user = JsonDocument.Parse(await response.Content.ReadAsStringAsync(Context.RequestAborted));
      var context = new OAuthCreatingTicketContext(new ClaimsPrincipal(identity), properties, Context, Scheme, Options, Backchannel, tokens, user.RootElement);
      context.RunClaimActions();
      return new AuthenticationTicket(context.Principal, context.Properties, Scheme.Name);
    }
  }

  public static class FacebookAuthenticationExtensions {
    public static AuthenticationBuilder AddFacebook(this AuthenticationBuilder builder, Action<FacebookOptions> configureOptions)
      => builder.AddOAuth<FacebookOptions, FacebookHandler>("Facebook", "Facebook", configureOptions);
  }
}
