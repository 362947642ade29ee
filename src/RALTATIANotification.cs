/*
 * Picks the notification icon by type: "application", "game" and "information" use messageIcons
 * entries 0, 1 and 2. Unknown types log an error and show nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Calnoro.SkillArcade;

public class RALTATIANotification : SAONotification
{
    public Image messageIconImage;
    public Text messageText;
    public Sprite[] messageIcons;

    public override void Show(string type, string message, string action)
    {
        // The fields are stored even for an unknown type that is then not shown.
        this.type = type;
        this.message = message;
        this.action = action;

        bool showIt = true;

        switch(type)
        {
            case "application":
                messageIconImage.sprite = messageIcons[0];
                messageText.text = message;
                break;
            case "game":
                messageIconImage.sprite = messageIcons[1];
                messageText.text = message;
                break;
            case "information":
                messageIconImage.sprite = messageIcons[2];
                messageText.text = message;
                break;
            default:
                Debug.LogError("Unknown notification type: " + type);
                showIt = false;
                break;
        }

        if(showIt)
        {
            Show();
            isShowing = true;
            // Stopping coroutines first means a notification arriving while another is visible
            // restarts the auto-hide countdown instead of being hidden early by the old one.
            StopAllCoroutines();
            StartCoroutine(AutoHideRoutine());
        }
    }
}
