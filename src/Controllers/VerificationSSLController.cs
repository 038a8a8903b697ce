/*
 * Serves two fixed plain-text bodies at set file names under .well-known/pki-validation, the path
 * used for certificate domain validation.
 */
using Microsoft.AspNetCore.Mvc;

namespace NorroRix.Controllers {
  [Route(".well-known/pki-validation")]
  public class VerificationSSLController : Controller {
    [Route("5FC07B75C844DB6F5DDBEA1743DAEC08.txt")] public string FirstValidationFile() => "FB2FFE2DFBD554598548A7879DD9A13D966707A54798A20C45AD88D9B50B7CB0\ncomodoca.com\nd747ad91f4abef0";
    [Route("2A18F86546161DEA2F18F219574D2DE9.txt")] public string SecondValidationFile() => "03AE4FF2E5463D94B1CE3468A1A582E1F6812BCF0C1F4721155C9A9BE0E62FC1\ncomodoca.com\n6a3dc0fc12e7ce7";
  }
}
