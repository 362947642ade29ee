/*
 * Animator-driven panel that shows or hides its mask right after running its own base Show or
 * Hide.
 */
using Calnoro.Util;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

namespace Calnoro.SkillArcade {
  [RequireComponent(typeof(Animator))]
  public class SAOTopPanel : SAOAnimatorShowHide {
    public SAOAnimatorShowHide mask;

    public override void Show() {
      base.Show();
      
      mask.Show();
    }

    public override void Hide() {
      base.Hide();
      
      mask.Hide();
    }
  }
}
