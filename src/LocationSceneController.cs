/*
 * Runs a location scene whose character buttons lead into dialogue. Initialize unlocks the trailer
 * computer if every conversation is already done, starts a staggered button reveal, loads and
 * shows SAO, marks characters complete from their conversation counters, derives the all-complete
 * flags, and saves. On the ConstructionMap scene it also rebuilds the scene loader's stack.
 * CharacterClick stops the reveal, hides the buttons and picks a Yarn start node from the
 * character's counter.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using Calnoro.SkillArcade;

public class LocationSceneController : BaseSceneController
{
    public string location;
    public LocationButton[] characterButtons;

    public override void Initialize()
    {
        base.Initialize();
        // Runs before CheckCharacterConversationComplete, so it reads $AllConversationComplete as
        // saved on an earlier visit; completion reached in this call unlocks the computer only on
        // the next Initialize.
        CheckComputerUnlock();
        // Stops a reveal still running from an earlier Initialize so two ShowButtons coroutines
        // never interleave.
        this.StopAllCoroutines();
        StartCoroutine(ShowButtons());

        this.GetComponent<Calnoro.SkillArcade.SAOLoader>().Load();
        CheckCharacterConversationComplete();
        Profile.Save();
        SAO.Get().Show();
        ResetSceneLoaderStack();
    }

    /// <summary>
    /// Inserting at index 0 twice leaves the list as ConstructionMap first, then Map; other scenes
    /// keep their stack untouched.
    /// </summary>
    public void ResetSceneLoaderStack() {
        if (SceneManager.GetActiveScene().name == "ConstructionMap") {
            SceneLoader.Get().scenes.Clear();
            SceneLoader.Get().scenes.Insert(0, "Map");
            SceneLoader.Get().scenes.Insert(0, "ConstructionMap");
        }
    }

    public void CheckComputerUnlock()
    {
        string unlockString = "$TrailerComputer";
        // Runs only while the computer has no conversation counter, so the unlock happens once;
        // the counter starts at 1 and the new-conversation flag marks it for the button icons.
        if (!this.profile.HasValue(unlockString + "Conversation"))
        {
            if (this.profile.HasValue("$AllConversationComplete") && this.profile.GetValue("$AllConversationComplete").b)
            {
                this.profile.SetValue(unlockString + "Conversation", new Yarn.Value(1f));
                this.profile.SetValue(unlockString + "NewConversation", new Yarn.Value(true));
            }
        }
    }

    /// <summary>
    /// A character is complete when its counter at this location equals the final value: 2 for
    /// most, 3 for Lisa. Equality is exact, so a counter of 3 for John sets nothing. Flags are only
    /// ever set true here, never cleared.
    /// </summary>
    public void CheckCharacterConversationComplete() {
        if (this.location == "Construction") {
            if (this.profile.HasValue("$ConstructionJohnConversation")) {
                int johnConversationNumber = (int) this.profile.GetValue("$ConstructionJohnConversation").num;
                if( johnConversationNumber == 2) {
                    this.profile.SetValue("$IsJohnComplete", new Yarn.Value(true));
                }
            }

            if (this.profile.HasValue("$ConstructionManuelConversation")) {
                int manuelConversationNumber = (int) this.profile.GetValue("$ConstructionManuelConversation").num;
                if (manuelConversationNumber == 2) {
                    this.profile.SetValue("$IsManuelComplete", new Yarn.Value(true));
                }
            }
        }

        if (this.location == "Office") {
            if (this.profile.HasValue("$OfficeFredConversation")) {
                int fredConversationNumber = (int) this.profile.GetValue("$OfficeFredConversation").num;
                if (fredConversationNumber == 2) {
                    this.profile.SetValue("$IsFredComplete", new Yarn.Value(true));
                }
            }

            if (this.profile.HasValue("$OfficeMariaConversation")) {
                int mariaConversationNumber = (int) this.profile.GetValue("$OfficeMariaConversation").num;
                if (mariaConversationNumber == 2) {
                    this.profile.SetValue("$IsMariaComplete", new Yarn.Value(true));
                }
            }
        }

        if (this.location == "Trailer") {
            if (this.profile.HasValue("$TrailerLisaConversation")) {
                int lisaConversationNumber = (int) this.profile.GetValue("$TrailerLisaConversation").num;
                if (lisaConversationNumber == 3) {
                    this.profile.SetValue("$IsLisaComplete", new Yarn.Value(true));
                }
            }

            if (this.profile.HasValue("$TrailerJanConversation")) {
                int janConversationNumber = (int) this.profile.GetValue("$TrailerJanConversation").num;
                if (janConversationNumber == 2) {
                    this.profile.SetValue("$IsJanComplete", new Yarn.Value(true));
                }
            }
        }

        // Saves the flags, then CheckForBadges reads them back in the same call and saves again.
        Profile.Save();
        CheckForBadges();
    }

    public void CheckForBadges() {
        bool isAllComplete = false;
        bool isJohnComplete = this.profile.HasValue("$IsJohnComplete") ? this.profile.GetValue("$IsJohnComplete").b : false;
        bool isManuelComplete = this.profile.HasValue("$IsManuelComplete") ? this.profile.GetValue("$IsManuelComplete").b : false;
        bool isFredComplete = this.profile.HasValue("$IsFredComplete") ? this.profile.GetValue("$IsFredComplete").b : false;
        bool isMariaComplete = this.profile.HasValue("$IsMariaComplete") ? this.profile.GetValue("$IsMariaComplete").b : false;
        bool isLisaComplete = this.profile.HasValue("$IsLisaComplete") ? this.profile.GetValue("$IsLisaComplete").b : false;
        bool isJanComplete = this.profile.HasValue("$IsJanComplete") ? this.profile.GetValue("$IsJanComplete").b : false;

        // Both following blocks need John as well, so completion means Manuel, Fred, Maria, Lisa
        // and John all flagged.
        if (isManuelComplete && isFredComplete && isMariaComplete && isLisaComplete) {
            isAllComplete = true;
        }

        if (isAllComplete && isJohnComplete) {
            this.profile.SetValue("$OnlyJanLeft", new Yarn.Value(true));
        }

        // The condition is rechecked on every Initialize, so once it holds the event is sent to
        // SAO again on each visit.
        if (isAllComplete && isJohnComplete) {
            SAO.Get().SendEvent("futureConstructionManagerCompletedChange", "true");
            this.profile.SetValue("$AllConversationComplete", new Yarn.Value(true));
        }

        Profile.Save();
    }

    public void CharacterClick(string character)
    {
        HideButtons();
        this.profile.SetValue("$Character", new Yarn.Value(character));

        // Keys come from the profile's $Location, while the scene name below uses the location
        // field.
        string conversationString = "$" + this.profile.GetValue("$Location").str + character + "Conversation";
        // The counter is read without a HasValue check, so it must exist, as it does for any
        // enabled button. For Construction, John and a counter of 2 the node is
        // "ConstructionJohn2".
        this.profile.SetValue("$StartNode", new Yarn.Value(this.profile.GetValue("$Location").str + character + this.profile.GetValue(conversationString).num));
        GoToScene(this.location + "Dialogue");
    }

    public void ComputerClick()
    {
        GoToScene("Puzzle", 0.5f);
    }

    public void GoBackToMap()
    {
        GoToScene("Map", 0.5f);
    }

    /// <summary>
    /// Shrinks every button to zero scale and initializes it. After 0.5 s it reveals important
    /// buttons one per 0.1 s, waits 0.75 s, then reveals the rest the same way; disabled buttons
    /// stay at zero scale. With two important and three other buttons, the last appears at 0.5 +
    /// 0.2 + 0.75 + 0.2 = 1.65 s.
    /// </summary>
    IEnumerator ShowButtons()
    {
        List<LocationButton> importantButtons = new List<LocationButton>();
        List<LocationButton> nonImportantButtons = new List<LocationButton>();
        foreach (LocationButton b in characterButtons)
        {
            b.transform.localScale = Vector3.zero;
            b.Initialize();
            if (b.isEnabled)
            {
                if (b.isImportant)
                {
                    importantButtons.Add(b);
                }
                else
                {
                    nonImportantButtons.Add(b);
                }
            }
        }

        yield return new WaitForSeconds(0.5f);

        foreach(LocationButton button in importantButtons)
        {
            button.transform.localScale = Vector3.one;
            button.Show();
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.75f);

        foreach(LocationButton button in nonImportantButtons)
        {
            button.transform.localScale = Vector3.one;
            button.ShowNotImportant();
            yield return new WaitForSeconds(0.1f);
        }
    }

    void HideButtons()
    {
        // Stopping the reveal first keeps it from showing buttons again after they are hidden.
        this.StopAllCoroutines();
        foreach (LocationButton b in characterButtons)
        {
            b.Hide();
        }
    }
}
