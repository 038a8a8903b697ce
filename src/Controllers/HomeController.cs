/*
 * Renders the home page, and an error page whose model holds the current request's trace
 * identifier.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NorroRix.Models;

namespace NorroRix.Controllers {
  public class HomeController : Controller {
    public IActionResult Index() => View();

    public IActionResult Error() => View(new ErrorViewModel { RequestId = HttpContext.TraceIdentifier });
  }
}
