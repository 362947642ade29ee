/*
 * Shows each level's result and builds the final score. SetScore writes the correct and total part
 * counts from CarpenterGameManager. After one second it locks the rotate buttons, shows the panel
 * and enables the next button. Pressing next adds one to finalScore only if no parts were left,
 * hides the panel and, 0.2 seconds later, asks the manager for the next level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScoreController : MonoBehaviour
{

    public CarpenterGameManager carpenterGameManager;

    public Text correctParts;
    public Text totalParts;

    WidgetShowHide scorePanel;

    public Image nextButton;

    public int finalScore;

    public GameTimer gameTimer;

    // Use this for initialization
    void Start()
    {
        scorePanel = GetComponent<WidgetShowHide>();

        scorePanel.Hide(true);

        nextButton.raycastTarget = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetScore()
    {
        correctParts.text = (carpenterGameManager.totalParts - carpenterGameManager.totalPartsLeft).ToString();
        totalParts.text = (carpenterGameManager.totalParts).ToString();

        // Stopping any pending ShowScore means that two SetScore calls close together show the
        // panel only once.
        StopAllCoroutines();

        StartCoroutine(ShowScore());
    }

    IEnumerator ShowScore()
    {
        yield return new WaitForSeconds(1);

        gameTimer.SetButtonsInteractable(false);

        scorePanel.Show(true);

        nextButton.raycastTarget = true;
    }

    public void OnNextButtonClick() // Called on Score UI "Next" button click event
    {
        if (carpenterGameManager.totalPartsLeft == 0)
        {
            finalScore += 1;
        }

        scorePanel.Hide(true);
        nextButton.raycastTarget = false;

        StartCoroutine(LoadLevel());
    }

    IEnumerator LoadLevel()
    {
        yield return new WaitForSeconds(0.2f);

        carpenterGameManager.StartNextLevel();
    }

    public void RestartReadingAPlan()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
