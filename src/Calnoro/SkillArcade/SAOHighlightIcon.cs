/*
 * Switches an Image between its normal and highlight sprites and makes it fully opaque or
 * invisible.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Calnoro.SkillArcade {
  [RequireComponent(typeof(Image))]
  public class SAOHighlightIcon : MonoBehaviour {
    public Sprite normalSprite;
    public Sprite highlightSprite;

    public void SetHighlight(bool isHighlight, bool isShow = true) {
      GetComponent<Image>().sprite = isHighlight ? highlightSprite : normalSprite;
      // Only alpha changes, because RGB is copied from the current colour, so isShow false hides
      // the icon and keeps its tint.
      GetComponent<Image>().color = new Color(GetComponent<Image>().color.r, GetComponent<Image>().color.g, GetComponent<Image>().color.b, (isShow ? 1.0f : 0.0f));
    }
  }
}
