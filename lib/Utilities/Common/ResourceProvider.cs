using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Utilities.Common
{
    /// <summary>
    /// The program's texts, read once from the embedded Strings.xml
    /// (&lt;Strings&gt;&lt;String Id="IDS_..."&gt;text&lt;/String&gt;...&lt;/Strings&gt;).
    /// </summary>
    public static class ResourceProvider
    {
        private const string ResourceName = "Utilities.Strings.xml";

        private static readonly Lazy<Dictionary<string, string>> strings =
            new Lazy<Dictionary<string, string>>(ReadStrings);

        /// <summary>
        /// The application's title.
        /// </summary>
        public static string AppTitle
        {
            get { return "BackItUp"; }
        }

        /// <summary>
        /// The text of a string id; an unknown id gives the id itself.
        /// </summary>
        public static string LoadString(string id)
        {
            if (id == null)
            {
                return string.Empty;
            }

            string text;
            return strings.Value.TryGetValue(id, out text) ? text : id;
        }

        /// <summary>
        /// Replaces every occurrence of placeholder in text with value.
        /// </summary>
        public static string ReplacePlaceHolder(string text, string placeholder, string value)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(placeholder))
            {
                return text;
            }
            return text.Replace(placeholder, value ?? string.Empty);
        }

        private static Dictionary<string, string> ReadStrings()
        {
            var result = new Dictionary<string, string>(StringComparer.Ordinal);
            using (Stream stream = typeof(ResourceProvider).Assembly.GetManifestResourceStream(ResourceName))
            {
                if (stream == null)
                {
                    return result;
                }

                XDocument document = XDocument.Load(stream);
                foreach (XElement element in document.Root.Elements("String"))
                {
                    string id = (string)element.Attribute("Id");
                    if (!string.IsNullOrEmpty(id))
                    {
                        result[id] = element.Value;
                    }
                }
            }
            return result;
        }
    }
}
