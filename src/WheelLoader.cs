/*
 * Drives the wheel loader run. Update moves the object along its right axis by _speed each frame.
 * MoveStart plays the start animation, ramps _speed up to speed and sets isReady, and only then do
 * lane changes and scooping respond. Lanes are the pos transforms indexed by currentPos, and
 * MoveRoutine blends the loader between them along curve. A stopper trigger slows the loader to a
 * halt, dumps the scoop and reports the rock count. An obstacle trigger stops it at once and
 * reports a crash. Both endings store a $StartNode and leave the scene.
 */
using UnityEngine;
using System.Collections;

public class WheelLoader : MonoBehaviour
{
    public WheelLoaderController controller;
    public WheelLoaderScoop scoop;
    public WheelLoaderFeedback feedback;

    public Transform loader;
    public Animator loaderAnim;

    public Transform[] pos;

    public AnimationCurve curve;

    /// <summary>
    /// Index into pos of the lane the loader is in. Its starting value must be a valid index.
    /// </summary>
    public int currentPos = 1;

    public float switchTime = 1f;

    public float speed = 0.1f;
    public float stopDistance;

    /// <summary>
    /// Distance added per frame, not per second. It is not scaled by deltaTime, so the travel rate
    /// depends on the frame rate.
    /// </summary>
    private float _speed;

    public bool isReady;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.localPosition += transform.right * _speed;

    }

    public void StopperTrigger()
    {
        // Clearing isReady blocks further moves and scoops. StopAllCoroutines cancels any lane
        // change or speed ramp still running.
        isReady = false;
        StopAllCoroutines();
        StartCoroutine(StopRoutine());
    }

    public void ObstacleTrigger()
    {
        isReady = false;
        StopAllCoroutines();
        // A crash stops the loader on the spot, with no deceleration.
        _speed = 0;
        feedback.SetCrash();
        feedback.Show();
        StartCoroutine(Crash());
    }

    IEnumerator Crash()
    {
        yield return new WaitForSeconds(3f);
        feedback.Hide();
        controller.profile.SetValue("$StartNode", new Yarn.Value("OperatorShannon2A2"));
        controller.GoBack(0f);
    }

    public void MoveDown()
    {
        if (isReady)
        {
            // Bounds check before the pre-decrement. For example, currentPos 1 moves to pos[0],
            // and at 0 nothing happens. MoveUp stops at pos.Length - 1 the same way.
            if (currentPos > 0)
            {
                // Cancelling a lane change still in progress lets the new move start from wherever
                // the loader currently is.
                StopAllCoroutines();
                StartCoroutine(MoveRoutine(pos[--currentPos]));
            }
        }
        
    }

    public void MoveUp()
    {
        if (isReady)
        {
            if (currentPos < pos.Length - 1)
            {
                StopAllCoroutines();
                StartCoroutine(MoveRoutine(pos[++currentPos]));
            }
        }



    }

    public void MoveStart()
    {
        StopAllCoroutines();
        StartCoroutine(MoveStartRoutine());
    }

    public void Scoop()
    {
        if (isReady)
        {
            loaderAnim.SetTrigger("scoop");
        }
    }


    IEnumerator MoveRoutine(Transform to)
    {

        // The start is captured fresh on each call, so an interrupted move continues smoothly from
        // the loader's current place.
        Vector3 startPos = loader.localPosition;
        float t = 0f;
        while (t < switchTime)
        {

            // The curve maps elapsed time to a 0..1 blend from the start to the target lane; the
            // last frame may stop just short of 1, so the end is set after the loop.
            loader.localPosition = (curve.Evaluate(t / switchTime)) * (to.localPosition - startPos) + startPos;
            t += Time.deltaTime;
            yield return null;
        }
        loader.localPosition = (curve.Evaluate(1f)) * (to.localPosition - startPos) + startPos;

    }

    IEnumerator MoveStartRoutine()
    {
        loaderAnim.SetTrigger("start");
        // Waits 1.1 seconds for the start animation before the loader gains speed.
        yield return new WaitForSeconds(1.1f);

        // _speed grows by Time.deltaTime each frame until it reaches speed, so the loader ramps up
        // over time.
        while (_speed < speed)
        {
            // For example, with speed 0.1 at 60 fps (deltaTime about 0.0167), _speed reaches
            // 0.1002 after six frames. It may end slightly above speed.
            _speed += Time.deltaTime;
            yield return null;
        }
        // Input is accepted only once the ramp has finished.
        isReady = true;
    }

    IEnumerator StopRoutine()
    {
        Vector3 startPos = transform.position;
        while (Vector3.Distance(startPos, transform.position) < stopDistance)
        {
            // The factor falls from 1.382 at the start to 0.882 halfway and toward 0.382 near
            // stopDistance. The added 0.382 keeps _speed above zero, so the distance keeps growing
            // and the loop ends.
            _speed = (1 - Vector3.Distance(startPos, transform.position) / stopDistance + 0.382f) * speed;
            yield return null;
        }
        _speed = 0f;
        loaderAnim.SetTrigger("dump");
        // The 0.2-second pause lets the dump animation begin before the rocks are released, and
        // the next 1.5 seconds let them fall before the count is read.
        yield return new WaitForSeconds(0.2f);
        scoop.Dump();
        yield return new WaitForSeconds(1.5f);
        // Zero rocks sends the same node as a crash, and any positive count wins. The count is
        // only ever incremented, so these two branches cover every case.
        if (scoop.numberOfRocksCollected == 0)
        {
            feedback.SetZeroRocks();
            feedback.Show();

            yield return new WaitForSeconds(3f);
            feedback.Hide();
            controller.profile.SetValue("$StartNode", new Yarn.Value("OperatorShannon2A2"));
            controller.GoBack(0f);
        }
        else if (scoop.numberOfRocksCollected > 0)
        {
            feedback.SetWin(scoop.numberOfRocksCollected);
            feedback.Show();
            yield return new WaitForSeconds(3f);
            feedback.Hide();
            controller.profile.SetValue("$StartNode", new Yarn.Value("OperatorShannon2A1"));
            controller.GoBack(0f);
        }

    }
}
