using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using NorroRix.Models.BankRateAPI;
using Xunit;

namespace NorroRix.Tests {
  /// <summary>
  /// Against the stand-in's stubs/Servers/rates.csv.
  /// </summary>
  [Collection("site")]
  public class BankRateTests {
    private readonly Site site;
    public BankRateTests(Site site) => this.site = site;

    [Fact]
    public async Task GetListsEveryBankWithItsValues() {
      var banks = JObject.Parse(await site.Client().GetStringAsync("/api/bankrate/Get"));
      // Assert.Equal on two sequences also checks their order, so the banks must come back in
      // exactly this order and with no others.
      Assert.Equal(new[] { "ameriabank", "ardshinbank", "evokabank", "araratbank" }, banks.Properties().Select(bank => bank.Name));
      Assert.Equal(425f, (float)banks["ameriabank"]["Euro"]["BuyPrice"]);
      Assert.Equal(4.3f, (float)banks["evokabank"]["Rub"]["SellPrice"]);
      // araratbank's ruble cells hold 0.
      Assert.Equal(481f, (float)banks["araratbank"]["Gbp"]["SellPrice"]);
    }

    [Fact]
    public async Task AFailedFetchKeepsTheRates() {
      await site.Client().GetStringAsync("/api/bankrate/Get");
      string page = Environment.GetEnvironmentVariable("RATE_PAGE_URL");
      // Nothing listens on port 1; Init reads the address before its first await.
      Environment.SetEnvironmentVariable("RATE_PAGE_URL", "http://127.0.0.1:1/rates");
      GetRate.Init();
      Environment.SetEnvironmentVariable("RATE_PAGE_URL", page);
      // The pause lets the failing fetch end before the list is read again, so the check sees the
      // state after the failure.
      await Task.Delay(1000);
      Assert.Contains("ameriabank", await site.Client().GetStringAsync("/api/bankrate/Get"));
    }

    [Fact]
    public async Task UsdAnswersTheBanksUsdPair() {
      Assert.Equal("{\"Currency\":{\"BuyPrice\":392.0,\"SellPrice\":384.5}}", await site.Client().GetStringAsync("/api/bankrate/Get/ardshinbank/usd"));
    }

    [Fact]
    public async Task AnEmptyCellComesBackAsZero() {
      Assert.Equal("{\"Currency\":{\"BuyPrice\":0.0,\"SellPrice\":0.0}}", await site.Client().GetStringAsync("/api/bankrate/Get/ardshinbank/gbp"));
    }

    [Fact]
    public async Task AnUnknownBankIsNotFound() {
      Assert.Equal(HttpStatusCode.NotFound, (await site.Client().GetAsync("/api/bankrate/Get/nobank/usd")).StatusCode);
    }

    [Fact]
    public async Task AnUnknownFieldAnswersTheWholeRecord() {
      var bank = JObject.Parse(await site.Client().GetStringAsync("/api/bankrate/Get/evokabank/chf"));
      // The record's Name is the bank's full name from the page, spelled otherwise than its key,
      // and its Date must parse.
      Assert.Equal("Evocabank", (string)bank["Name"]);
      DateTime.Parse((string)bank["Date"]);
      Assert.Equal(503f, (float)bank["Gbp"]["BuyPrice"]);
    }
  }
}
