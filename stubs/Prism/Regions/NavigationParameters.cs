// Stand-in for Prism 4 (Microsoft.Practices.Prism), which no registry here serves.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Objects passed along with a navigation request, by key.
    /// </summary>
    public class NavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// The value of the key, or null when the key is missing.
        /// </summary>
        public object this[string key]
        {
            get
            {
                object value;
                return this.values.TryGetValue(key, out value) ? value : null;
            }
        }

        /// <summary>
        /// Adds a value; throws ArgumentException when the key is already there.
        /// </summary>
        public void Add(string key, object value)
        {
            this.values.Add(key, value);
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return this.values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
