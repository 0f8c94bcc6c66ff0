/*
 * Signs the player into Google Play Games through Unity's Social API and mirrors the sign-in state
 * on two panels and a status icon. Awake shows the current state and, if the player is not signed
 * in, starts authentication at once. OnSignIn toggles between signing in and signing out.
 * Authentication is asynchronous: mAuthenticating blocks repeated requests until the callback
 * clears it and updates the UI.
 */
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

using UnityEngine.UI;

public class GooglePlayAuth : MonoBehaviour {


    bool mAuthenticating = false;

    public GameObject connectPanel, authPanel;
    public Image statusIcon;
    private bool stateChanged = false;

    void Awake ()
    {
        if (!Authenticated)
        {
            authPanel.SetActive(false);
            connectPanel.SetActive(true);
            statusIcon.CrossFadeColor(Color.red, 1f, true, true);

            GooglePlayGames.PlayGamesPlatform.Activate();
            Authenticate();
        }else
        {
            authPanel.SetActive(true);
            connectPanel.SetActive(false);
            statusIcon.CrossFadeColor(Color.green, 1f, true, true);
        }
    }


    public bool Authenticated
    {
        // Read live on each access from the active social platform, not cached.
        get { return Social.Active.localUser.authenticated; }
    }

    public bool Authenticating { get { return mAuthenticating; } }
    

    public void OnSignIn()
    {
        if (Authenticating)
        {
            return;
        }
        if (Authenticated)
        {
            SignOut();
        }
        else
        {
            Authenticate();
        }
    }

    public void Authenticate()
    {
        if (Authenticated || mAuthenticating)
        {
            Debug.LogWarning("Ignoring repeated call to Authenticate().");
            return;
        }

        PlayGamesPlatform.DebugLogEnabled = false;
        // The platform is configured with saved-games support and activated before
        // Social.localUser is used, so the call below goes to Play Games.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        stateChanged = true;
        mAuthenticating = true;
        // The callback sets the panels and icon for either outcome: green with the auth panel on
        // success, red with the connect panel on failure.
        Social.localUser.Authenticate((bool success) =>{
            mAuthenticating = false;
            if (success)
            {
                Debug.Log("Login successful!");
                authPanel.SetActive(true);
                connectPanel.SetActive(false);
                statusIcon.CrossFadeColor(Color.green, 1f, true, true);
            }
            else
            {
                Debug.LogWarning("Failed to sign in with Google Play Games.");
                authPanel.SetActive(false);
                connectPanel.SetActive(true);
                statusIcon.CrossFadeColor(Color.red, 1f, true, true);
            }
        });
    }

    public void SignOut()
    {
        stateChanged = true;
        ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
        authPanel.SetActive(false);
        connectPanel.SetActive(true);
        statusIcon.CrossFadeColor(Color.red, 1f, true, true);
    }

   

    public void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }

    public void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }

}
