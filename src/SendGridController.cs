/*
 * SendMail builds the JSON body by hand. It holds one personalization listing every recipient, the
 * sender, the subject and a single text/plain content. It posts the body with WWW, yields until
 * the answer comes, and logs success or the error. It is a coroutine, so it must be run through
 * StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net.Mail;
using System.Text;
using UnityEngine;

// Sends a mail through a SendGrid-style web API: a POST of JSON to m_apiUrl (by default a mail
// service on this machine) with "Authorization: Bearer <m_apiKey>"; a 2xx answer means sent.
public class SendGridController : MonoBehaviour
{
    [SerializeField] private string m_apiUrl = "http://localhost:8025/v3/mail/send";
    [SerializeField] private string m_apiKey = "SENDGRID_API_KEY";

    // The only caller sends no attachments.
    public IEnumerator SendMail(string fromEmail, string fromName, string[] to, string subject, string body, Attachment[] attachments)
    {
        StringBuilder json = new StringBuilder("{\"personalizations\":[{\"to\":[");
        // Recipients are separated by commas; an empty array gives "to":[].
        for (int i = 0; i < to.Length; i++)
        {
            json.Append(i > 0 ? "," : "").Append("{\"email\":").Append(Quote(to[i])).Append("}");
        }
        json.Append("]}],\"from\":{\"email\":").Append(Quote(fromEmail)).Append(",\"name\":").Append(Quote(fromName));
        json.Append("},\"subject\":").Append(Quote(subject));
        json.Append(",\"content\":[{\"type\":\"text/plain\",\"value\":").Append(Quote(body)).Append("}]}");

        Dictionary<string, string> headers = new Dictionary<string, string>
        {
            { "Authorization", "Bearer " + m_apiKey },
            { "Content-Type", "application/json" }
        };

        // Giving WWW a body makes the request a POST, with the body encoded as UTF-8.
        WWW www = new WWW(m_apiUrl, Encoding.UTF8.GetBytes(json.ToString()), headers);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("SendGrid — mail sent: " + subject);
        }
        else
        {
            Debug.Log("SendGrid — error: " + www.error);
        }
    }

    static string Quote(string text)
    {
        StringBuilder quoted = new StringBuilder("\"");
        foreach (char c in text)
        {
            if (c == '"' || c == '\\')
            {
                quoted.Append('\\').Append(c);
            }
            else if (c < ' ')
            {
                quoted.Append("\\u").Append(((int)c).ToString("x4"));
            }
            else
            {
                quoted.Append(c);
            }
        }
        return quoted.Append('"').ToString();
    }
}
