/*
 * Spawns one prefab, chosen by name from an inspector list, as a child of this object.
 */
using UnityEngine;

public class DialoguePrefabLoader : MonoBehaviour
{
    public GameObject[] prefabs;

    void Start()
    {
    }

    void Update()
    {
    }

    public void Initialize(string name)
    {
        // The first prefab whose asset name matches exactly is used, and the others are ignored.
        foreach(GameObject prefab in prefabs)
        {
            if (prefab.name == name)
            {
                // worldPositionStays false keeps the prefab's local position, rotation and scale
                // under this parent.
                Instantiate(prefab, transform, false);
                return;
            }
        }

        Debug.LogError("Prefab not found: " + name);

    }
}
