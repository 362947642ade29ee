/*
 * Collects rocks that enter the scoop's trigger: each is parented to the scoop at a random spot
 * and angle, and counted. Dump turns on gravity for every child so the carried rocks fall out,
 * while the count stays for WheelLoader to read.
 */
using UnityEngine;

public class WheelLoaderScoop : MonoBehaviour
{

	public WheelLoader loader;
    public int numberOfRocksCollected;

	// Use this for initialization
	void Start()
    {
        numberOfRocksCollected = 0;
	}

	// Update is called once per frame
	void Update()
    {

	}

    void OnTriggerEnter(Collider other)
    {
        if(other.name == "Rock")
        {
            // Parenting to the scoop makes the rock move with the scoop from then on.
            other.transform.parent = transform;
            // The random x offset spreads rocks across the scoop, and the fixed y and z place them
            // inside it.
            other.transform.localPosition = new Vector3(Random.Range(-0.7f,0.7f),-0.75f,-0.1f);
            other.transform.localRotation = Quaternion.Euler(new Vector3(0,0,Random.Range(-180f,180f)));
            numberOfRocksCollected++;
        }
    }

    public void Dump()
    {
        for(int i = 0;i < transform.childCount;i++)
        {
            // Releases each child, and the count is left unchanged.
            transform.GetChild(i).GetComponent<Rigidbody>().useGravity = true;
        }
    }
}
