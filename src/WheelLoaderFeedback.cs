/*
 * The result panel for the wheel loader. Awake hides SAO and Start hides the panel. The Set
 * methods fill the title and body for a win, a crash or an empty scoop, and Show and Hide pass
 * through to the WidgetShowHide panel. RestartWheelLoader reloads the current scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Calnoro.SkillArcade;

public class WheelLoaderFeedback : MonoBehaviour
{

    public WidgetShowHide feedback;
    public Text title;
    public Text body;
    // Use this for initialization
    void Awake()
    {
        SAO.Get().Hide();
    }

    void Start()
    {
        Hide();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetWin(int rocks)
    {
        title.text = "GREAT!";
        // For example, 7 rocks gives "Rocks delivered: 7".
        body.text = "Rocks delivered: " + rocks.ToString();

        CheckForBadge(rocks);
    }
    public void CheckForBadge(int rocks)
    {
        if(rocks>=11)
        {
        }
    }
    public void SetCrash()
    {
        title.text = "YOU CRASHED!";
        body.text = "Better luck next time.";
    }

    public void SetZeroRocks()
    {
        title.text = "NO ROCKS COLLECTED";
        body.text = "Better luck next time.";
    }

    public void Show()
    {

        feedback.Show();

    }

    public void Hide()
    {

        feedback.Hide();

    }

    public void RestartWheelLoader()
    {

        // Reloading by build index rebuilds the whole scene, which resets the scoop count, the
        // lane and the loader speed.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

    }

}
