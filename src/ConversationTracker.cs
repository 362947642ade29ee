/*
 * Fills a status screen with each character's conversation completion read from the profile, and
 * lets one character's panel close all the others. On Initialize it starts a coroutine that sets
 * ConversationComplete on every CharacterStatus in the array. Each CharacterStatus calls
 * TurnOffAllInfoPanel when clicked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Yarn;
using Yarn.Unity;

public class ConversationTracker : BaseSceneController
{
    /// <summary>
    /// Assigned in the inspector; both loops below walk this array.
    /// </summary>
    public CharacterStatus[] characters;

    public override void Initialize()
    {
        base.Initialize();
        StartCoroutine(SetConvoTracker());
    }

    void Update()
    {
    }

    public void TurnOffAllInfoPanel()
    {
        // Calls OnClose on every entry, which also resets each background to white or grey.
        foreach (CharacterStatus character in characters)
        {
            character.OnClose();
        }
    }

    public IEnumerator SetConvoTracker()
    {
        // Waits one frame before touching the characters, so the setters run after the frame in
        // which Initialize was called.
        yield return null;

        foreach (CharacterStatus character in characters)
        {
            // The match uses the GameObject name, not the characterName field, and a missing
            // profile key counts as incomplete.
            if (character.name == "John")
                character.ConversationComplete = profile.HasValue("$IsJohnComplete") ? profile.GetValue("$IsJohnComplete").b : false;

            // This name is always marked complete without reading the profile. Names matching no
            // case keep their current flag.
            if (character.name == "Jan")
                character.ConversationComplete = true;

            if (character.name == "Manuel")
                character.ConversationComplete = profile.HasValue("$IsManuelComplete") ? profile.GetValue("$IsManuelComplete").b : false;

            if (character.name == "Fred")
                character.ConversationComplete = profile.HasValue("$IsFredComplete") ? profile.GetValue("$IsFredComplete").b : false;

            if (character.name == "Maria")
                character.ConversationComplete = profile.HasValue("$IsMariaComplete") ? profile.GetValue("$IsMariaComplete").b : false;

            if (character.name == "Lisa")
                character.ConversationComplete = profile.HasValue("$IsLisaComplete") ? profile.GetValue("$IsLisaComplete").b : false;
        }
    }
}
