/*
 * Stores the Yarn start node for the ruler answer. Type "A" selects the 2A2 node and "B" the 2A1
 * node. Any other type leaves $StartNode as it was, and GoBack runs either way.
 */
using UnityEngine;

public class ReadingARulerController : BaseSceneController
{
	public override void Initialize(  )
	{
		base.Initialize(  );

	}

    public void ButtonClick(string type)
    {
        switch(type)
        {
            case "A":
                {
                    profile.SetValue("$StartNode", new Yarn.Value("CarpenterVal2A2"));
                    break;
                }
            case "B":
                {
                    profile.SetValue("$StartNode", new Yarn.Value("CarpenterVal2A1"));
                    break;
                }
        }

        GoBack();
    }
}
