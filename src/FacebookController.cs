/*
 * Initializes the Facebook SDK once, logs app activation, and forwards app events from
 * AnalyticsController to the SDK. The login button is connected only after the SDK reports that it
 * is initialized. A successful login writes the account ID, the friends query result and the
 * granted permissions to DebuggingState.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class FacebookController : MonoBehaviour 
{	
	[SerializeField]
	private Button logInButton;

    public static FacebookController Instance { get; private set; }


    void Awake() 
    {
        if (Instance != null)
        {
        	throw new Exception();
        }
        Instance = this;
        // FB.Init completes through a callback, so in that case the button is connected in
        // InitCallback instead of here.
        if (!FB.IsInitialized) 
			{
            // Initialize the Facebook SDK
            FB.Init(InitCallback);			
        } else {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
            logInButton.onClick.AddListener(LoginToFaceBook);
        }
    }

    private void InitCallback()
	{
        if (FB.IsInitialized) 
		{
            // Signal an app activation App Event
            FB.ActivateApp();
            logInButton.onClick.AddListener(LoginToFaceBook);
        } else {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }
    
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	
	public void LogEvent(string eventName)
	{
		FB.LogAppEvent(eventName);
	}

	public void LogEvent(string eventName, float parameter)
	{
		FB.LogAppEvent(eventName, parameter);
	}


	public void LoginToFaceBook()
	{
		if (FB.IsLoggedIn)
			return;
		// Asks only for the user_friends read permission; the callback returns early when login
		// yields no access token.
		FB.LogInWithReadPermissions(new List<string>{"user_friends"}, result => 
		{
		    var aToken = AccessToken.CurrentAccessToken;
		    if (aToken == null)
		        return;
		    DebuggingState.WriteText("Logged in. ID: " + aToken.UserId);

			// The Graph API response arrives later, so its line can appear after the permission
			// lines written below.
			FB.API("/me?fields=name,friends", HttpMethod.GET, usersResult => 
			{
				DebuggingState.WriteText("usersResult.RawResult: " + usersResult.RawResult);
			});

			DebuggingState.WriteText("permissions:");
			foreach (string perm in aToken.Permissions)
			{
				DebuggingState.WriteText(perm);
			}
		});
	}
}
