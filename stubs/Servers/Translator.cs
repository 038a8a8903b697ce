// Stand-in for Google's translator (the batchexecute call that TranslateManager posts). It reads the
// text and the two language codes from the f.req form field, translates word by word with
// glossary.txt beside this file, keeping unknown words, and answers in the shape TranslateManager reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Stubs {
  public static class Translator {
    // The text goes out as UTF-8 characters, not \u escapes, since TranslateManager takes it as it stands.
    private static readonly JsonSerializerOptions json = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static void Map(WebApplication app) => app.MapPost("/translate", async (HttpRequest request) => {
      var form = await request.ReadFormAsync();
      // f.req is [[["MkEWBc","[[\"text\",\"ln\",\"tl\",true],[null]]",null,"generic"]]].
      using var call = JsonDocument.Parse(form["f.req"].ToString());
      using var query = JsonDocument.Parse(call.RootElement[0][0][1].GetString());
      var asked = query.RootElement[0];
      string ln = asked[1].GetString(), tl = asked[2].GetString();
      var glossary = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "glossary.txt"))
        .Select(line => line.Split('\t'))
        .Where(cells => cells.Length == 4 && cells[0] == ln && cells[1] == tl)
        .ToDictionary(cells => cells[2], cells => cells[3]);
      string text = string.Join(' ', asked[0].GetString().Split().Select(word => glossary.GetValueOrDefault(word.ToLowerInvariant(), word)));
      string answer = JsonSerializer.Serialize(new[] { new[] { text } }, json);
      return Results.Text(")]}'\n" + JsonSerializer.Serialize(new[] { new object[] { "wrb.fr", "MkEWBc", answer, null, null, null, "generic" } }, json));
    });
  }
}
