using UnityEngine;
using UnityEngine.UI;

public class PuzzleButton : MonoBehaviour
{
    public Sprite starOnSprite;
    public Sprite starOffSprite;
    public Image[] stars;

    /// <summary>
    /// Shows s filled stars from the left. A value above the array length fills all of them.
    /// </summary>
    public void SetStar(int s)
    {
        for (int i=0; i<stars.Length; ++i)
        {
            stars[i].sprite = (i < s) ? starOnSprite : starOffSprite;
        }
    }
}
