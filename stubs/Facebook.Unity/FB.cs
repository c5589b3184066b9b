// Stand-in for the Facebook SDK for Unity (Facebook.Unity): FB.LogPurchase, Init and a sign-in stand-in. Each purchase
// logged is recorded and printed, and goes nowhere else; a sign-in asks no one: it signs in this device's stand-in
// user (an id made once per run) with the permissions asked for, and prints it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity {
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult {
        string Error { get; }
        bool Cancelled { get; }
    }
    public interface ILoginResult : IResult {
        AccessToken AccessToken { get; }
    }

    public class AccessToken {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
    }

    public static class FB {
        class LoginResult : ILoginResult {
            public string Error { get; set; }
            public bool Cancelled { get; set; }
            public AccessToken AccessToken { get; set; }
        }
        static readonly string _userId = System.Random.Shared.NextInt64(100000000000000, 1000000000000000).ToString();

        /// <summary>Not part of the SDK: every event logged, in order.</summary>
        public static readonly List<string> recorded = new List<string>();

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete = null) {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        /// <summary>Like the SDK, it needs Init first; the stand-in user is signed in at once.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) {
            if (!IsInitialized) throw new InvalidOperationException("Facebook object is not yet loaded. Did you call FB.Init()?");
            AccessToken.CurrentAccessToken = new AccessToken { UserId = _userId, Permissions = permissions };
            Debug.Log("Facebook: LogIn user=" + _userId + " permissions=" + string.Join(",", permissions));
            callback?.Invoke(new LoginResult { AccessToken = AccessToken.CurrentAccessToken });
        }

        public static void LogPurchase(float logPurchase, string currency = null) {
            var line = $"Purchase amount={logPurchase} currency={currency}";
            recorded.Add(line);
            Debug.Log("Facebook: " + line);
        }
    }
}
