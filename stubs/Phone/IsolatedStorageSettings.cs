// Stand-in for the phone's System.IO.IsolatedStorage.IsolatedStorageSettings: the application's
// key/value settings, kept in memory for the life of the process (the phone writes them to its
// isolated storage when the app closes). Only the members the project calls.
using System.Collections.Generic;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        public static IsolatedStorageSettings ApplicationSettings { get; } = new IsolatedStorageSettings();

        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public object this[string key]
        {
            get { lock (values) return values[key]; }
            set { lock (values) values[key] = value; }
        }

        public bool Contains(string key) { lock (values) return values.ContainsKey(key); }

        public void Add(string key, object value) { lock (values) values.Add(key, value); }

        public bool Remove(string key) { lock (values) return values.Remove(key); }

        public bool TryGetValue<T>(string key, out T value)
        {
            lock (values)
            {
                if (values.TryGetValue(key, out object v) && v is T t) { value = t; return true; }
            }
            value = default(T);
            return false;
        }

        public void Save() { }
    }
}
