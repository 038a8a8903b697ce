/*
 * Runs an external login for a client identified only by a number it chooses, then hands back the
 * resulting id and name. A login action puts an empty entry in the shared static dictionary,
 * schedules its expiry and challenges the provider. The provider's redirect reaches the matching
 * response action, which reads the signed-in claims and fills the entry. get-response waits until
 * the entry is filled and returns it as JSON.
 */
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Mvc;
using NorroRix.Models.AuthAPI;
using NorroRix.Models;
using System.Linq;

namespace NorroRix.Controllers {
  [Route("api/auth")]
  public class AuthAPIController : Controller {
    /// <summary>
    /// Static, so every request sees the same entries, keyed by the connection__ query value.
    /// </summary>
    public static Dictionary<int, AuthAPIResponce> AuthResponses = new Dictionary<int, AuthAPIResponce>();

    [Route("facebook-login")]
    public IActionResult FacebookLogin(int connection__) {
      // An existing key is refused, so a running Facebook login cannot be replaced.
      if(AuthResponses.ContainsKey(connection__)) return StatusCode(403);

      AuthResponses[connection__] = new AuthAPIResponce();
      // 1,200,000 ms is 20 minutes; the call is not awaited, so the challenge is returned at once.
      AutoRemoveConnection(connection__, 1200000);
      // connection__ travels in the redirect URL so the response action finds the same entry.
      return Challenge(new AuthenticationProperties { RedirectUri = Url.Action("FacebookResponse", new { connection__ }) }, "Facebook");
    }

    [Route("facebook-response")]
    public async Task<IActionResult> FacebookResponse(int connection__) {
      // Claims are read from the cookie scheme, so the provider sign-in must already be stored
      // there when this redirect arrives.
      var result = await HttpContext.AuthenticateAsync(CookieAuthenticationDefaults.AuthenticationScheme);
      var claims = result.Principal.Identities.FirstOrDefault().Claims.Select(claim => new { claim.Type, claim.Value });
      string id = claims.Where(x => x.Type == ClaimTypes.NameIdentifier).FirstOrDefault().Value;
      string name = claims.Where(x => x.Type == ClaimTypes.GivenName).FirstOrDefault()?.Value;
      AuthResponses.TryGetValue(connection__, out AuthAPIResponce response);
      // An expired key gives a null response, and the login result is dropped.
      response?.Init(id, name);
      return View("ClosePage");
    }

    [Route("google-login")]
    public IActionResult GoogleLogin(int connection__) {
      // Unlike FacebookLogin, an existing key is overwritten with a fresh entry.
      AuthResponses[connection__] = new AuthAPIResponce();
      AutoRemoveConnection(connection__, 1200000);
      return Challenge(new AuthenticationProperties { RedirectUri = Url.Action("GoogleResponse", new { connection__ }) }, "Google");
    }

    [Route("google-response")]
    public async Task<IActionResult> GoogleResponse(int connection__) {
      var result = await HttpContext.AuthenticateAsync(CookieAuthenticationDefaults.AuthenticationScheme);
      var claims = result.Principal.Identities.FirstOrDefault().Claims.Select(claim => new { claim.Type, claim.Value });
      string id = claims.Where(x => x.Type == ClaimTypes.NameIdentifier).FirstOrDefault().Value;
      string name = claims.Where(x => x.Type == ClaimTypes.GivenName).FirstOrDefault()?.Value;
      AuthResponses.TryGetValue(connection__, out AuthAPIResponce response);
      response?.Init(id, name);
      return View("ClosePage");
    } 

    [Route("get-response")]
    public async Task<IActionResult> GetResponseFromConnection(int connection__) {
      AuthResponses.TryGetValue(connection__, out AuthAPIResponce response);
      if(response == null) return Json(null);
      while(!response.IsInitialized) await Task.Delay(20);
      return Json(response);
    }

    private async void AutoRemoveConnection(int connection, int delay) {
      AuthResponses.TryGetValue(connection, out AuthAPIResponce response);
      await Task.Delay(delay);
      AuthResponses.Remove(connection);
      // Init(null, null) lets any request still polling this entry return with null Id and Name.
      response.Init(null, null);
    }
  }
}
