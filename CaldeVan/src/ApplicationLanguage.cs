/*
 * Loads a language's UI messages from the properties of a JSON file's messages object into a
 * static dictionary and looks them up by name. Load must run before GetValue, because the
 * dictionary is created only in Load.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace CaldeVan
{
    public static class ApplicationLanguage
    {
        static Dictionary<string, string> m_LanguageData;



        public static void Load(string languageCode)
        {
            string directory = SystemUtility.GetExecutablePath + "\\Languages\\";
            string file = directory + "language-" + languageCode + ".json";

            // For example, code fr with no language-fr.json falls back to language-en.json, which
            // must then exist or ReadAllText throws.
            if (!File.Exists(file))
                file = directory + "language-en" + ".json";

            // Each Load replaces the previous dictionary, so no messages from an earlier language
            // remain.
            m_LanguageData = new Dictionary<string, string>();

            JObject o = JObject.Parse(File.ReadAllText(file));

            foreach (JToken token in o["messages"])
            {
                JProperty prop = (JProperty)token;
                m_LanguageData.Add(prop.Name, prop.Value.ToString());
            }
        }

        public static string GetValue(string name)
        {
            string value = string.Empty;
            // TryGetValue sets value to null when the name is missing, so an unknown name returns
            // null, not the empty string.
            m_LanguageData.TryGetValue(name, out value);
            return value;
        }
    }
}
