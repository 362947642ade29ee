using UnityEngine;

public class WheelLoaderStuff : MonoBehaviour
{

    public float vanishY;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Objects that fall below vanishY are destroyed.
        if (transform.position.y < vanishY)
        {
            Destroy(gameObject);
        }
    }

}
