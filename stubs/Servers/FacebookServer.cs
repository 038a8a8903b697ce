// Stand-in for Facebook's sign-in server (the OAuth dialog, the access-token exchange and the Graph
// API's /me), under /facebook/. The token comes as the access_token query parameter.
using Microsoft.AspNetCore.Builder;

namespace Stubs {
  public static class FacebookServer {
    public static void Map(WebApplication app) => OAuthServer.Map(app, "facebook",
      request => request.Query["access_token"],
      (id, name) => new { id, first_name = name });
  }
}
