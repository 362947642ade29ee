using UnityEngine;
using UnityEngine.UI;
using Calnoro.SkillArcade;

public class RALTATIAProfilePanel : SAOProfilePanel
{
    [System.Serializable]
    public class Circle
    {
        public string name;
        public GameObject circle;
        public Text number;
    }

    public Circle[] circles;

    public SAOCircle hexCircle;

    public override void Refresh()
    {
        base.Refresh();

        foreach(Circle c in circles)
        {
            // Circles are matched by their name text, which must be exactly "Applications",
            // "Games" or "Informations".
            if(c.name == "Applications")
            {
                int num = Profile.Get().GetCount(Profile.Get().applications);
                // A count of zero hides the circle and leaves the old number text untouched.
                c.circle.SetActive(num > 0);
                if(num > 0)
                {
                    c.number.text = num.ToString();
                }
            }

            if(c.name == "Games")
            {
                int num = Profile.Get().GetCount(Profile.Get().games);
                c.circle.SetActive(num > 0);
                if (num > 0)
                {
                    c.number.text = num.ToString();
                }
            }

            if (c.name == "Informations")
            {
                int num = Profile.Get().GetCount(Profile.Get().informations);
                c.circle.SetActive(num > 0);
                if (num > 0)
                {
                    c.number.text = num.ToString();
                }
            }
        }

        hexCircle.Show(Profile.Get().GetNewItemCount());
    }
}
