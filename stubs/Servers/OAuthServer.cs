// What the Facebook and Google sign-in stand-ins share: an authorize page whose form takes the user's
// id and first name and sends the browser back to redirect_uri with a code and the state, a token
// endpoint that trades that code for an access token, and a user-info endpoint for that token.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;

namespace Stubs {
  public static class OAuthServer {
    // The user signed in, by code and then by access token.
    private static readonly ConcurrentDictionary<string, (string Id, string Name)> users = new();

    public static void Map(WebApplication app, string provider, Func<HttpRequest, string> readToken, Func<string, string, object> userInfo) {
      app.MapGet($"/{provider}/authorize", () => Results.Content(
        "<form method='post'>Id <input name='id'> First name <input name='first_name'> <button>Sign in</button></form>", "text/html"));

      app.MapPost($"/{provider}/authorize", async (HttpRequest request) => {
        var form = await request.ReadFormAsync();
        string code = Guid.NewGuid().ToString("N");
        users[code] = (form["id"], form["first_name"]);
        return Results.Redirect(QueryHelpers.AddQueryString(request.Query["redirect_uri"], new Dictionary<string, string> {
          ["code"] = code, ["state"] = request.Query["state"] }));
      });

      app.MapPost($"/{provider}/token", async (HttpRequest request) => {
        var form = await request.ReadFormAsync();
        if (!users.TryRemove(form["code"].ToString(), out var user)) return Results.BadRequest(new { error = "invalid_grant" });
        string token = Guid.NewGuid().ToString("N");
        users[token] = user;
        return Results.Json(new { access_token = token, token_type = "Bearer", expires_in = 3600 });
      });

      app.MapGet($"/{provider}/userinfo", (HttpRequest request) =>
        users.TryGetValue(readToken(request) ?? "", out var user) ? Results.Json(userInfo(user.Id, user.Name)) : Results.Unauthorized());
    }
  }
}
