/*
 * Drives one character button on a location map. Initialize reads the profile to decide whether
 * the button takes part and which icon it shows. Show, Hide and ShowNotImportant fire Animator
 * triggers only when the button is enabled. Every profile key is built as "$" + the current
 * $Location + characterName + a suffix.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class LocationButton : MonoBehaviour {
    public string characterName;

    public Image image;

    public Sprite gameSprite;
    public Sprite videoSprite;
    public Sprite exclaimSprite;
    public Sprite emptySprite;

    public bool isEnabled;
    public bool isImportant;

    public void Show() {
        if(isEnabled) GetComponent<Animator>().SetTrigger("Show");
    }

    public void Hide() {
        if (isEnabled) GetComponent<Animator>().SetTrigger("Hide");
    }

    public void ShowNotImportant()
    {
        if (isEnabled) GetComponent<Animator>().SetTrigger("NotImportantShow");
    }

    public void Initialize() {
        // Enabled when a conversation counter exists for this character at this location, e.g.
        // $ConstructionJohnConversation; the counter's value is not read.
        isEnabled = Profile.Get().HasValue("$" + Profile.Get().GetValue("$Location").str + characterName + "Conversation");
        isImportant = false;

        // The three flags are checked in order game, video, new conversation, so a later true flag
        // overwrites an earlier sprite and the exclamation sprite wins over both unlock sprites.
        image.sprite = emptySprite;

        string gameUnlockString = "$" + Profile.Get().GetValue("$Location").str + characterName + "UnlockGame";
        if(Profile.Get().HasValue(gameUnlockString) && Profile.Get().GetValue(gameUnlockString).b) {
            image.sprite = gameSprite;
        }

        string videoUnlockString = "$" + Profile.Get().GetValue("$Location").str + characterName + "UnlockVideo";
        if (Profile.Get().HasValue(videoUnlockString) && Profile.Get().GetValue(videoUnlockString).b) {
            image.sprite = videoSprite;
        }

        string newConversationString = "$" + Profile.Get().GetValue("$Location").str + characterName + "NewConversation";
        if (Profile.Get().HasValue(newConversationString) && Profile.Get().GetValue(newConversationString).b) {
            image.sprite = exclaimSprite;
            // Only a true new-conversation flag marks the button important; the caller uses this
            // to reveal it first.
            isImportant = true;
        }
    }
}
