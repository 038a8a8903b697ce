using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace NorroRix.Tests {
  /// <summary>
  /// The site as Program and Startup join it, outside Development, with the stand-in app on a
  /// loopback port and the settings that point the site at it.
  /// </summary>
  public class Site : IDisposable {
    public readonly WebApplication StandIns = Stubs.StandIns.Start("http://127.0.0.1:0");
    private readonly WebApplicationFactory<Program> factory;
    private readonly string webRoot = Directory.CreateTempSubdirectory().FullName;

    public Site() {
      string stubs = StandIns.Urls.First();
      Environment.SetEnvironmentVariable("RATE_PAGE_URL", stubs + "/rates");
      Environment.SetEnvironmentVariable("TRANSLATOR_URL", stubs + "/translate");
      foreach (string provider in new[] { "Facebook", "Google" })
        foreach (var (option, path) in new[] { ("Authorization", "authorize"), ("Token", "token"), ("UserInformation", "userinfo") })
          Environment.SetEnvironmentVariable($"{provider}__{option}Endpoint", $"{stubs}/{provider.ToLower()}/{path}");
      File.WriteAllText(Path.Combine(webRoot, "game.unityweb"), "build");
      factory = new WebApplicationFactory<Program>().WithWebHostBuilder(builder => builder.UseEnvironment("Production").UseWebRoot(webRoot));
    }

    /// <summary>
    /// https, since the sign-in's correlation cookie is Secure; redirects are followed by the tests.
    /// </summary>
    public HttpClient Client() => factory.CreateClient(new WebApplicationFactoryClientOptions { BaseAddress = new Uri("https://localhost"), AllowAutoRedirect = false });

    public void Dispose() {
      factory.Dispose();
      StandIns.DisposeAsync().AsTask().Wait();
      Directory.Delete(webRoot, true);
    }
  }

  [CollectionDefinition("site")]
  public class SiteCollection : ICollectionFixture<Site> { }
}
