/*
 * Wraps the wallet document, reading and writing the coin and diamond balances as ints under the
 * same keys as Player.WalletFields.
 */
using System.Collections.Generic;

namespace June.Api
{
    public class Wallet : BaseModel
    {
        public Wallet(IDictionary<string, object> doc) : base(doc) { }

        public int Coins { get { return GetInt("coins"); } set { Set("coins", value); } }
        public int Diamonds { get { return GetInt("diamonds"); } set { Set("diamonds", value); } }
    }
}
