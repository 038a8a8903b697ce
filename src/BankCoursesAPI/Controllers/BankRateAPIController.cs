/*
 * Serves bank rate data as JSON strings. Each action first waits until GetRate reports that it is
 * initialized, then reads GetRate.BanksInfo. The parameterless action returns the whole
 * collection. The second action indexes the collection by the bank segment and returns one field
 * or the whole entry, depending on the optional name segment.
 */
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using NorroRix.Models.BankRateAPI;

namespace BankCoursesAPI.Controllers
{
    /// <summary>
    /// The [action] token puts the action name into the path, so both handlers sit under
    /// api/bankrate/Get, and the second one adds /{bank}/{name?}.
    /// </summary>
    [Route("api/bankrate/[action]")]

    public class BankRateAPIController : ControllerBase
    {
        [HttpGet]
        public async Task<string> Get()
        {
            // Checks every 20 ms without blocking a thread, and the request gets no answer until
            // initialization is reported.
            while (!GetRate.IsInitialized) { await Task.Delay(20); }
            return JsonConvert.SerializeObject(GetRate.BanksInfo);
        }

        [HttpGet("{bank}/{name?}")]
        public async Task<IActionResult> Get(string bank, string name = null)
        {
            while (!GetRate.IsInitialized) { await Task.Delay(20); }

            // Matching is exact and case-sensitive, so a missing name (null) or any other value
            // falls to the default branch. For example, .../Get/x/usd returns an object whose only
            // Currency property holds the entry's Usd value.
            switch (name)
            {
                case "name":
                    try
                    {
                        return Ok(JsonConvert.SerializeObject(new { Name = GetRate.BanksInfo[bank].Name }));
                    }
                    catch
                    {
                        // Any exception from the lookup or the serialization, not only an unknown
                        // bank, becomes a 404 with no body.
                        return NotFound();
                    }
                case "date":
                    try
                    {
                        return Ok(JsonConvert.SerializeObject(new { Date = GetRate.BanksInfo[bank].Date }));
                    }
                    catch
                    {
                        return NotFound();
                    }
                case "usd":
                    try
                    {
                        return Ok(JsonConvert.SerializeObject(new { Currency = GetRate.BanksInfo[bank].Usd }));
                    }
                    catch
                    {
                        return NotFound();
                    }
                case "rub":
                    try
                    {
                        return Ok(JsonConvert.SerializeObject(new { Currency = GetRate.BanksInfo[bank].Rub }));
                    }
                    catch
                    {
                        return NotFound();
                    }
                case "euro":
                    try
                    {
                        return Ok(JsonConvert.SerializeObject(new { Currency = GetRate.BanksInfo[bank].Euro }));
                    }
                    catch
                    {
                        return NotFound();
                    }
                case "gbp":
                    try
                    {
                        return Ok(JsonConvert.SerializeObject(new { Currency = GetRate.BanksInfo[bank].Gbp }));
                    }
                    catch
                    {
                        return NotFound();
                    }
                default:
                    try
                    {
                        return Ok(JsonConvert.SerializeObject(GetRate.BanksInfo[bank]));
                    }
                    catch
                    {
                        return NotFound();
                    }
            }
        }
    }
}
