// Stand-in for the Facebook SDK (a sign-in and analytics service, not rebuilt): init succeeds,
// app events are kept in a list, login signs in a local user with the asked permissions, and the
// graph API answers from that user.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string RawResult { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }

    class Result : ILoginResult, IGraphResult
    {
        public string RawResult { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
    }

    public static class FB
    {
        static readonly List<string> events = new List<string>();
        static FB()
        {
            PlayerLoop.Unloaded += () => { IsInitialized = false; AccessToken.CurrentAccessToken = null; lock (events) events.Clear(); };
        }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        // Each app event as "name" or "name value".
        public static List<string> LoggedEvents { get { lock (events) return events.ToList(); } }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp() => Debug.Log("Facebook: app activated");

        public static void LogAppEvent(string logEvent, float? valueToSum = null)
        {
            var entry = logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : "");
            lock (events) events.Add(entry);
            Debug.Log("Facebook event: " + entry);
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // Signs in at once with a made-up id and every asked permission granted, where the
            // real SDK shows a login dialog that the user may cancel.
            var id = (Guid.NewGuid().GetHashCode() & int.MaxValue).ToString();
            AccessToken.CurrentAccessToken = new AccessToken { UserId = id, Permissions = permissions.ToList() };
            callback(new Result { RawResult = "{\"access_token\":\"local\",\"user_id\":\"" + id + "\"}" });
        }

        /// <summary>
        /// Ignores the query and the method: every call gets the signed-in user's id with a fixed
        /// name and no friends.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            var token = AccessToken.CurrentAccessToken;
            callback(new Result
            {
                RawResult = token == null ? "{\"error\":\"not logged in\"}"
                    : "{\"id\":\"" + token.UserId + "\",\"name\":\"Local player\",\"friends\":{\"data\":[]}}"
            });
        }
    }
}
