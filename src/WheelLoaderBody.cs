/*
 * Passes the loader's trigger hits to WheelLoader according to the exact name of the collider it
 * enters. Both checks run on every hit.
 */
using UnityEngine;

public class WheelLoaderBody : MonoBehaviour
{

    public WheelLoader loader;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if(other.name == "Stopper")
        {
            loader.StopperTrigger();
        }
        if(other.name == "Obstacle")
        {
            // Turning off its own box collider means one obstacle hit ends the run and later
            // overlaps cause no further triggers.
            GetComponent<BoxCollider>().enabled = false;
            loader.ObstacleTrigger();
            other.GetComponent<WheelLoaderObstacle>().Show();
        }
    }
}
