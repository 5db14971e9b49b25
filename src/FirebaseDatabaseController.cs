/*
 * Signs the player in to Firebase anonymously and keeps per-user event counters in the Realtime
 * Database. Start checks the dependencies, then signs in, stores the user id and writes the device
 * advertising id under that user. Each step runs in a continuation of the one before it. Until
 * sign-in has set userId, SendEvent records nothing.
 */
using Firebase;
using Firebase.Analytics;
using Firebase.Auth;
using Firebase.Database;
using System;
using UnityEngine;

public class FirebaseDatabaseController : MonoBehaviour
{
    public static FirebaseDatabaseController Instance
    {
        get;
        private set;
    }

    private string userId = string.Empty;
    private System.Collections.Generic.List<string> eventsSendQueue = new System.Collections.Generic.List<string>();

    private void Awake()
    {
        // Only one instance may exist; a second one throws on Awake.
        if (Instance != null)
        {
            throw new Exception();
        }

        Instance = this;
    }

    void Start()
    {
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            var dependencyStatus = task.Result;

            if (dependencyStatus == DependencyStatus.Available)
            {
                Debug.Log("firebase ok");

                FirebaseApp app = FirebaseApp.DefaultInstance;
                FirebaseAuth auth = FirebaseAuth.DefaultInstance;


                auth.SignInAnonymouslyAsync().ContinueWith(task_ =>
                {
                    if (task_.IsCanceled)
                    {
                        Debug.LogError("SignInAnonymouslyAsync was canceled.");
                        return;
                    }
                    if (task_.IsFaulted)
                    {
                        Debug.LogError("SignInAnonymouslyAsync encountered an error: " + task_.Exception);
                        return;
                    }

                    FirebaseUser newUser = task_.Result;
                    Debug.LogFormat("User signed in successfully: {0} ({1})",
                        newUser.DisplayName, newUser.UserId);

                    // SendEvent reads this field to tell whether sign-in has finished.
                    userId = newUser.UserId;

                    Application.RequestAdvertisingIdentifierAsync((
            string advertisingId, bool trackingEnabled, string error) =>
                    {
                        Debug.Log("advertisingId " + advertisingId + " " + trackingEnabled + " " + error);

                        // The advertising id is written to users/<userId>/advId.
                        DatabaseReference userAdPath = FirebaseDatabase.DefaultInstance
                        .GetReference("users/" + userId + "/advId");

                        userAdPath.SetValueAsync(advertisingId);
                    });
                });
            }
            else
            {
                Debug.LogError(System.String.Format(
                  "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
            }
        });
    }

    void Update()
    {
    }

    public void SendEvent(string eventName)
    {
        if (userId == string.Empty)
        {
            return;
        }

        // Each event name gets its own counter at users/<userId>/eventCounts/<eventName>.
        DatabaseReference refToEvent = FirebaseDatabase.DefaultInstance.GetReference("users/" + userId
            + "/eventCounts/" + eventName);
        
        refToEvent.GetValueAsync().ContinueWith(task =>
        {
            // A failed read leaves the counter unchanged.
            if (task.IsFaulted)
            {
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                
                // A missing value counts as 0, so the first event writes 1; a stored 4 is parsed
                // and written back as 5.
                int count = 0;
                if (snapshot != null && snapshot.Exists && snapshot.GetValue(true) != null)
                {
                    count = int.Parse(snapshot.GetValue(true).ToString());
                }

                refToEvent.SetValueAsync(count + 1);
            }


        });
    }
}
