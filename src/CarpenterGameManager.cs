/*
 * Runs the level sequence of the plan-reading game. StartLevel sizes both part counters from the
 * current LevelData entry, shows that level's form and parent, and starts the plan timer at 4
 * seconds. GameTimer calls PlayPlanTweenPosition when a plan countdown starts and SetScore when
 * the main countdown ends. SelectableObject lowers totalPartsLeft and also calls SetScore when it
 * reaches zero. ScoreController then calls StartNextLevel, which hides the finished level and
 * either moves on or opens the final feedback.
 */
using Calnoro.SkillArcade;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class CarpenterGameManager : MonoBehaviour
{
    public int currentLevel;

    public LevelData levelData;

    public GameTimer planTimer;
    public GameTimer gameTimer;

    public int totalParts;
    public int totalPartsLeft;

    public ScoreController scorePanel;
    public FinalScoreController finalScoreController;

    public void Awake()
    {
        SAO.Get().Hide();
    }

    // Use this for initialization
    void Start()
    {

    }

    public void PlayPlanTweenPosition()
    {
        levelData.data[currentLevel].blueprint.GetComponent<TweenPosition>().PlayForward_FromBeginning();
    }

    public void StartLevel()
    {
        // Both counters start at the piece count, and ScoreController reports their difference as
        // correct parts: with 5 pieces and 1 left, it shows 4.
        totalParts = totalPartsLeft = levelData.data[currentLevel].pieces.Length;

        InitializeTimer();

        levelData.data[currentLevel].form.SetActive(true);
        levelData.data[currentLevel].levelParent.SetActive(true);

        planTimer.StartTimer(4);
    }

    public void InitializeTimer()
    {
        planTimer.GetComponentInParent<CanvasGroup>().alpha = 1;
        gameTimer.GetComponentInParent<CanvasGroup>().alpha = 0;
    }

    public void StartGameTimer()
    {
        gameTimer.PlayTweenForward();

        gameTimer.StartTimer(15);
    }

    public void StartNextLevel()
    {
        levelData.data[currentLevel].form.SetActive(false);
        levelData.data[currentLevel].levelParent.SetActive(false);

        // With three levels the index goes 0, 1, 2; finishing level 2 leaves currentLevel at 2 and
        // shows the final feedback instead.
        if (currentLevel < levelData.data.Length - 1)
        {
            currentLevel++;

            StartLevel();
        }
        else
        {
            Debug.Log("Game Over!");

            finalScoreController.SetFeedbackPanel();
        }
    }

    public void SetScore()
    {
        // Turning off every EventTrigger under the level parent stops that level from taking more
        // trigger input while the score is shown.
        foreach (UnityEngine.EventSystems.EventTrigger trigger in levelData.data[currentLevel].levelParent.GetComponentsInChildren<UnityEngine.EventSystems.EventTrigger>())
            trigger.enabled = false;

        gameTimer.StopTimer();

        scorePanel.SetScore();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
