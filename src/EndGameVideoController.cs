/*
 * Plays the ending video from a URL or a Google Drive file ID while all audio is muted and the
 * email popups are hidden, then shows the subscribe form and restores the cursor and sound.
 * Submitting the form sends a notification mail through SendGridController, shows the confirmation
 * popup, and then posts the address to a MailChimp list as a subscribed member if it parses as a
 * mail address. ReturnToMenu always loads the "Loader" scene. CallFinalVideo is the entry point,
 * because it activates this object before starting the coroutine.
 */
using System.Net.Mail;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class EndGameVideoController : MonoBehaviour {
    public OnlineVideoPlayer videoPlayer;
    public string videoUrl;

    [Tooltip("Caso o vídeo seja do Google Drive, basta inserir o ID do arquivo compartilhado na Video URL e marcar esta checkbox")]
    public bool fromGoogleDrive;

    public SendGridController sendGrid;
    public GameObject subscribeForm;
    public GameObject confirmationBackground;
    public GameObject confirmationPopup;

    public bool unlockMouse;

    void Start() {
        if(unlockMouse) {
            Cursor.lockState = CursorLockMode.None;
        }
    }

    public void CallFinalVideo() {
        // A coroutine cannot be started on an inactive GameObject, so the object is activated
        // first.
        gameObject.SetActive(true);
        StartCoroutine(FinalVideoRoutine());
    }
    IEnumerator FinalVideoRoutine() {
        //Disable email popups while video is playing
        AudioListener.volume = 0;
        subscribeForm.SetActive(false);
        confirmationBackground.SetActive(false);
        confirmationPopup.SetActive(false);

        //Activate video player
        videoPlayer.gameObject.SetActive(true);

        //Call the ending video according to the one set on the inspector
        if(fromGoogleDrive) {
            // Yielding the player's routine holds the form back until that routine finishes.
            yield return videoPlayer.PlayFromGoogleDrive(videoUrl);
        } else {
            yield return videoPlayer.PlayFromURL(videoUrl);
        }

        //When it ends, activate the email popup
        subscribeForm.SetActive(true);

        //Unlock mouse
        Cursor.lockState = CursorLockMode.None;

        //Unmute sounds
        AudioListener.volume = 1;
    }

    public void ReturnToMenu() {
        SceneManager.LoadScene("Loader");
    }

    public void SendEndGameMail(InputField input) {
        StartCoroutine(SendEndGameMailRoutine(input));
    }

    IEnumerator SendEndGameMailRoutine(InputField input) {
        string body = "Novo EndGame realizado por: " + input.text;
        // The notification is sent before the address is checked, so text that fails IsValidEmail
        // still reaches the team mail. The popup appears once the send routine finishes, whatever
        // its outcome.
        yield return sendGrid.SendMail("endgame@game.example", "EndGame Form", new string[] { "team@game.example" }, "Formulario de EndGame", body, (Attachment[])null);
        confirmationPopup.SetActive(true);
        // Started rather than yielded, so the subscription runs on its own after the popup is
        // shown.
        StartCoroutine(SubscribeRoutine(input.text));
    }

    public IEnumerator SubscribeRoutine(string email) {
        //Check if the input field is not empty.
        if(IsValidEmail(email)) {
            //Build the API for send mail
            WWW www = BuildWWW(email);
            // BuildWWW returns null when the API key does not split into exactly two parts on '-'.
            if(www != null) { yield return StartCoroutine(SendToMailChimp(www)); } else { print("Fail to subscribe"); }
        } else {
            Debug.Log("MailChimp — Invalid email");
        }
    }
    private bool IsValidEmail(string email) {
        if(string.IsNullOrEmpty(email)) {
            return false;
        }

        try {
            // The MailAddress constructor throws on malformed text, and any exception here means
            // invalid.
            new MailAddress(email);
            return true;
        } catch {
            return false;
        }
    }
    IEnumerator SendToMailChimp(WWW www) {
        // Yielding a WWW waits until the request completes; an empty error string means the list
        // accepted the member.
        yield return www;

        // check for errors
        if(string.IsNullOrEmpty(www.error)) {
            Debug.Log("MailChimp — Subscribe success");
        } else {
            Debug.Log("MailChimp — Subscribe error: " + www.error);
        }
    }

    /// <summary>
    /// Passing a body makes WWW send a POST. The doubled braces in the JSON template survive
    /// string.Format as literal braces, and the email is inserted unescaped. ASCII encoding turns
    /// any non-ASCII character into '?'. The datacenter is the text after '-' in the key, so a key
    /// "abc-us5" targets host "us5.api.mailchimp.com".
    /// </summary>
    private WWW BuildWWW(string email) {
        #region API setup

        // URL fields
        string _url = "https://{0}.api.mailchimp.com/3.0/lists/{1}/members";

        // The Json structure needed pro MailChimp Api
        //
        // {
        //     "email_address":"EMAIL@DOMAIN.COM",
        //     "status":"subscribed"
        // }
        //
        string _json = "{{\"email_address\":\"{0}\", \"status\":\"subscribed\"}}";

        // MailChimp Api key
        // Log-in to Mailchimp, click your profile, Account, them Extras > API keys,
        // from: https://admin.mailchimp.com/account/api/    
        const string _authKey = "YOUR_MAILCHIMP_API_KEY-DATACENTER";

        // MailChimp List key
        // Log-in to Mailchimp, go to all lists, click on settings for selected list, 
        // and look for List Id, from: https://admin.mailchimp.com/lists/    
        const string _listKey = "YOUR_MAILCHIMP_LIST_ID";

        // Basic Auth Headers with MailChimp Api Key
        Dictionary<string, string> _webHeaders = new Dictionary<string, string> { { "Authorization", "apikey " + _authKey } };

        #endregion

        #region Bulding Api Call

        // Add the email inside the body message
        string _body = string.Format(_json, email);

        // Encode message
        byte[] bodyRaw = System.Text.Encoding.ASCII.GetBytes(_body);

        // check the datacenter to build correctly the url
        string[] _parts = _authKey.Split('-');

        // A key with no '-' or with more than one gives a part count other than two. The request
        // is then never built.
        if(_parts.Length != 2) {
            Debug.LogError("MailChimp — Invalid API Key format");
            return null;
        }

        string _datacenter = _parts[1];

        // build url
        string _uri = string.Format(_url, _datacenter, _listKey);

        // build a new www request
        WWW www = new WWW(_uri, bodyRaw, _webHeaders);

        #endregion

        return www;
    }
}
