/*
 * Lets the player drag one part onto its slot. OnDrag keeps the object under the first touch at
 * its own depth, and the trigger callbacks track which DropTarget it overlaps. OnRelease accepts
 * the drop only when that target's lookingForThisObject equals objectName. It then lowers the
 * manager's totalPartsLeft, shows the target's mesh, turns off its collider and destroys the part,
 * scoring the level when the count reaches zero. Otherwise a TweenPosition moves the part back to
 * where it started.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]

public class SelectableObject : MonoBehaviour
{

    public string objectName;
    public DropTarget currentHitTarget;

    private CarpenterGameManager carpenterGameManager;

    Vector3 startPos;

    TweenPosition tweenPos;

    // Use this for initialization
    void Start()
    {
        carpenterGameManager = Camera.main.GetComponent<CarpenterGameManager>();

        startPos = transform.position;

        tweenPos = GetComponent<TweenPosition>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnDrag()
    {
        Vector2 touchPos = Input.GetTouch(0).position;
        // The z argument is the camera-to-object distance along z, so the returned point lies in
        // the object's own plane.
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, transform.position.z - Camera.main.transform.position.z));

        transform.position = new Vector3(worldPos.x, worldPos.y, transform.position.z);
    }

    public void OnRelease()
    {
        if (currentHitTarget != null && currentHitTarget.lookingForThisObject == objectName)
        {
            carpenterGameManager.totalPartsLeft--;

            currentHitTarget.gameObject.GetComponent<MeshRenderer>().enabled = true;
            currentHitTarget.gameObject.GetComponent<BoxCollider>().enabled = false;

            Destroy(gameObject);

            if (carpenterGameManager.totalPartsLeft == 0)
            {
                StopAllCoroutines();
                carpenterGameManager.SetScore();
            }
        }
        else
        {
            tweenPos.from = transform.position;
            tweenPos.to = startPos;
            tweenPos.PlayForward_FromBeginning();
        }

    }

    public void OnTriggerExit(Collider collision)
    {
        // Only leaving the current target clears it; leaving another overlap keeps it.
        if (collision.gameObject.GetComponent<DropTarget>() == currentHitTarget)
            currentHitTarget = null;
    }

    void OnTriggerEnter(Collider collision)
    {
        // Entering any collider replaces the target, and a collider without a DropTarget sets it
        // to null.
        currentHitTarget = collision.gameObject.GetComponent<DropTarget>();
    }
}
