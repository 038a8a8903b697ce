// Stand-in for rate.am's page of Armenian banks' non-cash exchange rates, which GetRate reads. The page
// is built on each request from rates.csv beside this file, in the row format that GetRate parses.
using System;
using System.IO;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Stubs {
  public static class RatePage {
    public static void Map(WebApplication app) => app.MapGet("/rates", () => {
      var page = new StringBuilder("<html><body><table>\n");
      foreach (string line in File.ReadLines(Path.Combine(AppContext.BaseDirectory, "rates.csv"))) {
        if (line.StartsWith('#') || line.Trim() == "") continue;
        string[] cells = line.Split(',');
        // The full name starts 31 characters after the quote that closes the link, and the markup
        // between the values holds no digit.
        page.Append($"<tr><td><a href='/en/bank/{cells[0]}'><img alt=\"logo\"></a></td><td>{cells[1]}</td>");
        for (int i = 2; i < cells.Length; i++) page.Append($"<td>{cells[i]}</td>");
        page.Append("</tr>\n");
      }
      // GetRate stops looking for rows 150 characters before the end.
      page.Append("</table>").Append(' ', 150).Append("</body></html>");
      return Results.Content(page.ToString(), "text/html");
    });
  }
}
