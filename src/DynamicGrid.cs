/*
 * Sizes the GridLayoutGroup's cells once at start so col columns and row rows exactly fill this
 * RectTransform's rect.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicGrid : MonoBehaviour {

    public int row;
    public int col;

    void Start () {
        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
        GridLayoutGroup gridLayout = gameObject.GetComponent<GridLayoutGroup>();
        gridLayout.cellSize = new Vector2(rectTransform.rect.width / col, rectTransform.rect.height / row);
    }
	

	void Update () {
		
	}
}
