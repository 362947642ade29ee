/*
 * Counter badge that shows only positive numbers and hides itself for zero or less.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Calnoro.SkillArcade {
  public class SAOCircle : SAOAnimatorShowHide {
    public Text numberLabel;

    public bool isShowing = false;

    public void Show(int number) {
      if (number > 0) {
        numberLabel.text = number.ToString();
        // isShowing stops Show from running again when only the number changes: 3 then 5 updates
        // the text but calls Show once.
        if (!isShowing) {
          Show();
          isShowing = true;
        }
      }
      else {
        Hide();
      }
    }

    public override void Hide() {
      if (isShowing) {
        base.Hide();
        isShowing = false;
      }
    }
  }
}
