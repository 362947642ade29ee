/*
 * Holds inspector-configured units, each pairing an origin transform, a prefab and a speed.
 */
using UnityEngine;

public class WheelLoaderGenerator : MonoBehaviour
{

    public Unit[] units;

    // Use this for initialization
    void Start()
    {

    }

    [System.Serializable]
    public class Unit
    {
        public Transform origin;
        public GameObject prefab;
        public float speed;
    }


}
