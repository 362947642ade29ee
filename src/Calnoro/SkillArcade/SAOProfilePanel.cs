/*
 * Alpha-tween panel with an empty virtual Refresh that subclasses can override.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Calnoro.SkillArcade {
  public class SAOProfilePanel : SAOAlphaTween {
    public virtual void Refresh() {
      
    }
  }
}
