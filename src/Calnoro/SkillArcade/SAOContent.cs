/*
 * Adds empty Start and Update methods to the alpha-tween base.
 */
using UnityEngine;

namespace Calnoro.SkillArcade {
  public class SAOContent : SAOAlphaTween {
    void Start() {
      
    }

    void Update() {
      
    }
  }
}
