// The stand-in app: answers on 127.0.0.1 for the outside servers that the site talks to and these
// machines can't reach. Each server stands in its own file; none of them is the real one.
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;

namespace Stubs {
  public static class StandIns {
    public static void Main(string[] args) => Start(args).WaitForShutdown();

    /// <summary>
    /// Starts the stand-ins on the given URLs; with port 0, app.Urls holds the port taken.
    /// </summary>
    public static WebApplication Start(params string[] urls) {
      var app = WebApplication.Create();
      foreach (string url in urls) app.Urls.Add(url);
      FacebookServer.Map(app);
      GoogleServer.Map(app);
      RatePage.Map(app);
      Translator.Map(app);
      app.Start();
      return app;
    }
  }
}
