/*
 * Turns the form model in 90-degree steps about Y, from the left and right buttons, the arrow keys
 * or a horizontal drag. Each turn locks both buttons and plays the TweenRotation from the current
 * angles. The buttons stay locked until SetInteractToTrue is called, and GameTimer toggles the
 * same buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class Form : MonoBehaviour
{
    private Vector3 startPos;
    private Vector3 endPos;

    private TweenRotation formRotation;

    public Button left;
    public Button right;

    // Use this for initialization
    void Start()
    {
        formRotation = GetComponent<TweenRotation>();
    }

    // Update is called once per frame
    void Update()
    {
        // The keys obey the buttons' lock, as the buttons do.
        if (Input.GetKeyDown(KeyCode.RightArrow) && right.interactable)
        {
            SubtractRotation();
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow) && left.interactable)
        {
            AddRotation();
        }
    }

    public void SetInteractToTrue()
    {
        left.interactable = right.interactable = true;
    }

    public void SetInteractToFalse()
    {
        left.interactable = right.interactable = false;
    }

    public void AddRotation()
    {
        SetInteractToFalse();

        // From and to are rebuilt from the live rotation each time, so turns add up: 0, then 90,
        // then 180 degrees.
        formRotation.from = transform.rotation.eulerAngles;
        formRotation.to = transform.rotation.eulerAngles + new Vector3(0, 90, 0);

        formRotation.PlayForward_FromBeginning();
    }

    public void SubtractRotation()
    {
        SetInteractToFalse();

        formRotation.from = transform.rotation.eulerAngles;
        formRotation.to = transform.rotation.eulerAngles - new Vector3(0, 90, 0);

        formRotation.PlayForward_FromBeginning();
    }

    public void OnDragBegin()
    {
        startPos = Input.GetTouch(0).position;
    }

    public void OnDragEnd()
    {
        endPos = Input.GetTouch(0).position;

        // A drag that ends left of its start adds 90 degrees; any other end, including no
        // movement, subtracts 90.
        if (startPos.x - endPos.x > 0)
            AddRotation();
        else
            SubtractRotation();
    }
}
