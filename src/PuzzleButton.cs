using UnityEngine;
using UnityEngine.UI;

public class PuzzleButton : MonoBehaviour
{
    public Sprite starOnSprite;
    public Sprite starOffSprite;
    public Image[] stars;

    /// <summary>
    /// Shows count filled stars from the left. A value above the array length fills all of them.
    /// </summary>
    public void SetStar(int count)
    {
        for (int i=0; i<stars.Length; ++i)
        {
            stars[i].sprite = (i < count) ? starOnSprite : starOffSprite;
        }
    }
}
