// Stand-in for the Firebase SDK (an analytics, sign-in and database service, not rebuilt): the
// app check answers Available, sign-in makes an anonymous user with a fresh id, analytics events
// are kept in a list, and the database is a small in-memory tree of values by path.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
        /// <summary>
        /// Always answers Available at once, where the real check can report services that are
        /// missing or out of date.
        /// </summary>
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Auth
{
    public class FirebaseUser
    {
        public string DisplayName { get; internal set; } = "";
        public string UserId { get; internal set; }
    }

    public class FirebaseAuth
    {
        public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();
        public Task<FirebaseUser> SignInAnonymouslyAsync() =>
            Task.FromResult(new FirebaseUser { UserId = Guid.NewGuid().ToString("N") });
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        static readonly List<string> logged = new List<string>();
        static FirebaseAnalytics() { PlayerLoop.Unloaded += () => { lock (logged) logged.Clear(); }; }

        // Each event as "name" or "name parameter=value".
        public static List<string> Logged { get { lock (logged) return logged.ToList(); } }

        public static void LogEvent(string name) => Add(name);
        public static void LogEvent(string name, string parameter, int value) => Add(name + " " + parameter + "=" + value);

        static void Add(string entry)
        {
            lock (logged) logged.Add(entry);
            Debug.Log("Firebase Analytics: " + entry);
        }
    }
}

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static FirebaseDatabase instance = new FirebaseDatabase();
        static FirebaseDatabase() { PlayerLoop.Unloaded += () => instance = new FirebaseDatabase(); }
        public static FirebaseDatabase DefaultInstance => instance;
        public DatabaseReference GetReference(string path) => new DatabaseReference(this, path.Trim('/'));
    }

    public class DatabaseReference
    {
        readonly FirebaseDatabase db;
        readonly string path;
        internal DatabaseReference(FirebaseDatabase db, string path) { this.db = db; this.path = path; }

        public Task SetValueAsync(object value)
        {
            lock (db.values)
            {
                foreach (var k in db.values.Keys.Where(k => k.StartsWith(path + "/")).ToList()) db.values.Remove(k);
                db.values[path] = value;
            }
            return Task.CompletedTask;
        }

        public Task<DataSnapshot> GetValueAsync()
        {
            lock (db.values)
            {
                if (db.values.TryGetValue(path, out var v)) return Task.FromResult(new DataSnapshot(v));
                // A read above stored values gives one flat dictionary keyed by relative path, so
                // after setting "x/a/b" to 1, reading "x" gives {"a/b": 1}, where the real
                // database nests a dictionary per level, {"a": {"b": 1}}.
                var below = db.values.Where(kv => kv.Key.StartsWith(path + "/"))
                    .ToDictionary(kv => kv.Key.Substring(path.Length + 1), kv => kv.Value);
                return Task.FromResult(new DataSnapshot(below.Count > 0 ? below : null));
            }
        }
    }

    public class DataSnapshot
    {
        readonly object value;
        internal DataSnapshot(object value) { this.value = value; }
        public bool Exists => value != null;
        public object GetValue(bool useExportFormat) => value;
    }
}
