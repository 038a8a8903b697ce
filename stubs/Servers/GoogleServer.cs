// Stand-in for Google's sign-in server (the OAuth authorize page, the token exchange and the v3
// user info), under /google/. The token comes in the Authorization header as a bearer token.
using Microsoft.AspNetCore.Builder;

namespace Stubs {
  public static class GoogleServer {
    public static void Map(WebApplication app) => OAuthServer.Map(app, "google",
      request => request.Headers.Authorization.ToString().Replace("Bearer ", ""),
      (id, name) => new { sub = id, given_name = name });
  }
}
