/*
 * Plain serializable data record pairing a transmission number with game, icon URI, provider and
 * language strings, none of them validated.
 */
using System;
namespace NorroRix.Models.AuthAPI
{
    [Serializable]
    public class AuthTrasnsmission
    {
        public int TransmissionID { get; set; }
        public string GameName { get; set; }
        public string GameIconUri { get; set; }
        public string CompanyIconUri { get; set; }
        public string Provider { get; set; }
        public string Language { get; set; }
    }
}
