// The ending's pieces: the mail sender (SendGridController) with the replacement mail service started where its setting points, the thank-you pop-up.
using System;
using UnityEngine;
using UnityEngine.StandIn;

public static partial class Scenes
{
    // m_apiUrl keeps its default (a mail service on this machine) unless SENDGRID_API_URL names another.
    static SendGridController SendGrid()
    {
        var sg = Builder.Go("SendGrid").AddComponent<SendGridController>();
        var url = Environment.GetEnvironmentVariable("SENDGRID_API_URL");
        if (!string.IsNullOrEmpty(url)) sg.Set("m_apiUrl", url);
        MailServer.Start((string)typeof(SendGridController).GetField("m_apiUrl", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(sg));
        return sg;
    }

    static GameObject Confirmation(Transform c)
    {
        var g = Builder.Ui("Confirmation", c, false);
        Builder.Text(g.transform, "Label", "Thank you! Your e-mail was sent.");
        return g;
    }
}
