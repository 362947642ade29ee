/*
 * One grid cell of the laborer minigame. Hovering while LaborerGameManager allows interaction
 * paints the cell yellow and reports its x and y to GridHit. SetFinalColor later shows the green
 * or red result, or marks a road cell that was never hit.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tile : MonoBehaviour {
    public int x;
    public int y;

    public LaborerGameManager laborerGameManager;

    public bool isRoad;
    public ColorResult finalColor;

    public Sprite yellow;
    public Sprite green;
    public Sprite red;
    public Sprite roadNotHit;

    Color temp;

    void Start() {
        // The manager is looked up on the object named "Main Camera", so that object must carry a
        // LaborerGameManager.
        laborerGameManager = GameObject.Find("Main Camera").GetComponent<LaborerGameManager>();
    }

    public void OnPointerEnter() {
        if (laborerGameManager.canInteract) {
            GetComponent<Image>().sprite = yellow;
            temp = GetComponent<Image>().color;
            // Keeps the tile's RGB and raises alpha to 1 so the new sprite is fully visible; the
            // same step repeats for each result sprite.
            temp.a = 1f;
            GetComponent<Image>().color = temp;
            laborerGameManager.GridHit(x, y, this);
        }
    }

    public void SetFinalColor() {
        if (finalColor == ColorResult.green) {
            GetComponent<Image>().sprite = green;
            temp = GetComponent<Image>().color;
            temp.a = 1f;
            GetComponent<Image>().color = temp;
        } else if (finalColor == ColorResult.red) {
            GetComponent<Image>().sprite = red;
            temp = GetComponent<Image>().color;
            temp.a = 1f;
            GetComponent<Image>().color = temp;
        } else {
            // A road cell with neither green nor red counts as missed, and each call adds one to
            // the manager's roadMissedCount; non-road cells with no result stay as they are.
            if (isRoad) {
                laborerGameManager.roadMissedCount++;
                GetComponent<Image>().sprite = roadNotHit;
                temp = GetComponent<Image>().color;
                temp.a = 1f;
                GetComponent<Image>().color = temp;
            }
        }
    }

    public void SetIsRoad() {
        isRoad = true;
    }
}
