/*
 * Holds one login result: Id and Name stay null until Init sets them and sets IsInitialized, which
 * JSON output leaves out.
 */
using System.Text.Json.Serialization;

namespace NorroRix.Models.AuthAPI {
  public class AuthAPIResponce {
    [JsonIgnore]
    public bool IsInitialized { get; private set; } = false;

    public string Id { get; private set; } = null;
    public string Name { get; private set; } = null;

    public AuthAPIResponce Init(string id, string name) {
      Id = id;
      Name = name;

      IsInitialized = true;
      return this;
    }
  }
}
