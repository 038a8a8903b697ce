/*
 * Sends text to a translation web endpoint and takes the translated string out of the raw response
 * by scanning characters, not by parsing JSON. The LanguageName overload maps both enum values to
 * codes through the parallel languageCodes array and then calls the string overload. The string
 * overload builds a form-encoded POST, collects up to five quoted candidates from the reply and
 * returns the one that repeats most.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace NorroRix.Models.TranslatorAPI
{
    public class TranslateManager
    {
        /// <summary>
        /// Each member's byte value is its index into languageCodes, so members and codes must be
        /// added, removed or reordered together; both hold 109 entries.
        /// </summary>
        public enum LanguageName : byte
        {
            Azerbaijani,
            Albanian,
            Amharic,
            English,
            Arab,
            Armenian,
            Afrikaans,
            Basque,
            Belorussian,
            Bengal,
            Burmese,
            Bulgarian,
            Bosnian,
            Welsh,
            Hungarian,
            Vietnamese,
            Hawaiian,
            Galician,
            Greeq,
            Georgian,
            Gujarati,
            Danish,
            Zulu,
            Hebrew,
            Igbo,
            Yiddish,
            Indonesian,
            Irish,
            Icelandic,
            Spanish,
            Italian,
            Yoruba,
            Kazakh,
            Kannada,
            Catalan,
            Kyrgyz,
            Chineze_traditional,
            Chineze_simplified,
            Korean,
            Corsican,
            Creole_Haiti,
            Sacrifice,
            Khmer,
            khosa,
            Lao,
            Latin,
            Latvian,
            Lithuanian,
            Luxembourgish,
            Macedonian,
            Malagasy,
            Malay,
            Baby,
            Maltese,
            Maori,
            Marathi,
            Mongolian,
            German,
            Nepali,
            Dutch,
            Norwegian,
            Oria,
            Punjabi,
            Persian,
            Polish,
            Portuguese,
            Pashto,
            Rwanda,
            Romanian,
            Russian,
            Samoan,
            Cebuano,
            Serbian,
            Everything,
            Sinhala,
            Sindhi,
            Slovak,
            Slovenian,
            Somali,
            Swahili,
            Sudanese,
            Tajik,
            Thai,
            Tamil,
            Tatar,
            Telugu,
            Turkish,
            Turkmen,
            Uzbek,
            Uigur,
            Ukrainian,
            Urdu,
            Pilippine,
            Finnish,
            French,
            Frisian,
            Hausa,
            Hindi,
            Hmong,
            Croation,
            Cheva,
            Czech,
            Swedish,
            Comb,
            Scottish_Gaeliq,
            Esperanto,
            Estonian,
            Javanese,
            Japanese
        };
        private static string[] languageCodes = new string[]
        {
            "az", "sq", "am", "en", "ar", "hy", "af", "eu", "be", "bn", "my", "bg", "bs", "cy", "hu", "vi", "haw", "gl", "el", "ka", "gu", "da", "zu", "iw", "ig", "yi", "id", "ga", "is", "es", "it", "yo", "kk", "kn", "ca", "ky", "zh-TW", "zh-CN", "ko", "co", "ht", "ku", "km", "xh", "lo", "la", "lv", "lt", "lb", "mk", "mg", "ms", "ml", "mt", "mi", "mr", "mn", "de", "ne", "nl", "no", "or", "pa", "fa", "pl", "pt", "ps", "rw", "ro", "ru", "sm", "ceb", "sr", "st", "si", "sd", "sk", "sl", "so", "sw", "su", "tg", "th", "ta", "tt", "te", "tr", "tk", "uz", "ug", "uk", "ur", "tl", "fi", "fr", "fy", "ha", "hi", "hmn", "hr", "ny", "cs", "sv", "sn", "gd", "eo", "et", "jw", "ja"
        };

        /// <summary>
        /// Translate text using specific language
        /// </summary>
        /// <param name="text">Text for translation</param>
        /// <param name="ln">LanguageName enum for original language of text</param>
        /// <param name="tl">LanguageName enum for target language</param>
        public static async Task<string> Translate(string text, LanguageName ln, LanguageName tl)
        {
            // The byte cast gives the array index; for example, English is 3 and maps to "en". A
            // value cast from an integer outside 0 to 108 makes the indexing throw
            // IndexOutOfRangeException.
            return await Translate(text, languageCodes[(byte)ln], languageCodes[(byte)tl]);
        }
        /// <summary>
        /// Translate text
        /// </summary>
        /// <param name="text">Text for translation</param>
        /// <param name="ln">Original language</param>
        /// <param name="tl">Target language</param>
        public static async Task<string> Translate(string text, string ln, string tl)
        {
            // Double quotes in the text are sent as single quotes.
            text = text.Replace('"', '\'');
            using HttpClient client = new HttpClient();
            using HttpRequestMessage request = new HttpRequestMessage()
            {
                Method = HttpMethod.Post,
                RequestUri = new Uri(Environment.GetEnvironmentVariable("TRANSLATOR_URL") ?? "https://translate.google.com/_/TranslateWebserverUi/data/batchexecute?rpcids=MkEWBc&f.sid=2198103751984185933&bl=boq_translate-webserver_20210630.09_p0&hl=ru&soc-app=1&soc-platform=1&soc-device=1&_reqid=344741&rt=c"),
                Content = new FormUrlEncodedContent(new Dictionary<string, string> {
            { "f.req", JsonConvert.SerializeObject(new[] { new[] { new object[] { "MkEWBc", JsonConvert.SerializeObject(new object[] { new object[] { text, ln, tl, true }, new object[] { null } }), null, "generic" } } }) },
                })
            };
            // Holds the candidate strings found in the reply. The request above uses
            // TRANSLATOR_URL when that environment variable is set. Its f.req field puts the text
            // and codes in a JSON array that is itself serialized into a string inside the outer
            // array.
            List<StringBuilder> results = new List<StringBuilder>();
            using (HttpResponseMessage response = await client.SendAsync(request))
            {
                StringBuilder maxStr = new StringBuilder();
                // A non-success status throws HttpRequestException before the body is read; if no
                // candidate is found later, maxStr stays empty and an empty string is returned.
                response.EnsureSuccessStatusCode();
                string content = await response.Content.ReadAsStringAsync();
                // The inner payload comes back JSON-escaped inside an outer string, so each
                // candidate starts after the three characters [\" and ends before the next \". The
                // bound of Length - 2 keeps the lookahead at i + 1 and i + 2 in range.
                for (int i = 0; i < content.Length - 2; i++)
                    if (content[i] == '[' && content[i + 1] == '\\' && content[i + 2] == '"')
                    {
                        StringBuilder answ = new StringBuilder();
                        // Skips the marker, and the characters that follow are copied raw, so any
                        // other escape sequences in the candidate stay undecoded.
                        i += 3;
                        for (; i < content.Length - 2; i++)
                        {
                            if (content[i] == '\\' && content[i + 1] == '"')
                                break;
                            answ.Append(content[i]);
                        }
                        results.Add(answ);
                        // Stops scanning once five candidates are collected.
                        if (results.Count > 4)
                            break;
                    }
                            
                // Majority vote: each entry counts itself plus the equal entries after it, and
                // only a strictly larger count replaces the winner, so a tie goes to the earliest
                // entry. For [A, B, A], A scores 2 at i = 0 and is returned.
                int max = 0;
                for(int i = 0; i < results.Count; i++)
                {
                    int repeatCount = 1;
                    for (int j = i + 1; j < results.Count; j++)
                    {
                        if (results[i].Equals(results[j]))
                            repeatCount++;
                    }
                    if(repeatCount > max)
                    {
                        max = repeatCount;
                        maxStr = results[i];
                    }
                }
                return maxStr.ToString();
            }
        }
    }
}
