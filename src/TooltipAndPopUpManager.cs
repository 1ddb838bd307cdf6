using System.Collections.Generic;
using UnityEngine;

// Brokers the synchronous notifications: each one raised (GameEvents.NotifySynchronousNotification)
// waits in a queue and is started (GameEvents.StartSynchronousNotification) one at a time while the
// game is Playing, after the previous one has ended (GameEvents.NotifySynchronousNotificationEnd).
public class TooltipAndPopUpManager : MonoBehaviour
{
    public enum notificationType
    {
        NONE,
        QUEST_STARTED
    }

    public class Notification
    {
        public notificationType notificationType;
    }

    private Queue<Notification> notifications = new Queue<Notification>();
    private bool notifying;

    void OnEnable()
    {
        GameEvents.OnNotificationStarted += EnqueueNotification;
        GameEvents.OnSynchronousNotificationEnded += EndNotification;
    }

    void OnDisable()
    {
        GameEvents.OnNotificationStarted -= EnqueueNotification;
        GameEvents.OnSynchronousNotificationEnded -= EndNotification;
    }

    void EnqueueNotification(Notification notification)
    {
        notifications.Enqueue(notification);
    }

    void EndNotification()
    {
        notifying = false;
    }

    // The next one starts a frame after an end at the earliest, so ends raised twice in a frame
    // start it only once.
    void Update()
    {
        if (!notifying && notifications.Count > 0 && GameManager.instance.GetState() == GameManager.States.Playing)
        {
            notifying = true;
            GameEvents.StartSynchronousNotification(notifications.Dequeue().notificationType);
        }
    }
}
