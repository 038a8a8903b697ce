/*
 * Renders the Baseio page from its view, with no model.
 */
using Microsoft.AspNetCore.Mvc;

namespace NorroRix.Controllers {
  public class GamesController : Controller {
    public IActionResult Baseio() => View();
  }
}
