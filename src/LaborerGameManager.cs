using UnityEngine;

// Placeholder until the route game is written (its own issue).
public class LaborerGameManager : MonoBehaviour
{
    public bool canInteract;
    public int roadMissedCount;
    public void GridHit(int x, int y, Tile tile) { }
    public void OnPlanFinished() { }
    public void OnLevelFinished() { }
}
