using UnityEngine;

/// <summary>
/// Holds the scene objects for each level, indexed by CarpenterGameManager.currentLevel.
/// </summary>
public class LevelData : MonoBehaviour {

    [System.Serializable]
    public class level
    {
        public GameObject form;
        public GameObject levelParent;
        public GameObject[] pieces;
        public GameObject blueprint;
    }

    /// <summary>
    /// Three levels by default. The Inspector can change the size, and the level loop follows
    /// data.Length.
    /// </summary>
    public level[] data = new level[3];

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
