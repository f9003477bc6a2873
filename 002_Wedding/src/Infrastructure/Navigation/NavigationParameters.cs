/*
 * Stores navigation parameters as an ordered list of string keys and object values, which can be
 * parsed from and written back to a URI query string. Keys may repeat. Single lookups compare keys
 * ordinally and use the first match, while GetValues collects every match. Typed reads return the
 * value as is when it already fits the requested type; otherwise they go through
 * Convert.ChangeType. ToString escapes and joins the pairs, so a parsed query round-trips except
 * for segments that had no key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Wedding.Infrastructure.Navigation
{
    public class NavigationParameters : INavigationParameters
    {
        public int Count
        {
            get { return _entries.Count; }
        }

        public IEnumerable<string> Keys
        {
            // Keys come out in insertion order and include duplicates.
            get { return _entries.Select(x => x.Key); }
        }

        #region Construction

        public NavigationParameters()
        {
        }

        /// <summary>
        /// Parses a query such as "?id=7&amp;name=a%20b" into the pairs ("id","7") and ("name","a
        /// b"). A leading '?' is skipped, and each key and value is unescaped.
        /// </summary>
        public NavigationParameters(string query)
        {
            if (!string.IsNullOrWhiteSpace(query))
            {
                var length = query.Length;
                var offset = (length > 0 && query[0] == '?') ? 1 : 0;

                // Each outer pass starts one segment. The inner loop moves the shared i to the
                // next '&' or the end, and the outer ++i then steps past that '&'.
                for (var i = offset; i < length; ++i)
                {
                    var start = i;
                    var separator = -1;
                    string key, value;

                    for (; i < length; ++i)
                    {
                        var c = query[i];

                        if (c == '=')
                        {
                            // Only the first '=' splits the segment, so "k=a=b" yields key "k" and
                            // value "a=b".
                            if (separator < 0)
                            {
                                separator = i;
                            }
                        }
                        else if (c == '&')
                        {
                            break;
                        }
                    }

                    key = null;

                    if (separator >= 0)
                    {
                        key = query.Substring(start, separator - start);
                        // The value runs from after the separator to the '&' or the end, so "k="
                        // gives an empty value and "=v" gives an empty key.
                        value = query.Substring(separator + 1, i - separator - 1);
                    }
                    else
                    {
                        // A segment without '=' gets only a value and keeps a null key, so it is
                        // skipped below. An empty segment from "&&" is skipped the same way.
                        value = query.Substring(start, i - start);
                    }

                    if (key != null)
                    {
                        // Values stay strings here; the typed getters convert them when read.
                        Add(Uri.UnescapeDataString(key), Uri.UnescapeDataString(value));
                    }
                }
            }
        }

        #endregion

        #region Accessing values

        /// <summary>
        /// Returns the first entry whose key matches exactly, case-sensitively, or null when the
        /// key is absent. Null also comes back for a key stored with a null value.
        /// </summary>
        public object this[string key]
        {
            get
            {
                foreach (var entry in _entries)
                {
                    if (string.Compare(entry.Key, key, StringComparison.Ordinal) == 0)
                    {
                        return entry.Value;
                    }
                }

                return null;
            }
        }

        #endregion

        #region Enumeration

        /// <summary>
        /// A list rather than a dictionary keeps insertion order and allows repeated keys.
        /// </summary>
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return _entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Adding never replaces, so an existing key gets a second entry that only GetValues and
        /// enumeration will reach.
        /// </summary>
        public void Add(string key, object value)
        {
            _entries.Add(new KeyValuePair<string, object>(key, value));
        }

        public bool ContainsKey(string key)
        {
            foreach (var entry in _entries)
            {
                if (string.Compare(entry.Key, key, StringComparison.Ordinal) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        public T GetValue<T>(string key)
        {
            return GetValue<T>(key, _entries);
        }

        /// <summary>
        /// Resolution order: null gives default(T); a value of exactly T, or of a type assignable
        /// to T, is cast directly; anything else goes through Convert.ChangeType. For example, the
        /// string "42" read as int becomes 42, while "abc" read as int makes Convert.ChangeType
        /// throw.
        /// </summary>
        private T GetValue<T>(string key, IEnumerable<KeyValuePair<string, object>> parameters)
        {
            foreach (var entry in parameters)
            {
                if (string.Compare(entry.Key, key, StringComparison.Ordinal) == 0)
                {
                    if (entry.Value == null)
                    {
                        return default(T);
                    }

                    if (entry.Value.GetType() == typeof(T))
                    {
                        return (T)entry.Value;
                    }

                    if (typeof(T).GetTypeInfo().IsAssignableFrom(entry.Value.GetType().GetTypeInfo()))
                    {
                        return (T)entry.Value;
                    }

                    return (T)Convert.ChangeType(entry.Value, typeof(T));
                }
            }

            // A missing key also yields default(T), so it cannot be told apart from a stored null;
            // TryGetValue makes that distinction.
            return default(T);
        }

        /// <summary>
        /// Converts the same way as GetValue but reports whether the key exists. It returns true
        /// even when the stored value is null, and conversion errors still throw instead of
        /// returning false.
        /// </summary>
        public bool TryGetValue<T>(string key, out T value)
        {
            foreach (var entry in _entries)
            {
                if (string.Compare(entry.Key, key, StringComparison.Ordinal) == 0)
                {
                    if (entry.Value == null)
                    {
                        value = default(T);
                    }
                    else if (entry.Value.GetType() == typeof(T))
                    {
                        value = (T)entry.Value;
                    }
                    else if (typeof(T).GetTypeInfo().IsAssignableFrom(entry.Value.GetType().GetTypeInfo()))
                    {
                        value = (T)entry.Value;
                    } 
                    else
                    {
                        value = (T)Convert.ChangeType(entry.Value, typeof(T));
                    }

                    return true;
                }
            }

            value = default(T);
            return false;
        }

        /// <summary>
        /// Collects every entry with the key in insertion order and converts each one like
        /// GetValue. An absent key gives an empty list.
        /// </summary>
        public IEnumerable<T> GetValues<T>(string key)
        {
            var values = new List<T>();

            foreach (var entry in _entries)
            {
                if (string.Compare(entry.Key, key, StringComparison.Ordinal) == 0)
                {
                    if (entry.Value == null)
                    {
                        values.Add(default(T));
                    }
                    else if (entry.Value.GetType() == typeof(T))
                    {
                        values.Add((T)entry.Value);
                    }
                    else if (typeof(T).GetTypeInfo().IsAssignableFrom(entry.Value.GetType().GetTypeInfo()))
                    {
                        values.Add((T)entry.Value);
                    }
                    else
                    {
                        values.Add((T)Convert.ChangeType(entry.Value, typeof(T)));
                    }
                }
            }

            return values;
        }

        #endregion

        #region Converting

        /// <summary>
        /// Builds "?k1=v1&amp;k2=v2" with each key and value escaped. For example, ("name","a b")
        /// becomes "?name=a%20b". Null values are written as empty text, and an empty collection
        /// gives an empty string with no '?'.
        /// </summary>
        public override string ToString()
        {
            var result = new StringBuilder();

            if (_entries.Count > 0)
            {
                result.Append('?');

                // The flag puts '&' before every pair except the first.
                var start = true;

                foreach (var entry in _entries)
                {
                    if (start)
                    {
                        start = false;
                    }
                    else
                    {
                        result.Append('&');
                    }

                    result.Append(Uri.EscapeDataString(entry.Key));
                    result.Append('=');
                    // Non-string values are written with ToString, so their text can depend on the
                    // current culture.
                    result.Append(Uri.EscapeDataString(entry.Value != null ? entry.Value.ToString() : string.Empty));
                }
            }

            return result.ToString();
        } 
        
        #endregion
    }
}
