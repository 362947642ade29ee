/*
 * Makes the number on the arcade button equal to the count of new items in the game's Profile.
 */
using UnityEngine;
using Calnoro.SkillArcade;

public class RALTATIAProfile : SAOProfile
{
    public override int GetIconNumber()
    {
        return Profile.Get().GetNewItemCount();
    }
}
