/*
 * Wraps the equipped-items document, reading and writing the character and weapon ids as strings
 * under the keys "ch" and "wpn".
 */
using System.Collections.Generic;

namespace June.Api
{
    public class ItemsEquipped : BaseModel
    {
        public ItemsEquipped(IDictionary<string, object> doc) : base(doc) { }

        public string Character { get { return GetString("ch"); } set { Set("ch", value); } }
        public string Weapon { get { return GetString("wpn"); } set { Set("wpn", value); } }
    }
}
