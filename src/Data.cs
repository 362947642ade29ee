/*
 * Holds catalogue data loaded once from a JSON resource: application, game and information items
 * plus puzzle question lists. Get lazily loads the shared instance, and GetItem looks up an item
 * by type name and id.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Data
{
    /// <summary>
    /// Shared instance; it stays null until Get succeeds in loading the file.
    /// </summary>
    public static Data instance = null;

    [System.Serializable]
    public class Item
    {
        public string id;
        public string name;
        public string type;
        public string description;
        public string url;
        public string url2;
        public string image;
        public bool isNew;
        /// <summary>
        /// Items start locked unless the data sets otherwise.
        /// </summary>
        public bool isLocked = true;
        public string action;
    }

    [System.Serializable]
    public class Puzzle
    {
        public List<Question> NumberSequences;
        public List<Question> ArithmeticComputation;
        public List<Question> Conversions;
        public List<Question> PerimeterAndArea;
        public List<Question> ArithmeticReasoning;
        public List<Question> MechanicalComprehension;
        public List<Question> Geometry;
    }

    [System.Serializable]
    public class Question
    {
        public int index;
        public string type;
        public string question;
        public string correct;
        public string[] incorrect;
        public int figure;
    }

    public List<Item> applications = new List<Item>();
    public List<Item> games = new List<Item>();
    public List<Item> informations = new List<Item>();
    public Puzzle puzzles;

    public Item GetItem(string type, string id)
    {
        List<Item> list = null;
        // The type must equal one of the three ProfileApplication, ProfileGame or
        // ProfileInformation constants; case labels need compile-time constants, which these are.
        switch (type)
        {
            case Constant.ProfileApplication:
                list = applications;
                break;
            case Constant.ProfileGame:
                list = games;
                break;
            case Constant.ProfileInformation:
                list = informations;
                break;
            // Unknown types log and return null, so callers must handle a null item.
            default:
                Debug.LogError("Unknown item type: " + type);
                return null;
        }
        // Linear search returning the first match, so with duplicate ids only the earliest item is
        // found; a missing id also yields null.
        foreach (Item item in list)
        {
            if (item.id == id) return item;
        }
        Debug.LogError("Item not found: " + type + " " + id);
        return null;
    }

    public static Data Get()
    {
        // If the resource is missing, Load leaves instance null, Get returns null, and each later
        // call tries loading again.
        if (instance == null) Load();
        return instance;
    }

    static void Load()
    {
        TextAsset asset = Resources.Load<TextAsset>(Constant.Data_File_Path);
        // JsonUtility maps JSON field names to these public fields, so JSON keys must match them
        // exactly.
        if (asset != null) instance = JsonUtility.FromJson<Data>(asset.text);
        else Debug.LogError("Load data file error: file not found");
    }
}
