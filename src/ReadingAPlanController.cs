/*
 * Sets the dialogue start node after the plan-reading game. Counters 3 and 5 each map to one node,
 * any other counter leaves $StartNode as it was, and GoBack runs in every case.
 */
using UnityEngine;

public class ReadingAPlanController : BaseSceneController
{

	public override void Initialize(  )
	{
		base.Initialize(  );

	}

	public void SetConversation()
    {
        int lastConv = (int)profile.GetValue("$CarpenterValConversation").num;

        if (lastConv == 3)
        {
            profile.SetValue("$StartNode", new Yarn.Value("CarpenterVal3A1"));
        }
        else if (lastConv == 5)
        {
            profile.SetValue("$StartNode", new Yarn.Value("CarpenterValRepeat3A1"));
        }

        GoBack();
    }
}
