using System;
using Microsoft.AspNetCore.Mvc;
using NorroRix.Models.DateTimeAPI;

namespace NorroRix.Controllers {
  /// <summary>
  /// Now returns the current local time as text, converted by TimeToUnix.
  /// </summary>
  [Route("api/datetime")]
  public class DateTimeAPIController : Controller {
    
    /// <summary>
    /// Вернет время переносимое для Javascript
    /// </summary>
    [Route("now")]
   public string Now() => DateTime.Now.TimeToUnix().ToString();
  }
}
