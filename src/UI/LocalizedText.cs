using UnityEngine;
using Sql2Cs;

namespace UI
{
    /// <summary>
    /// Texts of the static text table in the player's language.
    /// </summary>
    public static class LocalizedText
    {
        /// <summary>
        /// The text of the row with the key, in the column of the system language (ru, pl, else
        /// en). A missing translation gives the en text; an unknown key is returned as it is.
        /// </summary>
        public static string GetText(string strKey)
        {
            foreach (StaticData.text row in StaticDb.Instance.text.Values)
            {
                if (row.key.Value != strKey)
                    continue;

                Variant<string> value;
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.Russian:
                        value = row.ru;
                        break;
                    case SystemLanguage.Polish:
                        value = row.pl;
                        break;
                    default:
                        value = row.en;
                        break;
                }

                if (value == null || value.IsNull)
                    value = row.en;
                return value.Value;
            }
            return strKey;
        }
    }
}
