/*
 * Opens each tool-selection game from ConstructionDialogue with a conversation counter set. It
 * then taps at 640 600, picks a tool either by screen position or through a controller's click
 * handler, and checks the $StartNode stored in the profile and that ConstructionDialogue was shown
 * again.
 */
using Xunit;

public class ToolGameTests
{
    [Theory]
    [InlineData("ToolSelection", null, 0, "touch 340 360 ended", "OperatorShannon1B1")]
    [InlineData("SawToolSelection", "$CarpenterJordanConversation", 5, "touch 640 360 ended", "CarpenterJordanRepeat2B2")]
    [InlineData("LayoutSquareToolSelection", "$CarpenterJordanConversation", 2, "touch 940 360 ended", "CarpenterJordan2A3")]
    [InlineData("ShovelToolSelection", "$LaborerJamieConversation", 1, "touch 640 360 ended", "LaborerJamie1A1")]
    [InlineData("FlatShovelToolSelection", "$LaborerJamieConversation", 4, "click FlatShovelToolSelectionController.ToolClick FlatShovel", "LaborerJamieRepeat3A1")]
    [InlineData("TrowelToolSelection", "$MasonQuinnConversation", 2, "click TrowelToolSelectionController.ToolClick SquareTrowel", "MasonQuinn2A1")]
    public void ATapOnAToolOrItsButtonSetsTheNodeAndTheDialogueGoesOnThere(string game, string counter, float value, string pick, string node)
    {
        // The counter value belongs to each case. The same 640 360 tap gives
        // CarpenterJordanRepeat2B2 in SawToolSelection with Jordan's counter at 5, and
        // LaborerJamie1A1 in ShovelToolSelection with Jamie's counter at 1.
        Play.FromDialogue(game, "ConstructionDialogue", counter, value);
        Play.Do("wait 0.1", "touch 640 600 ended", pick, "wait 1");
        Assert.Equal(node, Profile.Get().GetValue("$StartNode").str);
        Assert.True(Play.Printed("[scene] ConstructionDialogue"));
    }

    [Fact]
    public void AToolsButtonPicksOnceAndASecondPressChangesNothing()
    {
        Play.FromDialogue("SawToolSelection", counter: "$CarpenterJordanConversation", value: 5);
        Play.Expect("BowSawButton cannot be pressed");
        // Once HandSawButton has picked, BowSawButton is refused and the node stays the one from
        // HandSawButton.
        Play.Do("wait 0.1", "click HandSawButton", "click BowSawButton", "wait 1");
        Assert.True(Play.Printed("BowSawButton cannot be pressed"));
        Assert.Equal("CarpenterJordanRepeat2B2", Profile.Get().GetValue("$StartNode").str);
    }
}
