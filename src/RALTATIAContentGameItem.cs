/*
 * Renders one game entry; unlike the application item, a locked game shows lockSprite in place of
 * its own image. Clicking clears the highlight and passes the item to RALTATIAContent.GameClick.
 */
using UnityEngine;
using UnityEngine.UI;
using Calnoro.SkillArcade;

public class RALTATIAContentGameItem : MonoBehaviour
{
    public RALTATIAContent main;

    public SAOHighlightIcon newIcon;
    public Image mainIcon;
    public Text title;
    public Sprite lockSprite;

    public Color normalTextColor = new Color(100f / 255f, 100f / 255f, 100f / 255f);
    public Color lockTextColor = new Color(200f / 255f, 200f / 255f, 200f / 255f);

    public Data.Item mItem;

    public void Initialize(Data.Item item)
    {
        mItem = item;

        // Same highlight rule as the application item: (true, true) for unlocked new, (false,
        // true) for locked, (false, false) otherwise.
        newIcon.SetHighlight(!item.isLocked && item.isNew, item.isLocked || (!item.isLocked && item.isNew));

        mainIcon.sprite = item.isLocked? lockSprite :Resources.Load<Sprite>("Sprites/" + item.image);
        title.text = item.name;
        title.color = item.isLocked ? lockTextColor : normalTextColor;

        GetComponent<Button>().interactable = !item.isLocked;
    }

    public void Click()
    {
        newIcon.SetHighlight(false, false);
        main.GameClick(mItem);
    }
}
