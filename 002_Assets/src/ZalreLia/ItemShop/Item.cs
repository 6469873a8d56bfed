/*
 * Holds one shop entry's fields and converts them to and from a string-keyed dictionary shaped
 * like parsed JSON. The dictionary constructor checks id and name, reads the flat keys, then reads
 * the nested "price" and "currency" dictionaries. Numbers that do not parse and optional keys that
 * are absent fall back to defaults. ToDictionary writes the same key layout back, ToJsonString
 * passes that dictionary to Json.Serialize, and ToString builds a one-line summary. Properties are
 * plain get/set wrappers over private fields with no checks.
 */
using System;
using System.Collections.Generic;
using ZalreLia.Utilities;

namespace ZalreLia.ItemShop
{
    /// <summary>
    /// Mutable record. It does not override Equals, so comparisons elsewhere that call Equals on an
    /// Item compare references.
    /// </summary>
    public class Item
    {
        /// <summary>
        /// Leaves ints and floats at 0, bools false and every string null; ToDictionary later
        /// writes "0" for the null Discount and extras but null for the currencies.
        /// </summary>
        public Item () {

        }

        /// <summary>
        /// Besides id and name, the keys category, isOnSale, quantity, price, currency, order,
        /// isOnDiscount, discount, hotSelling and isNewItem must all be present, because they are
        /// read through the indexer with no ContainsKey check; a missing one throws
        /// KeyNotFoundException. category, isOnSale, isOnDiscount, discount, hotSelling and
        /// isNewItem must also be non-null, since ToString is called on them.
        /// </summary>
        public Item (Dictionary<string, object> itemDataDictionary)
        {
            // A missing key, a null value, or a value whose text is empty rejects the item before
            // any other field is read.
            if (!itemDataDictionary.ContainsKey("id") || itemDataDictionary["id"] == null || itemDataDictionary["id"].ToString().Equals(string.Empty))
                throw new Exception("Failed to create item. Id should not be empty.");

            // int.Parse throws FormatException for text such as "7a" or "1.5" and
            // OverflowException beyond the int range; a boxed integer works because its ToString
            // yields its digits, e.g. 42 gives "42".
            Id = int.Parse(itemDataDictionary["id"].ToString());

            if (!itemDataDictionary.ContainsKey("name") || itemDataDictionary["name"] == null || itemDataDictionary["name"].ToString().Equals(string.Empty))
                throw new Exception("Failed to create item. Name should not be empty.");

            // Name is required to be non-empty, unlike Category below, which accepts an empty
            // string.
            Name = itemDataDictionary["name"].ToString();

            Category = itemDataDictionary["category"].ToString();

            // Case-insensitive match against "true": "True" and a boxed bool true (whose text is
            // "True") both give true, while "1" or "yes" give false.
            IsOnSale = itemDataDictionary["isOnSale"].ToString().ToLower().Equals("true") ? true : false;

            // TryParse writes straight into m_quantity. A failed parse also stores 0, so "abc"
            // yields 0 and "12" yields 12, while a null or empty value skips parsing and keeps the
            // 0 set here.
            Quantity = 0;
            object value = itemDataDictionary["quantity"];
            if (value != null && !string.IsNullOrEmpty(value.ToString()))
                int.TryParse(value.ToString(), out m_quantity);

            value = 0;
            // Each price slot starts at 0 and is overwritten only when the nested dictionary has
            // that key with non-empty text. "price" itself must be a Dictionary<string, object>,
            // or the cast throws InvalidCastException.
            Price1 = 0;
            if (((Dictionary<string, object>)itemDataDictionary["price"]).ContainsKey("price1"))
            {
                value = ((Dictionary<string, object>)itemDataDictionary["price"]) ["price1"];
                if (value != null && !string.IsNullOrEmpty(value.ToString()))
                    float.TryParse(value.ToString(), out m_price1);
            }

            Price2 = 0;
            if (((Dictionary<string, object>)itemDataDictionary["price"]).ContainsKey("price2"))
            {
                value = ((Dictionary<string, object>)itemDataDictionary["price"]) ["price2"];
                if (value != null && !string.IsNullOrEmpty(value.ToString()))
                    float.TryParse(value.ToString(), out m_price2);
            }

            Price3 = 0;
            if (((Dictionary<string, object>)itemDataDictionary["price"]).ContainsKey("price3"))
            {
                value = ((Dictionary<string, object>)itemDataDictionary["price"]) ["price3"];
                if (value != null && !string.IsNullOrEmpty(value.ToString()))
                    float.TryParse(value.ToString(), out m_price3);
            }

            Price4 = 0;
            if (((Dictionary<string, object>)itemDataDictionary["price"]).ContainsKey("price4"))
            {
                value = ((Dictionary<string, object>)itemDataDictionary["price"]) ["price4"];
                if (value != null && !string.IsNullOrEmpty(value.ToString()))
                    float.TryParse(value.ToString(), out m_price4);
            }

            // Here the reset to 0 sits inside the key check, but a new instance's float field
            // already starts at 0, so an absent price5 still leaves 0.
            if (((Dictionary<string, object>)itemDataDictionary["price"]).ContainsKey("price5"))
            {
                Price5 = 0;
                value = ((Dictionary<string, object>)itemDataDictionary["price"]) ["price5"];
                if (value != null && !string.IsNullOrEmpty(value.ToString()))
                    float.TryParse(value.ToString(), out m_price5);
            }

            if (((Dictionary<string, object>)itemDataDictionary["price"]).ContainsKey("price6"))
            {
                Price6 = 0;
                value = ((Dictionary<string, object>)itemDataDictionary["price"]) ["price6"];
                if (value != null && !string.IsNullOrEmpty(value.ToString()))
                    float.TryParse(value.ToString(), out m_price6);
            }

            // Currency slots are copied as text only when the key exists and its value is
            // non-null; otherwise they stay null. "currency" must be a Dictionary<string, object>,
            // like "price".
            if (((Dictionary<string, object>)itemDataDictionary["currency"]).ContainsKey("currency1"))
            {
                object currency1 = ((Dictionary<string, object>)itemDataDictionary["currency"]) ["currency1"];
                if (currency1 != null)
                    Currency1 = currency1.ToString();
            }

            if (((Dictionary<string, object>)itemDataDictionary["currency"]).ContainsKey("currency2"))
            {
                object currency2 = ((Dictionary<string, object>)itemDataDictionary["currency"]) ["currency2"];
                if (currency2 != null)
                    Currency2 = currency2.ToString();
            }

            if (((Dictionary<string, object>)itemDataDictionary["currency"]).ContainsKey("currency3"))
            {
                object currency3 = ((Dictionary<string, object>)itemDataDictionary["currency"]) ["currency3"];
                if (currency3 != null)
                    Currency3 = currency3.ToString();
            }

            if (((Dictionary<string, object>)itemDataDictionary["currency"]).ContainsKey("currency4"))
            {
                object currency4 = ((Dictionary<string, object>)itemDataDictionary["currency"]) ["currency4"];
                if (currency4 != null)
                    Currency4 = currency4.ToString();
            }

            if (((Dictionary<string, object>)itemDataDictionary["currency"]).ContainsKey("currency5"))
            {
                object currency5 = ((Dictionary<string, object>)itemDataDictionary["currency"]) ["currency5"];
                if (currency5 != null)
                    Currency5 = currency5.ToString();
            }

            if (((Dictionary<string, object>)itemDataDictionary["currency"]).ContainsKey("currency6"))
            {
                object currency6 = ((Dictionary<string, object>)itemDataDictionary["currency"]) ["currency6"];
                if (currency6 != null)
                    Currency6 = currency6.ToString();
            }

            // Parsed like quantity, directly into m_order, giving 0 for null, empty or unparsable
            // text.
            Order = 0;
            object orderValue = itemDataDictionary["order"];
            if (orderValue != null && !string.IsNullOrEmpty(orderValue.ToString()))
                int.TryParse(orderValue.ToString(), out m_order);

            // Same case-insensitive "true" test as isOnSale, applied to the three remaining flags.
            IsOnDiscount = itemDataDictionary["isOnDiscount"].ToString().ToLower().Equals("true") ? true : false;
            // Kept as raw text, not a number, so values such as "10%" or "0.1" pass through
            // unchanged.
            Discount = itemDataDictionary["discount"].ToString();
            IsHotSelling = itemDataDictionary["hotSelling"].ToString().ToLower().Equals("true") ? true : false;
            IsNewItem = itemDataDictionary["isNewItem"].ToString().ToLower().Equals("true") ? true : false;

            // The ten extra fields are optional: an absent key gives an empty string, but a
            // present key must hold a non-null value. On a round trip an empty extra comes back as
            // "0", because ToDictionary replaces empty strings with "0".
            if (itemDataDictionary.ContainsKey("extra_1"))
                Extra_1 = itemDataDictionary["extra_1"].ToString();
            else
                Extra_1 = string.Empty;
            
            if (itemDataDictionary.ContainsKey("extra_2"))
                Extra_2 = itemDataDictionary["extra_2"].ToString();
            else
                Extra_2 = string.Empty;
            
            if (itemDataDictionary.ContainsKey("extra_3"))
                Extra_3 = itemDataDictionary["extra_3"].ToString();
            else
                Extra_3 = string.Empty;
            
            if (itemDataDictionary.ContainsKey("extra_4"))
                Extra_4 = itemDataDictionary["extra_4"].ToString();
            else
                Extra_4 = string.Empty;
            
            if (itemDataDictionary.ContainsKey("extra_5"))
                Extra_5 = itemDataDictionary["extra_5"].ToString();
            else
                Extra_5 = string.Empty;

            if (itemDataDictionary.ContainsKey("extra_6"))
                Extra_6 = itemDataDictionary["extra_6"].ToString();
            else
                Extra_6 = string.Empty;
            
            if (itemDataDictionary.ContainsKey("extra_7"))
                Extra_7 = itemDataDictionary["extra_7"].ToString();
            else
                Extra_7 = string.Empty;

            if (itemDataDictionary.ContainsKey("extra_8"))
                Extra_8 = itemDataDictionary["extra_8"].ToString();
            else
                Extra_8 = string.Empty;
            
            if (itemDataDictionary.ContainsKey("extra_9"))
                Extra_9 = itemDataDictionary["extra_9"].ToString();
            else
                Extra_9 = string.Empty;
            
            if (itemDataDictionary.ContainsKey("extra_10"))
                Extra_10 = itemDataDictionary["extra_10"].ToString();
            else
                Extra_10 = string.Empty;
        }

        /// <summary>
        /// Set only from the required, parsed "id" value when built from a dictionary; the
        /// parameterless constructor leaves 0.
        /// </summary>
        int m_id;
        public int Id {
            set
            {
                m_id = value;
            }
            get
            {
                return m_id;
            }
        }

        string m_category;
        public string Category {
            set
            {
                m_category = value;
            }
            get
            {
                return m_category;
            }
        }

        string m_name;
        public string Name {
            set
            {
                m_name = value;
            }
            get
            {
                return m_name;
            }
        }

        bool m_isOnSale;
        public bool IsOnSale {
            set
            {
                m_isOnSale = value;
            }
            get
            {
                return m_isOnSale;
            }
        }

        /// <summary>
        /// m_quantity, m_price1 to m_price6 and m_order are passed as out arguments by the
        /// dictionary constructor, which needs fields rather than properties.
        /// </summary>
        int m_quantity;
        public int Quantity {
            set
            {
                m_quantity = value;
            }
            get
            {
                return m_quantity;
            }
        }

        /// <summary>
        /// Price and currency slots pair by number in the dictionary layout: price1 sits under
        /// "price" and currency1 under "currency".
        /// </summary>
        float m_price1;
        public float Price1 {
            set
            {
                m_price1 = value;
            }
            get
            {
                return m_price1;
            }
        }

        string m_currency1;
        public string Currency1 {
            set
            {
                m_currency1 = value;
            }
            get
            {
                return m_currency1;
            }
        }

        float m_price2;
        public float Price2 {
            set
            {
                m_price2 = value;
            }
            get
            {
                return m_price2;
            }
        }

        string m_currency2;
        public string Currency2 {
            set
            {
                m_currency2 = value;
            }
            get
            {
                return m_currency2;
            }
        }

        float m_price3;
        public float Price3 {
            set
            {
                m_price3 = value;
            }
            get
            {
                return m_price3;
            }
        }

        string m_currency3;
        public string Currency3 {
            set
            {
                m_currency3 = value;
            }
            get
            {
                return m_currency3;
            }
        }

        float m_price4;
        public float Price4 {
            set
            {
                m_price4 = value;
            }
            get
            {
                return m_price4;
            }
        }

        string m_currency4;
        public string Currency4 {
            set
            {
                m_currency4 = value;
            }
            get
            {
                return m_currency4;
            }
        }

        float m_price5;
        public float Price5 {
            set
            {
                m_price5 = value;
            }
            get
            {
                return m_price5;
            }
        }

        string m_currency5;
        public string Currency5 {
            set
            {
                m_currency5 = value;
            }
            get
            {
                return m_currency5;
            }
        }

        float m_price6;
        public float Price6 {
            set
            {
                m_price6 = value;
            }
            get
            {
                return m_price6;
            }
        }

        string m_currency6;
        public string Currency6 {
            set
            {
                m_currency6 = value;
            }
            get
            {
                return m_currency6;
            }
        }

        /// <summary>
        /// Read from the flat "order" key and written back as an int by ToDictionary.
        /// </summary>
        int m_order;
        public int Order {
            set
            {
                m_order = value;
            }
            get
            {
                return m_order;
            }
        }

        bool m_isOnDiscount;
        public bool IsOnDiscount {
            set
            {
                m_isOnDiscount = value;
            }
            get
            {
                return m_isOnDiscount;
            }
        }

        /// <summary>
        /// Held as string; ToDictionary writes "0" when it is null or empty.
        /// </summary>
        string m_discount;
        public string Discount {
            set
            {
                m_discount = value;
            }
            get
            {
                return m_discount;
            }
        }

        bool m_isHotSelling;
        public bool IsHotSelling {
            set
            {
                m_isHotSelling = value;
            }
            get
            {
                return m_isHotSelling;
            }
        }

        bool m_isNewItem;
        public bool IsNewItem {
            set
            {
                m_isNewItem = value;
            }
            get
            {
                return m_isNewItem;
            }
        }

        /// <summary>
        /// Free-form strings: empty after the dictionary constructor when the key is absent, null
        /// after the parameterless constructor.
        /// </summary>
        string m_extra_1;
        public string Extra_1 {
            set
            {
                m_extra_1 = value;
            }
            get
            {
                return m_extra_1;
            }
        }

        string m_extra_2;
        public string Extra_2 {
            set
            {
                m_extra_2 = value;
            }
            get
            {
                return m_extra_2;
            }
        }

        string m_extra_3;
        public string Extra_3 {
            set
            {
                m_extra_3 = value;
            }
            get
            {
                return m_extra_3;
            }
        }

        string m_extra_4;
        public string Extra_4 {
            set
            {
                m_extra_4 = value;
            }
            get
            {
                return m_extra_4;
            }
        }

        string m_extra_5;
        public string Extra_5 {
            set
            {
                m_extra_5 = value;
            }
            get
            {
                return m_extra_5;
            }
        }

        string m_extra_6;
        public string Extra_6 {
            set
            {
                m_extra_6 = value;
            }
            get
            {
                return m_extra_6;
            }
        }

        string m_extra_7;
        public string Extra_7 {
            set
            {
                m_extra_7 = value;
            }
            get
            {
                return m_extra_7;
            }
        }

        string m_extra_8;
        public string Extra_8 {
            set
            {
                m_extra_8 = value;
            }
            get
            {
                return m_extra_8;
            }
        }

        string m_extra_9;
        public string Extra_9 {
            set
            {
                m_extra_9 = value;
            }
            get
            {
                return m_extra_9;
            }
        }

        string m_extra_10;
        public string Extra_10 {
            set
            {
                m_extra_10 = value;
            }
            get
            {
                return m_extra_10;
            }
        }

        /// <summary>
        /// Builds the nested layout that the dictionary constructor reads, so new
        /// Item(item.ToDictionary()) rebuilds id, name, flags, quantity, order, prices and
        /// currencies. Booleans go out as the strings "true"/"false", matching the lowercase
        /// comparison on the way in.
        /// </summary>
        public Dictionary<string, object> ToDictionary () {
            Dictionary<string, object> dictionary = new Dictionary<string, object> ();

            // Numbers are added boxed, not as strings; the constructor reads them back through
            // ToString, so 5 becomes "5" and parses again.
            dictionary.Add ("id", Id);
            dictionary.Add ("category", Category);
            dictionary.Add ("name", Name);
            dictionary.Add ("isOnSale", IsOnSale ? "true" : "false");
            dictionary.Add ("quantity", Quantity);

            // All six prices are always written, zeros included, so this dictionary always has six
            // keys even when the source lacked price5 or price6.
            Dictionary<string, object> price = new Dictionary<string, object> ();
            price.Add ("price1", Price1);
            price.Add ("price2", Price2);
            price.Add ("price3", Price3);
            price.Add ("price4", Price4);
            price.Add ("price5", Price5);
            price.Add ("price6", Price6);
            dictionary.Add ("price", price);

            // Currency values are written as they are, including null; the constructor skips null
            // values, so a null currency stays null after a round trip.
            Dictionary<string, object> currency = new Dictionary<string, object> ();
            currency.Add ("currency1", Currency1);
            currency.Add ("currency2", Currency2);
            currency.Add ("currency3", Currency3);
            currency.Add ("currency4", Currency4);
            currency.Add ("currency5", Currency5);
            currency.Add ("currency6", Currency6);
            dictionary.Add ("currency", currency);

            dictionary.Add ("order", Order);
            dictionary.Add ("isOnDiscount", IsOnDiscount ? "true" : "false");
            // An item from the parameterless constructor serialises discount as "0" rather than
            // null.
            dictionary.Add ("discount", string.IsNullOrEmpty (Discount) ? "0" : Discount);
            dictionary.Add ("hotSelling", IsHotSelling ? "true" : "false");
            dictionary.Add ("isNewItem", IsNewItem ? "true" : "false");
            // Each extra replaces null or empty with "0". Because the constructor copies any
            // present key, an originally empty extra reads back as "0".
            dictionary.Add ("extra_1", string.IsNullOrEmpty (Extra_1) ? "0" : Extra_1);
            dictionary.Add ("extra_2", string.IsNullOrEmpty (Extra_2) ? "0" : Extra_2);
            dictionary.Add ("extra_3", string.IsNullOrEmpty (Extra_3) ? "0" : Extra_3);
            dictionary.Add ("extra_4", string.IsNullOrEmpty (Extra_4) ? "0" : Extra_4);
            dictionary.Add ("extra_5", string.IsNullOrEmpty (Extra_5) ? "0" : Extra_5);
            dictionary.Add ("extra_6", string.IsNullOrEmpty (Extra_6) ? "0" : Extra_6);
            dictionary.Add ("extra_7", string.IsNullOrEmpty (Extra_7) ? "0" : Extra_7);
            dictionary.Add ("extra_8", string.IsNullOrEmpty (Extra_8) ? "0" : Extra_8);
            dictionary.Add ("extra_9", string.IsNullOrEmpty (Extra_9) ? "0" : Extra_9);
            dictionary.Add ("extra_10", string.IsNullOrEmpty (Extra_10) ? "0" : Extra_10);

            return dictionary;
        }

        /// <summary>
        /// Serialises exactly the ToDictionary structure, so both stay in step when fields are
        /// added.
        /// </summary>
        public string ToJsonString () {
            Dictionary<string, object> dictionary = ToDictionary ();

            return Json.Serialize (dictionary);
        }

        /// <summary>
        /// Formats booleans as True/False and null strings as empty text. Every segment ends with
        /// ", ", so the result keeps a trailing separator.
        /// </summary>
        public override string ToString ()
        {
            string result = string.Empty;

            result += string.Format ("ID: {0}, Category: {1}, Name: {2}, isOnSale: {3}, Quantity: {4}, ", Id, Category, Name, IsOnSale, Quantity);
            result += string.Format ("Order: {0}, isOnDiscount: {1}, Discount {2}, isHotSelling: {3}, isNewItem: {4}, ", Order, IsOnDiscount, Discount, IsHotSelling, IsNewItem);
            result += string.Format ("Price 1: {0}, Price 2: {1}, Price 3: {2}, Price 4: {3}, Price 5: {4}, Price 6: {5}, ", Price1, Price2, Price3, Price4, Price5, Price6);
            result += string.Format ("Currency 1: {0}, Currency 2: {1}, Currency 3: {2}, Currency 4: {3}, Currency 5: {4}, Currency 6: {5}, ", Currency1, Currency2, Currency3, Currency4, Currency5, Currency6);
            result += string.Format ("Extra_1: {0}, Extra_2: {1}, Extra_3: {2}, Extra_4: {3}, Extra_5: {4}, ", Extra_1, Extra_2, Extra_3, Extra_4, Extra_5);
            result += string.Format ("Extra_6: {0}, Extra_7: {1}, Extra_8: {2}, Extra_9: {3}, Extra_10: {4}, ", Extra_6, Extra_7, Extra_8, Extra_9, Extra_10);

            return result;
        }
    }
}
