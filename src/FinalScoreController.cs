/*
 * Shows the end-of-game feedback panel. SetFeedbackPanel copies ScoreController.finalScore, writes
 * it out, picks a title and message by score band, shows the panel and turns on the next button's
 * raycasts. The next button then passes control to ReadingAPlanController.SetConversation. Start
 * hides the panel, so SetFeedbackPanel has to run after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalScoreController : MonoBehaviour
{

    public ScoreController scoreController;
    public ReadingAPlanController gameController;

    WidgetShowHide totalScorePanel;

    public Text feedbackTitle;
    public Text feedbackText;

    public Text finalScore;

    public Image nextButton;

    int totalScore;

    string finalTitle;
    string finalText;

    // Use this for initialization
    void Start()
    {
        totalScorePanel = GetComponent<WidgetShowHide>();
        totalScorePanel.Hide(true);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetFeedbackPanel()
    {
        totalScore = scoreController.finalScore;

        finalScore.text = totalScore.ToString();

        SetText();

        totalScorePanel.Show(true);

        CheckForBadge();
    }

    public void CheckForBadge()
    {
        if (totalScore == 3)
        {
        }
    }

    public void SetText()
    {
        // 0-1 => NOT QUITE
        // 2 => GOOD JOB
        // 3 => GREAT JOB

        if (totalScore <= 1)
        {
            finalTitle = "NOT QUITE.";
            finalText = "Don't give up!";
        }
        else if (totalScore == 2)
        {
            finalTitle = "GOOD JOB!";
            finalText = "Keep it up!";
        }
        else if (totalScore == 3)
        {
            finalTitle = "GREAT JOB!";
            finalText = "You nailed it!";
        }

        // A score above 3 matches no band, so finalTitle and finalText keep their earlier values,
        // which are null on the first call.
        feedbackTitle.text = finalTitle;
        feedbackText.text = finalText;

        // The next button only takes clicks once the feedback text has been written.
        nextButton.raycastTarget = true;
    }

    public void OnNextButtonClick()
    {
        gameController.SetConversation();
    }
}
