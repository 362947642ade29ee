/*
 * Renders one application entry from a Data.Item. A locked item dims its icon and text and
 * disables the button, so it cannot be clicked. Clicking clears the highlight and hands the item
 * to RALTATIAContent.ApplicationClick.
 */
using UnityEngine;
using UnityEngine.UI;
using Calnoro.SkillArcade;

[RequireComponent(typeof(Button))]
public class RALTATIAContentApplicationItem : MonoBehaviour
{
    public RALTATIAContent main;

    public SAOHighlightIcon lockIcon;
    public Image mainIcon;
    public Text title;
    public Text description;

    public Color normalTextColor = new Color(100f / 255f, 100f / 255f, 100f / 255f);
    public Color lockTextColor = new Color(200f / 255f, 200f / 255f, 200f / 255f);

    public float normalImageAlpha = 1f;
    public float lockImageAlpha = 0.5f;

    public Data.Item mItem;

    public void Initialize(Data.Item item)
    {
        mItem = item;

        // The first argument is true only for unlocked new items, the second for locked or new
        // ones. That gives (true, true) for new, (false, true) for locked and (false, false) for
        // an unlocked, seen item.
        lockIcon.SetHighlight(!item.isLocked && item.isNew, item.isLocked || (!item.isLocked && item.isNew) );


        mainIcon.sprite = Resources.Load<Sprite>("Sprites/" + item.image);
        // Locked items keep their own sprite but are drawn at lockImageAlpha, 0.5 by default.
        mainIcon.color = new Color(1f, 1f, 1f, !item.isLocked ? normalImageAlpha : lockImageAlpha);
        title.text = item.name;
        title.color = item.isLocked ? lockTextColor : normalTextColor;
        description.color = item.isLocked ? lockTextColor : normalTextColor;

        GetComponent<Button>().interactable = !item.isLocked;
    }

    public void Click()
    {
        lockIcon.SetHighlight(false, false);
        main.ApplicationClick(mItem);
    }
}
