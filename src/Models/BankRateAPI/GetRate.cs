/*
 * Keeps per-bank exchange rates fresh by scraping a rate page every two minutes into a static
 * dictionary. The static constructor starts the endless Init loop on first use of the class. Each
 * round downloads the page, looks for the opening link tag of each listed bank, reads the bank's
 * slug and display name, then reads eight numeric cells in fixed order. The cells are parsed as
 * invariant floats and stored as a Bank under the slug. Errors end only the current round.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;

namespace NorroRix.Models.BankRateAPI {
  public class GetRate {
    /// <summary>
    /// Set at the end of every round, failed ones included, so true does not by itself mean
    /// BanksInfo holds data.
    /// </summary>
    public static bool IsInitialized { get; private set;} = false;

    /// <summary>
    /// Entries are replaced when a bank is parsed again and never removed, so a bank missing from a
    /// later page keeps its old rates.
    /// </summary>
    public static Dictionary<string, Bank> BanksInfo { get; private set;} = new Dictionary<string, Bank>();
    
    /// <summary>
    /// Init is not awaited, so the first scrape may still be running when the constructor returns.
    /// </summary>
    static GetRate() { Init(); }

    /// <summary>
    /// Never returns: each pass of the outer loop is one scrape round followed by a pause.
    /// </summary>
    public static async void Init() {
      while (true)    {
        try {
        using var httpClient = new HttpClient();
        // The RATE_PAGE_URL environment variable, when set, replaces the default page address.
        using (var response = await httpClient.SendAsync(new HttpRequestMessage() {
          Method = HttpMethod.Get,
          RequestUri = new System.Uri(System.Environment.GetEnvironmentVariable("RATE_PAGE_URL") ?? "https://rate.am/en/armenian-dram-exchange-rates/banks/non-cash")
        })) {
          string kek = await response.Content.ReadAsStringAsync();
          // Stopping 150 characters early keeps the Substring calls below (at most 43 characters)
          // inside the string.
          for(int i = 0; i < kek.Length - 150; i++) {
            // Id (визуально)
            string id = "";

            // Полное имя
            string name = "";

            // Покупка долара
            string newBuyUSDv = "";

            // Продажа долара
            string newSellUSDv = "";

            // Покупка евро
            string newBuyEurov = "";

            // Продажа евро
            string newSellEurov = "";

            // Покупка рубля
            string newBuyRubv = "";

            // Продажа рубля
            string newSellRubv = "";

            // Покупка фунта стерлинга
            string newBuyPoundSterlingv = "";

            // Продажа фунта стерлинга
            string newSellPoundSterlingv = "";


            // Each literal is compared with a Substring of its own length, e.g. 32 for the
            // yunibank tag, so adding a bank means adding both the literal and its exact length.
            if(kek.Substring(i, 32) == "<td><a href='/en/bank/yunibank'>" || 
              kek.Substring(i, 40) == "<td><a href='/en/bank/vtbhayastan-bank'>" ||
              kek.Substring(i, 34) == "<td><a href='/en/bank/arcakhbank'>" ||
              kek.Substring(i, 39) == "<td><a href='/en/bank/eychesbisi-bank'>" ||
              kek.Substring(i, 37) == "<td><a href='/en/bank/haybiznesbank'>" ||
              kek.Substring(i, 36) == "<td><a href='/en/bank/konvers-bank'>" ||
              kek.Substring(i, 34) == "<td><a href='/en/bank/ameriabank'>" ||
              kek.Substring(i, 33) == "<td><a href='/en/bank/evokabank'>" ||
              kek.Substring(i, 33) == "<td><a href='/en/bank/inekobank'>" ||
              kek.Substring(i, 33) == "<td><a href='/en/bank/aydi-bank'>" ||
              kek.Substring(i, 43) == "<td><a href='/en/bank/biblos-bank-armenia'>" ||
              kek.Substring(i, 35) == "<td><a href='/en/bank/armsvisbank'>" ||
              kek.Substring(i, 35) == "<td><a href='/en/bank/ardshinbank'>" ||
              kek.Substring(i, 34) == "<td><a href='/en/bank/araratbank'>" ||
              kek.Substring(i, 33) == "<td><a href='/en/bank/akba-bank'>" ||
              kek.Substring(i, 35) == "<td><a href='/en/bank/mellat-bank'>" ||
              kek.Substring(i, 37) == "<td><a href='/en/bank/hayekonombank'>")
            {
              // 22 is the length of the tag's opening up to the slug, so i lands on the slug's
              // first character; the loop copies it up to the closing quote.
              i += 22;
              for(; kek[i] != '\''; i++) id += kek[i];
              // 31 is a fixed skip from that quote to the visible name, so it depends on the exact
              // markup between them; the name is copied up to the next '<'.
              i += 31;
              for(; kek[i] != '<'; i++) name += kek[i];

              // Moves to the next digit. An empty cell met first sets the value to "0", and i++
              // moves one character into that cell, so the next scan cannot match the same
              // "<td></td>" again.
              while(kek[i] != '0' && kek[i] != '1' && kek[i] != '2' && kek[i] != '3' &&
                kek[i] != '4' && kek[i] != '5' && kek[i] != '6' && kek[i] != '7' &&
                kek[i] != '8' && kek[i] != '9') {
                  if(kek.Substring(i, 9) == "<td></td>"){
                    newSellUSDv = "0";
                    i++;
                    break;
                  }
                  i++;
              }

              System.Console.WriteLine();


              // A digit starts a number, copied up to the next '<'; e.g. "385.5</td>" gives
              // "385.5". For each currency, the first cell found is stored as sell and the second
              // as buy.
              if(kek[i] == '0' || kek[i] == '1' || kek[i] == '2' || kek[i] == '3' ||
                kek[i] == '4' || kek[i] == '5' || kek[i] == '6' ||
                kek[i] == '7' || kek[i] == '8' || kek[i] == '9')
                while(kek[i] != '<') { newSellUSDv += kek[i]; i++; }

              // Same scan for the second USD cell.
              while(kek[i] != '0' && kek[i] != '1' && kek[i] != '2' && kek[i] != '3' &&
                kek[i] != '4' && kek[i] != '5' && kek[i] != '6' && kek[i] != '7' &&
                kek[i] != '8' && kek[i] != '9') {
                  if(kek.Substring(i, 9) == "<td></td>"){
                    newBuyUSDv = "0";
                    i++; 
                    break;
                  }
                  i++;
              }


              if(kek[i] == '0' || kek[i] == '1' || kek[i] == '2' || kek[i] == '3' ||
                kek[i] == '4' || kek[i] == '5' || kek[i] == '6' ||
                kek[i] == '7' || kek[i] == '8' || kek[i] == '9')
                while(kek[i] != '<') { newBuyUSDv += kek[i]; i++; }

              System.Console.WriteLine();



              // The next two cells are read the same way for EUR.
              while(kek[i] != '0' && kek[i] != '1' && kek[i] != '2' && kek[i] != '3' &&
                kek[i] != '4' && kek[i] != '5' && kek[i] != '6' && kek[i] != '7' &&
                kek[i] != '8' && kek[i] != '9') {
                  if(kek.Substring(i, 9) == "<td></td>"){
                    newSellEurov = "0";
                    i++;
                    break;
                  }
                  i++;
              }

              if(kek[i] == '0' || kek[i] == '1' || kek[i] == '2' || kek[i] == '3' ||
                kek[i] == '4' || kek[i] == '5' || kek[i] == '6' ||
                kek[i] == '7' || kek[i] == '8' || kek[i] == '9')
                while(kek[i] != '<') { newSellEurov += kek[i]; i++; }

              while(kek[i] != '0' && kek[i] != '1' && kek[i] != '2' && kek[i] != '3' &&
                kek[i] != '4' && kek[i] != '5' && kek[i] != '6' && kek[i] != '7' &&
                kek[i] != '8' && kek[i] != '9') {
                  if(kek.Substring(i, 9) == "<td></td>"){
                    newBuyEurov = "0";
                    i++; 
                    break;
                  }
                  i++;
              }

              if(kek[i] == '0' || kek[i] == '1' || kek[i] == '2' || kek[i] == '3' ||
                kek[i] == '4' || kek[i] == '5' || kek[i] == '6' ||
                kek[i] == '7' || kek[i] == '8' || kek[i] == '9')
                while(kek[i] != '<') { newBuyEurov += kek[i]; i++; }

              System.Console.WriteLine();





              // The next two cells are read the same way for RUB.
              while(kek[i] != '0' && kek[i] != '1' && kek[i] != '2' && kek[i] != '3' &&
                kek[i] != '4' && kek[i] != '5' && kek[i] != '6' && kek[i] != '7' &&
                kek[i] != '8' && kek[i] != '9') {
                  if(kek.Substring(i, 9) == "<td></td>"){
                    newSellRubv = "0";
                    i++;
                    break;
                  }
                  i++;
              }

              if(kek[i] == '0' || kek[i] == '1' || kek[i] == '2' || kek[i] == '3' ||
                kek[i] == '4' || kek[i] == '5' || kek[i] == '6' ||
                kek[i] == '7' || kek[i] == '8' || kek[i] == '9')
                while(kek[i] != '<') { newSellRubv += kek[i]; i++; }

              while(kek[i] != '0' && kek[i] != '1' && kek[i] != '2' && kek[i] != '3' &&
                kek[i] != '4' && kek[i] != '5' && kek[i] != '6' && kek[i] != '7' &&
                kek[i] != '8' && kek[i] != '9') {
                  if(kek.Substring(i, 9) == "<td></td>"){
                    newBuyRubv = "0";
                    i++; 
                    break;
                  }
                  i++;
              }

              if(kek[i] == '0' || kek[i] == '1' || kek[i] == '2' || kek[i] == '3' ||
                kek[i] == '4' || kek[i] == '5' || kek[i] == '6' ||
                kek[i] == '7' || kek[i] == '8' || kek[i] == '9')
                while(kek[i] != '<') { newBuyRubv += kek[i]; i++; }

              System.Console.WriteLine();

              // The pound cells are last, so these scans stop 10 characters before the end, which
              // keeps the 9-character Substring inside the string.
              while(i < kek.Length - 10 && kek[i] != '0' && kek[i] != '1' && kek[i] != '2' && kek[i] != '3' &&
                kek[i] != '4' && kek[i] != '5' && kek[i] != '6' && kek[i] != '7' &&
                kek[i] != '8' && kek[i] != '9') {
                  if(kek.Substring(i, 9) == "<td></td>"){
                    newSellPoundSterlingv = "0";
                    i++;
                    break;
                  }
                  i++;
              }

              if(kek[i] == '0' || kek[i] == '1' || kek[i] == '2' || kek[i] == '3' ||
                kek[i] == '4' || kek[i] == '5' || kek[i] == '6' ||
                kek[i] == '7' || kek[i] == '8' || kek[i] == '9')
                while(kek[i] != '<') { newSellPoundSterlingv += kek[i]; i++; if (i >= kek.Length) break; }

              while(i < kek.Length - 10 && kek[i] != '0' && kek[i] != '1' && kek[i] != '2' && kek[i] != '3' &&
                kek[i] != '4' && kek[i] != '5' && kek[i] != '6' && kek[i] != '7' &&
                kek[i] != '8' && kek[i] != '9') {
                  if(kek.Substring(i, 9) == "<td></td>"){
                    newBuyPoundSterlingv = "0";
                    i++;
                    break;
                  }
                  i++;
              }
              
              // If the bounded scan stopped on a non-digit, nothing is copied and the value stays
              // as it was.
              if(kek[i] == '0' || kek[i] == '1' || kek[i] == '2' || kek[i] == '3' ||
                kek[i] == '4' || kek[i] == '5' || kek[i] == '6' ||
                kek[i] == '7' || kek[i] == '8' || kek[i] == '9')
                while(i < kek.Length && kek[i] != '<') { newBuyPoundSterlingv += kek[i]; i++; } 
              
              

              // Each Currency takes buy then sell, the reverse of the reading order. A value left
              // empty makes float.Parse throw, which ends the round through the catch, and banks
              // later in the page keep their earlier entries. Because i has already moved past
              // this row, the outer loop resumes after the bank's cells.
              BanksInfo[id] = new Bank(
                // Полное имя
                name,

                // Дата
                System.DateTime.Now.ToString("yyyy-MM-dd HH:mm"),

                // Доллар
                new Bank.Currency(float.Parse(newBuyUSDv, CultureInfo.InvariantCulture), float.Parse(newSellUSDv, CultureInfo.InvariantCulture)),

                // Евро
                new Bank.Currency(float.Parse(newBuyEurov, CultureInfo.InvariantCulture), float.Parse(newSellEurov, CultureInfo.InvariantCulture)),

                // Рубль
                new Bank.Currency(float.Parse(newBuyRubv, CultureInfo.InvariantCulture), float.Parse(newSellRubv, CultureInfo.InvariantCulture)),

                // Фунт стерлинг
                new Bank.Currency(float.Parse(newBuyPoundSterlingv, CultureInfo.InvariantCulture), float.Parse(newSellPoundSterlingv, CultureInfo.InvariantCulture))
              );
            }
          }
        }
        } catch (System.Exception) {
          // A failed fetch keeps the rates it had and is tried again on the next round.
        }
        // Set after every round, whether or not the fetch or parse succeeded.
        IsInitialized = true;
        // 2 * 60 * 1000 = 120,000 ms, a two-minute pause between rounds.
        await Task.Delay(2 * 60 * 1000);
      }
    }
  }
}
