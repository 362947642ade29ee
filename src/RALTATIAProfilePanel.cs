/*
 * Extends the base profile refresh with per-category counters and a hex total. Each Circle is
 * matched by its name to Applications, Games or Informations and hidden when its count is zero;
 * its number is written only when the count is positive. The hex circle gets the overall new-item
 * count.
 */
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

    /// <summary>
    /// Names must match exactly; a circle with any other name is left untouched by Refresh.
    /// </summary>
    public Circle[] circles;

    public SAOCircle hexCircle;

    public override void Refresh()
    {
        base.Refresh();

        foreach(Circle c in circles)
        {
            if(c.name == "Applications")
            {
                int count = Profile.Get().GetCount(Profile.Get().applications);
                c.circle.SetActive(count > 0);
                if(count > 0)
                {
                    c.number.text = count.ToString();
                }
            }

            if(c.name == "Games")
            {
                int count = Profile.Get().GetCount(Profile.Get().games);
                c.circle.SetActive(count > 0);
                if (count > 0)
                {
                    c.number.text = count.ToString();
                }
            }

            if (c.name == "Informations")
            {
                int count = Profile.Get().GetCount(Profile.Get().informations);
                c.circle.SetActive(count > 0);
                if (count > 0)
                {
                    c.number.text = count.ToString();
                }
            }
        }

        hexCircle.Show(Profile.Get().GetNewItemCount());
    }
}
