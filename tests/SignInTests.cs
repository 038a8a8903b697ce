using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace NorroRix.Tests {
  [Collection("site")]
  public class SignInTests {
    private readonly Site site;
    public SignInTests(Site site) => this.site = site;

    /// <summary>
    /// Goes through the login, the stand-in's authorize form and the callback as a browser would,
    /// and answers the page that the sign-in ends on.
    /// </summary>
    private static async Task<string> SignIn(HttpClient client, string provider, int connection, string id, string name) {
      var login = await client.GetAsync($"/api/auth/{provider}-login?connection__={connection}");
      using var browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
      var authorized = await browser.PostAsync(login.Headers.Location, new FormUrlEncodedContent(new Dictionary<string, string> { ["id"] = id, ["first_name"] = name }));
      var callback = await client.GetAsync(authorized.Headers.Location);
      return await client.GetStringAsync(callback.Headers.Location);
    }

    [Theory]
    [InlineData("facebook", 101)]
    [InlineData("google", 102)]
    public async Task SignInEndsOnClosePageAndGetResponseAnswersTheUser(string provider, int connection) {
      var client = site.Client();
      Assert.Contains("Sign-in is done", await SignIn(client, provider, connection, "user-" + connection, "Anna"));
      Assert.Equal($"{{\"id\":\"user-{connection}\",\"name\":\"Anna\"}}", await client.GetStringAsync($"/api/auth/get-response?connection__={connection}"));
    }

    [Fact]
    public async Task FacebookLoginWithAnIdInUseIsForbidden() {
      var client = site.Client();
      Assert.Equal(HttpStatusCode.Redirect, (await client.GetAsync("/api/auth/facebook-login?connection__=103")).StatusCode);
      // The first login for 103 takes the id and is redirected, and a second login with the same
      // id is refused.
      Assert.Equal(HttpStatusCode.Forbidden, (await client.GetAsync("/api/auth/facebook-login?connection__=103")).StatusCode);
    }

    [Fact]
    public async Task GetResponseForAnUnknownIdIsNull() {
      Assert.Equal("null", await site.Client().GetStringAsync("/api/auth/get-response?connection__=104"));
    }
  }
}
