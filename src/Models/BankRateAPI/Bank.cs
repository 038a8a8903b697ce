using Newtonsoft.Json;

namespace NorroRix.Models.BankRateAPI
{
    /// <summary>
    /// Create class with bank information
    /// </summary>
    public class Bank
    {
        /// <summary>
        /// Creatign Bank's structure for a Currency
        /// </summary>
        public struct Currency
        {
            /// <summary>
            /// Get-only, so a Currency is fixed once built. default(Currency) has both prices 0.
            /// </summary>
            public float BuyPrice { get; }
            public float SellPrice { get; }
            /// <summary>
            /// Create Bank's structure for a Currency
            /// </summary>
            /// <param name="buyPrice">Rate of currency buying from the bank to client</param>
            /// <param name="sellPrice">Rate of currency selling from the client to bank</param>
            public Currency(float buyPrice, float sellPrice)
            {
                BuyPrice = buyPrice;
                SellPrice = sellPrice;
            }
        }
        /// <summary>
        /// All members are set only in the constructor, so a Bank cannot change after it is
        /// created.
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// Kept as the text supplied. It is not parsed or checked as a date.
        /// </summary>
        public string Date { get; }
        /// <summary>
        /// These property names are written as JSON keys by the API, so they form part of its
        /// response format.
        /// </summary>
        public Currency Usd { get; }
        public Currency Euro { get; }
        public Currency Rub { get; }
        public Currency Gbp { get; }

        /// <summary>
        /// Create Bank structure of a Bank
        /// </summary>
        /// <param name="name">Bank name</param>
        /// <param name="date">Publication date of currency</param>
        /// <param name="usd">Create Bank's structure for a Currency</param>
        /// <param name="euro">Create Bank's structure for a Currency</param>
        /// <param name="rub">Create Bank's structure for a Currency</param>
        /// <param name="gbp">Create Bank's structure for a Currency</param>
        public Bank(string name, string date, Currency usd, Currency euro, Currency rub, Currency gbp)
        {
            // Values are stored as passed. A null name or date is kept and serialized as null.
            Name = name;
            Date = date;
            Usd = usd;
            Euro = euro;
            Rub = rub;
            Gbp = gbp;
        }
    }
}
