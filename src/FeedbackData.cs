/*
 * Holds per-puzzle feedback text and badge star flags, and turns a finished round's star count
 * into a message on a UI Text, badge flags and an outgoing score event. SetFeedback is the entry
 * point: it picks the text, then calls InitializeStarsForBadge and SendScoreEvents in that order
 * with the same name and count. The Feedback entries in data are shared state. Their twoStar and
 * threeStar flags are only ever raised, never cleared, so they record the best result seen since
 * the component loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using Calnoro.SkillArcade;

public class FeedbackData : MonoBehaviour
{
    /// <summary>
    /// One entry per puzzle, matched by exact puzzleName; feedback0 to feedback3 are the messages
    /// for zero to three stars.
    /// </summary>
    [System.Serializable]
    public class Feedback
    {
        public string puzzleName;
        public string feedback0;
        public string feedback1;
        public string feedback2;
        public string feedback3;
        public bool twoStar;
        public bool threeStar;

    }

    public Text feedback;
    public FeedbackData.Feedback[] data = new FeedbackData.Feedback[8];

    /// <summary>
    /// Maps a star count to the matching message field; any count outside 0 to 3 yields null.
    /// </summary>
    public string GetStringFromStars(FeedbackData.Feedback f, int stars)
    {
        if( stars == 0 ) return f.feedback0;
        if( stars == 1 ) return f.feedback1;
        if( stars == 2 ) return f.feedback2;
        if( stars == 3 ) return f.feedback3;
        else return null;
    }

    public void SetFeedback(string puzzleName, int stars)
    {
        // Two puzzles override the table with fixed formula hints at one star; every other name
        // and count falls through to the lookup in data.
        if( puzzleName == "PerimeterAndArea" && stars == 1 )
        {
            feedback.text = "Perimeter = the sum of all sides" + System.Environment.NewLine + "Area = length x width";
        }
        else if( puzzleName == "Geometry" && stars == 1 )
        {
            feedback.text = "Volume = length x width x height" + System.Environment.NewLine + "Circumference = 2 x radius x pi (where pi is equal to 3.14)";
        }
        else
        {
            // Every matching entry overwrites the text, so with duplicate names the last one wins;
            // with no match the previous text stays on screen.
            foreach (FeedbackData.Feedback entry in data)
            {
                if (entry.puzzleName == puzzleName)
                {
                    feedback.text = this.GetStringFromStars(entry, stars);
                }
            }
        }

        InitializeStarsForBadge(puzzleName, stars);
        SendScoreEvents(puzzleName, stars);
    }

    public void InitializeStarsForBadge(string puzzleName, int stars)
    {
        foreach (FeedbackData.Feedback entry in data)
        {
            if (entry.puzzleName == puzzleName)
            {
                // Three stars raises both flags, so a three-star result also counts for the
                // two-star badge; 0 or 1 star changes nothing.
                if (stars == 3)
                {
                    entry.threeStar = true;
                    entry.twoStar = true;
                }
                else if (stars == 2)
                {
                    entry.twoStar = true;
                }
            }
        }
    }

    /// <summary>
    /// Each known puzzle name sends its own event with the star count as a string, e.g. Geometry at
    /// 2 stars sends "geometryHighScoreChange" with "2"; AllTogetherNow and unknown names send
    /// nothing.
    /// </summary>
    public void SendScoreEvents(string puzzleName, int stars)
    {
        if (puzzleName == "ConvertingMeasurements")
        {
            Debug.Log("NumberSequenceHighScoreEvent " + stars);
            SAO.Get().SendEvent("numberSequencesHighScoreChange", stars.ToString());             
        }

        if (puzzleName == "ArithmeticComputation")
        {
            Debug.Log("ArithmeticComputationHighScoreEvent " + stars);
            SAO.Get().SendEvent("arithmeticComputationHighScoreChange", stars.ToString());
        }
            
        if (puzzleName == "Conversions")
        {
            Debug.Log("ConversionsHighScoreEvent " + stars);
            SAO.Get().SendEvent("conversionsHighScoreChange", stars.ToString());
        }

        if (puzzleName == "PerimeterAndArea")
        {
            Debug.Log("PerimeterHighScoreEvent " + stars);
            SAO.Get().SendEvent("perimeterAndAreaHighScoreChange", stars.ToString());
        }
            
        if (puzzleName == "ArithmeticReasoning")
        {
            Debug.Log("ArithmaticReasoningHighScoreEvent " + stars);
            SAO.Get().SendEvent("arithmeticReasoningHighScoreChange", stars.ToString()); 
        }
             
        if (puzzleName == "MechanicalComprehension")
        {
            Debug.Log("MechanicalComprehensionHighScoreEvent " + stars);
            SAO.Get().SendEvent("mechanicalComprehensionHighScoreChange", stars.ToString());
        }
            
        if (puzzleName == "Geometry")
        {
            Debug.Log("GeometryHighScoreEvent " + stars);
            SAO.Get().SendEvent("geometryHighScoreChange", stars.ToString());
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
