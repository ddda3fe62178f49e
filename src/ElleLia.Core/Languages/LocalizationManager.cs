/*
 * Loads each table on its first request from an embedded resource named Tables/<table>.txt and
 * caches it in s_tables for later calls. A lookup returns the key itself when the table has no
 * text for it.
 */
using System.Collections.Generic;
using System.IO;

namespace ElleLia.Core.Languages.Data
{
    /// <summary>Texts by table and key, read from the tables shipped in the library ("key=text" lines).</summary>
    public static class LocalizationManager
    {
        private static readonly Dictionary<string, Dictionary<string, string>> s_tables = new Dictionary<string, Dictionary<string, string>>();

        public static string GetLocalizedText(string p_table, string p_key)
        {
            if (!s_tables.TryGetValue(p_table, out Dictionary<string, string> table))
            {
                // A missing table is cached as empty, so its error is logged only once.
                table = LoadTable(p_table);
                s_tables[p_table] = table;
            }

            return table.TryGetValue(p_key, out string text) ? text : p_key;
        }

        private static Dictionary<string, string> LoadTable(string p_table)
        {
            Dictionary<string, string> table = new Dictionary<string, string>();
            using Stream stream = typeof(LocalizationManager).Assembly.GetManifestResourceStream($"Tables/{p_table}.txt");
            if (stream == null)
            {
                UnityEngine.Debug.LogError($"There is no localization table \"{p_table}\"");
                return table;
            }

            using StreamReader reader = new StreamReader(stream);
            for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
            {
                // The line is split at the first '=': "title=A=B" gives the key "title" and the
                // text "A=B". Nothing is trimmed, and a repeated key keeps its last text.
                int separator = line.IndexOf('=');
                // Lines without '=' are skipped, as are lines whose key would be empty.
                if (separator > 0)
                {
                    table[line.Substring(0, separator)] = line.Substring(separator + 1);
                }
            }

            return table;
        }
    }
}
