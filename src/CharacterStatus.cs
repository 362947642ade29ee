/*
 * Drives one character's portrait on a status screen. It swaps its background and head sprites by
 * whether that character's conversation is complete, and opens or closes an info panel showing
 * that state. ConversationTracker sets the completion flag and closes every panel before one is
 * opened, so at most one panel shows after a click.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterStatus : MonoBehaviour
{
    /// <summary>
    /// Backing field for ConversationComplete. OnClick and OnClose read it directly to pick text,
    /// colour and background.
    /// </summary>
    private bool isConversationComplete;

    private ConversationTracker conversationTracker;

    public string characterName;

    private Image circleBackground, characterHead;
    private GameObject infoPanel;
    private Text statusText;

    public Sprite greyBackground;
    public Sprite whiteBackground;
    public Sprite blueBackground;

    public Sprite greyHead;
    public Sprite colorHead;

    /// <summary>
    /// Status text colours for the complete and incomplete states, set in OnClick.
    /// </summary>
    private Color green = new Color32(20, 221, 34, 255);
    private Color red = new Color32(255, 39, 44, 255);

    public bool ConversationComplete
    {
        get
        {
            return isConversationComplete;
        }
        // Setting the flag repaints both the background and the head immediately, so the portrait
        // matches the state without another call.
        set
        {
            isConversationComplete = value;
            if (isConversationComplete)
            {
                SetImageColorD();
            }
            else
            {
                SetGrey();
            }
        }
    }

    public GameObject InfoPanel
    {
        get
        {
            return infoPanel;
        }
    }

    private void Awake()
    {
        // The tracker is looked up once, and OnClick depends on it to close the other panels.
        conversationTracker = FindObjectOfType<ConversationTracker>();
        circleBackground = GetComponent<Image>();
        // Hierarchy contract: child 0 must hold the head Image and child 1 the info panel. Inside
        // the panel, child 4 must hold the status Text. Any other order fails here or later.
        characterHead = transform.GetChild(0).GetComponent<Image>();
        infoPanel = transform.GetChild(1).gameObject;
        statusText = infoPanel.transform.GetChild(4).GetComponent<Text>();
    }

    private void Start()
    {
        // Hides the panel and sets the resting background at startup.
        OnClose();
    }

    public void SetImageColorD()
    {
        circleBackground.sprite = whiteBackground;
        characterHead.sprite = colorHead;
    }

    public void SetGrey()
    {
        circleBackground.sprite = greyBackground;
        characterHead.sprite = greyHead;
    }

    public void OnClick()
    {
        // All panels, including this one, are closed first. This one is then highlighted blue and
        // reopened, so the order cannot be swapped.
        conversationTracker.TurnOffAllInfoPanel();
        circleBackground.sprite = blueBackground;
        // The text and its colour come from the same flag, for example complete gives the green
        // "CONVERSATION COMPLETE".
        statusText.text = isConversationComplete ? "CONVERSATION COMPLETE" : "CONVERSATION INCOMPLETE";
        statusText.color = isConversationComplete ? green : red;
        infoPanel.SetActive(true);
    }

    public void OnClose()
    {
        // Only the background is restored here, and the head sprite stays as the
        // ConversationComplete setter last left it.
        if (isConversationComplete)
        {
            circleBackground.sprite = whiteBackground;
        }
        else
        {
            circleBackground.sprite = greyBackground;
        }
        infoPanel.SetActive(false);
    }
}
