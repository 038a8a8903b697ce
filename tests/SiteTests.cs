/*
 * Checks the site's pages, static files, error handling and time API through the shared site,
 * which runs outside Development.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using NorroRix.Models.DateTimeAPI;
using Xunit;

namespace NorroRix.Tests {
  [Collection("site")]
  public class SiteTests {
    private readonly Site site;
    public SiteTests(Site site) => this.site = site;

    [Fact]
    public async Task HomePageLinksToTheGame() {
      Assert.Contains("href=\"/Games/Baseio\"", await site.Client().GetStringAsync("/"));
    }

    [Fact]
    public async Task GamePageHoldsTheGameContainer() {
      Assert.Contains("unityContainer", await site.Client().GetStringAsync("/Games/Baseio"));
    }

    [Fact]
    public async Task AnUnhandledExceptionShowsTheErrorPage() {
      // The language name Nope makes the translate call throw, and outside Development that shows
      // the error page, which carries a Request ID.
      var response = await site.Client().GetAsync("/api/translate?ln=Nope&tl=Russian&text=x");
      Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
      Assert.Contains("Request ID", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task NowIsTheServerTimeInMilliseconds() {
      long now = long.Parse(await site.Client().GetStringAsync("/api/datetime/now"));
      // A ten-second window covers the time the request takes, and the upper bound is read after
      // the answer arrives.
      Assert.InRange(now, DateTime.Now.AddSeconds(-10).TimeToUnix(), DateTime.Now.TimeToUnix());
    }

    [Fact]
    public void TimeToUnixAndUnixToTimeAreInverse() {
      // One day after the epoch is 86,400,000 ms, and that value maps back to the same date.
      Assert.Equal(86400000, new DateTime(1970, 1, 2).TimeToUnix());
      Assert.Equal(new DateTime(1970, 1, 2), 86400000L.UnixToTime());
    }

    [Fact]
    public async Task ValidationFileAnswersItsText() {
      string text = await site.Client().GetStringAsync("/.well-known/pki-validation/2A18F86546161DEA2F18F219574D2DE9.txt");
      Assert.Equal("03AE4FF2E5463D94B1CE3468A1A582E1F6812BCF0C1F4721155C9A9BE0E62FC1\ncomodoca.com\n6a3dc0fc12e7ce7", text);
    }

    [Fact]
    public async Task UnitywebFileIsServedAsOctetStream() {
      var response = await site.Client().GetAsync("/game.unityweb");
      // Site wrote game.unityweb holding "build" into the temporary web root, and the file must
      // come back with the octet-stream type.
      Assert.Equal("application/octet-stream", response.Content.Headers.ContentType.MediaType);
      Assert.Equal("build", await response.Content.ReadAsStringAsync());
    }
  }
}
