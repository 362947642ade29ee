/*
 * Runs the practice tests: a menu of puzzle buttons showing best star ratings, rounds of randomly
 * drawn multiple-choice questions, and a score panel. ButtonClick picks a question list and resets
 * the round counters. Each AnswerButtonClick tallies the answer and calls GetNextQuestion, which
 * either shows another question through the ShowQuestion coroutine or, after questionCount
 * answers, calls CalculateStars and shows the score. Best stars per puzzle persist as profile
 * numbers keyed "$" plus the puzzle name; Initialize creates missing ones at 0 so later reads find
 * them. FeedbackData receives both stored and round star counts.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Calnoro.SkillArcade;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class PuzzleController : BaseSceneController 
{
    public WidgetShowHide menu;
    public WidgetShowHide game;
    public WidgetShowHide feedback;
    public Image figure;
    public Text bigText;
    public Text smallText;
    public PuzzleAnswer[] answerButtons;
    public Sprite[] figureSprites;
    public PuzzleButton nsButton;
    public PuzzleButton acButton;
    public PuzzleButton cButton;
    public PuzzleButton paaButton;
    public PuzzleButton arButton;
    public PuzzleButton mcButton;
    public PuzzleButton gButton;
    public PuzzleButton atnButton;
    /// <summary>
    /// Counts the questions shown so far this round; it equals the number in the title after each
    /// draw.
    /// </summary>
    public int questionIndex;
    public int questionCount = 10;
    /// <summary>
    /// Holds indices into the current questions list and is cleared on each ButtonClick, so indices
    /// from a previous puzzle's list never block draws.
    /// </summary>
    public HashSet<int> previousQuestions = new HashSet<int>();
    public int correctCount;
    public int wrongCount;
    /// <summary>
    /// Holds the stars earned in the last finished round, which may be lower than the stored best.
    /// </summary>
    public int currentRoundStars;
    public string currentPuzzleName;
    public Image[] stars;
    public Text scoreValue;
    public Sprite starOnSprite;
    public Sprite starOffSprite;
    public FeedbackData feedbackData;

    public Text title;
    string titleString;
    string questionString;

    /// <summary>
    /// Either one of the data lists or, for AllTogetherNow, a new list merging all seven.
    /// </summary>
    public List<Data.Question> questions = new List<Data.Question>();

    public override void Initialize()
    {
        base.Initialize();

        SAO.Get().Hide();
        feedback.Hide(true);

        string puzzleName = string.Empty;

        puzzleName = "$ConvertingMeasurements";
        // Each puzzle follows the same steps: create the key at 0 if missing, show the stored best
        // on its button, and raise badge flags from it.
        if (!profile.HasValue(puzzleName)) { profile.SetValue(puzzleName, new Yarn.Value(0f)); }
        nsButton.SetStar((int) profile.GetValue(puzzleName).num);
        feedbackData.InitializeStarsForBadge("ConvertingMeasurements", (int)profile.GetValue(puzzleName).num);

        puzzleName = "$ArithmeticComputation";
        if (!profile.HasValue(puzzleName)) { profile.SetValue(puzzleName, new Yarn.Value(0f)); }
        acButton.SetStar((int) profile.GetValue(puzzleName).num);
        feedbackData.InitializeStarsForBadge("ArithmeticComputation", (int)profile.GetValue(puzzleName).num);

        puzzleName = "$Conversions";
        if (!profile.HasValue(puzzleName)) { profile.SetValue(puzzleName, new Yarn.Value(0f)); }
        cButton.SetStar((int) profile.GetValue(puzzleName).num);
        feedbackData.InitializeStarsForBadge("Conversions", (int)profile.GetValue(puzzleName).num);

        puzzleName = "$PerimeterAndArea";
        if (!profile.HasValue(puzzleName)) { profile.SetValue(puzzleName, new Yarn.Value(0f)); }
        paaButton.SetStar((int) profile.GetValue(puzzleName).num);
        feedbackData.InitializeStarsForBadge("PerimeterAndArea", (int)profile.GetValue(puzzleName).num);

        puzzleName = "$ArithmeticReasoning";
        if (!profile.HasValue(puzzleName)) { profile.SetValue(puzzleName, new Yarn.Value(0f)); }
        arButton.SetStar((int) profile.GetValue(puzzleName).num);
        feedbackData.InitializeStarsForBadge("ArithmeticReasoning", (int)profile.GetValue(puzzleName).num);

        puzzleName = "$MechanicalComprehension";
        if (!profile.HasValue(puzzleName)) { profile.SetValue(puzzleName, new Yarn.Value(0f)); }
        mcButton.SetStar((int) profile.GetValue(puzzleName).num);
        feedbackData.InitializeStarsForBadge("MechanicalComprehension", (int)profile.GetValue(puzzleName).num);

        puzzleName = "$Geometry";
        if (!profile.HasValue(puzzleName)) { profile.SetValue(puzzleName, new Yarn.Value(0f)); }
        gButton.SetStar((int) profile.GetValue(puzzleName).num);
        feedbackData.InitializeStarsForBadge("Geometry", (int)profile.GetValue(puzzleName).num);

        puzzleName = "$AllTogetherNow";
        if (!profile.HasValue(puzzleName)) { profile.SetValue(puzzleName, new Yarn.Value(0f)); }
        atnButton.SetStar((int) profile.GetValue(puzzleName).num);
        feedbackData.InitializeStarsForBadge("AllTogetherNow", (int)profile.GetValue(puzzleName).num);
    }

    public void ButtonClick( string puzzleName )
    {
        // seen first practice test
        this.profile.SetValue("$OnePracticeTestTaken", new Yarn.Value(true));

        currentPuzzleName = puzzleName;
        // For example "PerimeterAndArea" splits into Perimeter, And, Area, giving the title prefix
        // "Perimeter And Area : ".
        var words = SplitCamelCase(puzzleName);
        string result = string.Empty;
        foreach (var word in words)
        {
            result += word + " ";
        }

        titleString = result + ": ";
        menu.Hide(true);

        // An unknown name logs an error and keeps the previous questions list.
        switch( puzzleName )
        {
            case "ConvertingMeasurements":
                questions = data.puzzles.NumberSequences;
                break;
            case "ArithmeticComputation":
                questions = data.puzzles.ArithmeticComputation;
                break;
            case "Conversions":
                questions = data.puzzles.Conversions;
                break;
            case "PerimeterAndArea":
                questions = data.puzzles.PerimeterAndArea;
                break;
            case "ArithmeticReasoning":
                questions = data.puzzles.ArithmeticReasoning;
                break;
            case "MechanicalComprehension":
                questions = data.puzzles.MechanicalComprehension;
                break;
            case "Geometry":
                questions = data.puzzles.Geometry;
                break;
            case "AllTogetherNow":
                // A fresh list is built, so adding to it leaves the per-puzzle lists in data
                // unchanged.
                questions = new List<Data.Question>();
                questions.AddRange(data.puzzles.NumberSequences);
                questions.AddRange(data.puzzles.ArithmeticComputation);
                questions.AddRange(data.puzzles.Conversions);
                questions.AddRange(data.puzzles.PerimeterAndArea);
                questions.AddRange(data.puzzles.ArithmeticReasoning);
                questions.AddRange(data.puzzles.MechanicalComprehension);
                questions.AddRange(data.puzzles.Geometry);
                break;
            default:
                Debug.LogError("Unknown puzzle: " + puzzleName);
                break;
        }

        // The round state is reset before the first draw; GetNextQuestion then raises
        // questionIndex to 1.
        questionIndex = 0;
        previousQuestions.Clear();
        wrongCount = correctCount = 0;
        GetNextQuestion();
    }

    public void GetNextQuestion()
    {
        if( questionIndex < questionCount )
        {
            // Tries up to 100 times to avoid a repeat. With fewer distinct questions than
            // questionCount, repeats are allowed instead of looping forever. An empty list makes
            // the questions[nextQuestion] lookup fail.
            int nextQuestion = Random.Range(0, questions.Count);
            for( int i=0; i<100 && previousQuestions.Contains(nextQuestion); ++i )
            {
                nextQuestion = Random.Range(0, questions.Count);
            }

            previousQuestions.Add(nextQuestion);

            questionIndex += 1;
            StartCoroutine(ShowQuestion(questions[nextQuestion]));
            // Built after the increment, so with the default count the first question reads
            // "Question 1 of 10".
            questionString = "Question " + this.questionIndex.ToString() + " of " + this.questionCount;
            this.title.text = titleString + questionString;
        }
        else
        {
            // Reached on the call after the last answer, e.g. the tenth AnswerButtonClick with
            // questionCount 10. CalculateStars must run before ShowFeedback, which reads
            // currentRoundStars.
            CalculateStars();
            // StartCoroutine runs ShowFeedback up to its wait at once, so the menu.Show below
            // takes effect after the score panel is shown.
            StartCoroutine(ShowFeedback());
            game.Hide(true);
            menu.Show(true);
        }
    }

    public IEnumerator ShowFeedback()
    {
        game.Hide(true);
        menu.Hide(true);
        scoreValue.text = correctCount.ToString();
        questionString = "Score";
        this.title.text = titleString + questionString;

        // Fills stars from the left using the round's count, not the stored best, e.g. 2 of 3 lit.
        for (int i = 0; i < this.stars.Length; ++i)
        {
            stars[i].sprite = (i < this.currentRoundStars) ? starOnSprite : starOffSprite;
            
        }
        feedback.Show(true);
        yield return new WaitForSeconds(3f);
    }

    public void HideFeedback()
    {
        feedback.Hide(true);
        titleString = "Practice Tests";
        questionString = string.Empty;
        this.title.text = titleString + questionString;
    }

    public void CalculateStars()
    {
        // With questionCount 10, 10 correct gives 3 stars, 8 or 9 give 2, 5 to 7 give 1, and 0 to
        // 4 give 0. The full-marks test comes first; the 8 and 5 thresholds are fixed whatever
        // questionCount is.
        if (correctCount == questionCount)
        {
            currentRoundStars = 3;
        }
        else if (correctCount >= 8)
        {
            currentRoundStars = 2;
        }
        else if (correctCount >= 5)
        {
            currentRoundStars = 1;
        }
        else
        {
            currentRoundStars = 0;
        }

        string key = "$" + currentPuzzleName;

        // Only a better round overwrites the stored best; e.g. a stored 2 with a round of 1 stays
        // 2. The key exists because Initialize created it.
        if (this.profile.GetValue(key).num < currentRoundStars)
        {
            profile.SetValue(key, new Yarn.Value(currentRoundStars * 1f));
        }

        // SetStars shows the stored best on the menu button, while SetFeedback uses this round's
        // count.
        SetStars();
        feedbackData.SetFeedback(currentPuzzleName, currentRoundStars);

        Profile.Save();
    }

    /// <summary>
    /// Refreshes only the current puzzle's menu button from the stored value.
    /// </summary>
    public void SetStars()
    {
        string key = "$" + currentPuzzleName;
        switch (currentPuzzleName)
        {
            case "ConvertingMeasurements":
                nsButton.SetStar((int)profile.GetValue(key).num);
                break;
            case "ArithmeticComputation":
                acButton.SetStar((int)profile.GetValue(key).num);
                break;
            case "Conversions":
                cButton.SetStar((int)profile.GetValue(key).num);
                break;
            case "PerimeterAndArea":
                paaButton.SetStar((int)profile.GetValue(key).num);
                break;
            case "ArithmeticReasoning":
                arButton.SetStar((int)profile.GetValue(key).num);
                break;
            case "MechanicalComprehension":
                mcButton.SetStar((int)profile.GetValue(key).num);
                break;
            case "Geometry":
                gButton.SetStar((int)profile.GetValue(key).num);
                break;
            case "AllTogetherNow":
                atnButton.SetStar((int)profile.GetValue(key).num);
                break;
            default:
                Debug.LogError("Unknown puzzle: " + currentPuzzleName);
                break;
        }
    }

    public void AnswerButtonClick(int idx)
    {
        // The flag was set by the latest ShowQuestion, which marked only the button at the
        // inserted index as correct.
        if( answerButtons[idx].isCorrect )
        {
            ++correctCount;
        }
        else
        {
            ++wrongCount;
        }

        GetNextQuestion();
    }

    public void BackButtonClick()
    {
        titleString = "Practice Tests";
        questionString = string.Empty;
        this.title.text = titleString + questionString;
        // While a question is visible, Back returns to the menu without ending the round and
        // leaves the counters as they are; otherwise it leaves the scene.
        if (game.isShow)
        {
            game.Hide(true);
            menu.Show(true);
        }
        else
        {
            GoBack(0f);
        }   
    }

    IEnumerator ShowQuestion(Data.Question question)
    {
        // Hides the previous question and waits 0.5 s before refilling the buttons; on the first
        // question the menu is hidden instead.
        if( game.isShow )
        {
            game.Hide(true);
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            menu.Hide(true);
        }

        // Random.Range with int bounds excludes the upper bound, so the correct answer lands at
        // position 0, 1 or 2. Inserting shifts the incorrect answers after it, e.g. incorrect [a,
        // b, c] with idx 1 gives [a, correct, b, c].
        int idx = Random.Range(0, 3);

        List<string> answers = new List<string>();
        answers.AddRange(question.incorrect);
        answers.Insert(idx, question.correct);

        for(int i=0; i<answerButtons.Length; ++i)
        {
            answerButtons[i].Initialize(answers[i], i==idx);
        }

        // A negative figure index means a text-only question shown in the large text; otherwise
        // the index selects a sprite from figureSprites and the question goes in the small text.
        if(question.figure < 0)
        {
            this.figure.gameObject.SetActive(false);
            this.smallText.gameObject.SetActive(false);
            this.bigText.gameObject.SetActive(true);
            this.bigText.text = question.question;
        }
        else
        {
            this.figure.gameObject.SetActive(true);
            this.smallText.gameObject.SetActive(true);
            this.bigText.gameObject.SetActive(false);
            figure.sprite = figureSprites[question.figure];
            smallText.text = question.question;
        }

        game.Show(true);
    }

    public string[] SplitCamelCase(string source)
    {
        // Splits before each capital letter except the first character, without removing any
        // characters.
        return Regex.Split(source, @"(?<!^)(?=[A-Z])");
        
    }
}
