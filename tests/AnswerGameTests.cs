/*
 * Checks each answer game: the test starts it as if from a dialogue scene, optionally with a
 * conversation counter at a given value, then clicks one answer button. The answer must leave the
 * expected node in $StartNode and send the player back to the dialogue scene. Each case names the
 * game, the scene to return to, the counter and its value, the answer and the node expected.
 */
using Xunit;

public class AnswerGameTests
{
    [Theory]
    [InlineData("CalculateSide", "ConstructionDialogue", "$ConstructionManuelConversation", 2, "B", "ConstructionManuel2B2")]
    [InlineData("CorrectOrder", "OfficeDialogue", "$OfficeMariaConversation", 1, "C", "OfficeMaria1A3")]
    [InlineData("OilTypeManual", "OfficeDialogue", "$OfficeFredConversation", 2, "A", "OfficeFred2B1")]
    [InlineData("LevelReading", "ConstructionDialogue", null, 0, "A", "CarpenterRobin1A3")]
    [InlineData("LevelReadingRepeat", "ConstructionDialogue", null, 0, "A", "CarpenterRobinRepeat1A1")]
    [InlineData("ReadingARuler", "ConstructionDialogue", null, 0, "A", "CarpenterVal2A2")]
    [InlineData("ReadingARulerRepeat", "ConstructionDialogue", null, 0, "B", "CarpenterValRepeat2A2")]
    // An unknown answer leaves the node as it was and still goes back.
    [InlineData("ReadingARuler", "ConstructionDialogue", null, 0, "C", "CarpenterVal1")]
    public void AnAnswerSetsTheNodeAndTheDialogueGoesOnThere(string game, string dialogue, string counter, float value, string answer, string node)
    {
        Play.FromDialogue(game, dialogue, counter, value);
        // This preset node is what the last case expects, because an answer the game does not know
        // leaves $StartNode as it was.
        Play.Set("$StartNode", "CarpenterVal1");
        Play.Do("wait 0.1", "click " + game + "Controller.ButtonClick " + answer, "wait 1");
        Assert.Equal(node, Profile.Get().GetValue("$StartNode").str);
        Assert.True(Play.Printed("[scene] " + dialogue));
    }
}
