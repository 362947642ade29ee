/*
 * Serves Yarn's variable storage from the shared Profile, so dialogue reads and writes game
 * progress directly. It can also print every profile entry to a debug text each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Yarn;
using Yarn.Unity;

public class DialogueValueController : Yarn.Unity.VariableStorageBehaviour
{
    public BaseSceneController sceneController;

    [Header("Optional debugging tools")]
    public Text debugTextView;

    private void Awake()
    {
        ResetToDefaults();
    }

    /// <summary>
    /// Clear does nothing, so resetting to defaults leaves all profile values in place.
    /// </summary>
    public override void ResetToDefaults()
    {
        Clear();
    }

    /// <summary>
    /// Writes go straight to the Profile singleton, and nothing is cached here.
    /// </summary>
    public override void SetValue(string variableName, Yarn.Value value)
    {
        Profile.Get().SetValue(variableName, value);
    }

    public override Yarn.Value GetValue(string variableName)
    {
        // Profile values are converted to Yarn values on every read.
        return Profile.Get().GetValue(variableName).ToYarn();
    }

    public override void Clear()
    {
    }

    /// <summary>
    /// When a debug text is assigned, the full profile listing is rebuilt each frame, one "key =
    /// value;" line per entry.
    /// </summary>
    private void Update()
    {
        if (debugTextView != null)
        {
            System.Text.StringBuilder debugStringBuilder = new System.Text.StringBuilder();

            foreach (KeyValuePair<string, Profile.Value> kvp in Profile.Get().map)
            {
                debugStringBuilder.AppendLine(kvp.Key + " = " + kvp.Value.GetString() + ";");
            }

            debugTextView.text = debugStringBuilder.ToString();
        }
    }

    /// <summary>
    /// Name, text value and Yarn type of one variable, as an inspector-editable record.
    /// </summary>
    [System.Serializable]
    public class DefaultVariable
    {
        public string name;
        public string value;
        public Value.Type type;
    }
}
