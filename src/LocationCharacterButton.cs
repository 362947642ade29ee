/*
 * Fills a character button's name label and icons from profile flags keyed by "$" + the current
 * $Location + characterName + a suffix.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocationCharacterButton : MonoBehaviour
{
    public string characterName;

    public Image exclaimIcon;
    public Image stateIcon;
    public Text nameLabel;

    public Sprite gameIconSprite;
    public Sprite videoIconSprite;

	void Start () {
		
	}
	
	void Update () {
		
	}

    public void Initialize()
    {
        nameLabel.text = characterName;

        string newConversationString = "$" + Profile.Get().GetValue("$Location").str + characterName + "NewConversation";
        // A missing NewConversation key counts as new, so the exclamation icon is fully shown;
        // otherwise its alpha follows the stored flag.
        if (!Profile.Get().HasValue(newConversationString))
        {
            exclaimIcon.GetComponent<CanvasGroup>().alpha = 1;
        }
        else
        {
            exclaimIcon.GetComponent<CanvasGroup>().alpha = Profile.Get().GetValue(newConversationString).b ? 1 : 0;
        }

        // stateIcon keeps its current sprite when neither unlock flag is true; when both are true,
        // the video sprite wins because it is assigned last.
        string gameIconSpriteString = "$" + Profile.Get().GetValue("$Location").str + characterName + "UnlockGame";
        if (Profile.Get().HasValue(gameIconSpriteString) && Profile.Get().GetValue(gameIconSpriteString).b)
        {
            stateIcon.sprite = gameIconSprite;
        }

        string videoIconSpriteString = "$" + Profile.Get().GetValue("$Location").str + characterName + "UnlockVideo";
        if (Profile.Get().HasValue(videoIconSpriteString) && Profile.Get().GetValue(videoIconSpriteString).b)
        {
            stateIcon.sprite = videoIconSprite;
        }
    }
}
