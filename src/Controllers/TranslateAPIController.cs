/*
 * Translates text between two languages named by the ln and tl query values.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using static NorroRix.Models.TranslatorAPI.TranslateManager;

namespace NorroRix.Controllers {
  [Route("api/translate")]
  public class TranslateAPIController : Controller {
    /// <summary>
    /// Переводчик с одного языка в другой 
    /// </summary>
    public async Task<string> Get(string ln, string tl, string text) { 
      // Enum.Parse is case-sensitive and throws on a name that is not a LanguageName member.
      LanguageName langName = System.Enum.Parse<LanguageName>(ln), toLang = System.Enum.Parse<LanguageName>(tl);
      return await Translate(text, langName, toLang);
    }
  }
}
