using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace NorroRix.Controllers {
  public class HomeController : Controller {
    public IActionResult Index() => View();
  }
}
