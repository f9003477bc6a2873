using System.Collections.Generic;

namespace Wedding.Infrastructure.Navigation
{
    public interface INavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        int Count { get; }

        IEnumerable<string> Keys { get; }

        object this[string key] { get; }

        void Add(string key, object value);

        bool ContainsKey(string key);

        T GetValue<T>(string key);

        bool TryGetValue<T>(string key, out T value);

        IEnumerable<T> GetValues<T>(string key);
    }

    /// <summary>
    /// Whether a view model is being navigated to or away from.
    /// </summary>
    public enum NavigationMode
    {
        To,
        From
    }
}
