/*
 * Renders one link entry from a Data.Item in one of two looks. A locked entry has a disabled
 * button, grey text and a fixed prompt. An unlocked entry has a tap prompt and a highlight that
 * marks new items. Clicking clears the highlight and passes the item to RALTATIAContent.LinkClick.
 */
using UnityEngine;
using UnityEngine.UI;
using Calnoro.SkillArcade;

[RequireComponent(typeof(Button))]
public class RALTATIAContentLinkItem : MonoBehaviour
{
    public RALTATIAContent main;

    public SAOHighlightIcon icon;
    public Text title;
    public Text link;

    public Color titleNormal = new Color(100f / 255f, 100f / 255f, 100f / 255f);
    public Color titleLock = new Color(200f / 255f, 200f / 255f, 200f / 255f);

    /// <summary>
    /// Unlocked link text uses its own accent colour; the locked title and link share the same
    /// light grey.
    /// </summary>
    public Color linkNormal = new Color(96f / 255f, 203f / 255f, 214f / 255f);
    public Color linkLock = new Color(200f / 255f, 200f / 255f, 200f / 255f);

    public Data.Item mItem;

    public void Initialize(Data.Item item)
    {
        mItem = item;

        // Produces the same three highlight states as the application and game items, written as
        // explicit branches.
        if(item.isLocked)
        {
            GetComponent<Button>().interactable = false;

            icon.SetHighlight(false, true);
            title.color = titleLock;
            title.text = item.name;

            link.color = linkLock;
            link.text = "Keep exploring to unlock";
        }
        else
        {
            if(item.isNew)
            {
                icon.SetHighlight(true, true);
            }
            else
            {
                icon.SetHighlight(false, false);
            }

            title.color = titleNormal;
            title.text = item.name;

            link.color = linkNormal;
            link.text = "Tap here to view";
        }
    }

    public void Click()
    {
        icon.SetHighlight(false, false);
        main.LinkClick(mItem);
    }
}
