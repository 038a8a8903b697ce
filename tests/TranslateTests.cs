using System.Threading.Tasks;
using Xunit;

namespace NorroRix.Tests {
  /// <summary>
  /// Against the stand-in's stubs/Servers/glossary.txt.
  /// </summary>
  [Collection("site")]
  public class TranslateTests {
    private readonly Site site;
    public TranslateTests(Site site) => this.site = site;

    [Theory]
    [InlineData("English", "Russian", "hello world", "привет мир")]
    // Both far down LanguageName, so a shift against languageCodes would pick other codes.
    [InlineData("Swedish", "Japanese", "hej världen", "こんにちは 世界")]
    public async Task TranslatesWithTheLanguagesCodes(string ln, string tl, string text, string translation) {
      Assert.Equal(translation, await site.Client().GetStringAsync($"/api/translate?ln={ln}&tl={tl}&text={text}"));
    }

    [Fact]
    public async Task TextWithALineBreakIsTranslated() {
      Assert.Equal("привет мир", await site.Client().GetStringAsync("/api/translate?ln=English&tl=Russian&text=hello%0Aworld"));
    }

    [Fact]
    public async Task ADoubleQuoteIsSentAsASingleQuote() {
      // The quoted word isn't in the glossary, so it stays as it was.
      Assert.Equal("скажи 'hello'", await site.Client().GetStringAsync("/api/translate?ln=English&tl=Russian&text=say \"hello\""));
    }
  }
}
