/*
 * Notification that stores its type, message and action, shows itself, and hides again after
 * autoHideTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Calnoro.SkillArcade {
  public class SAONotification : SAOAnimatorShowHide {

    public string type;
    
    public string message;
    public string action;

    public bool isShowing = false;

    public float autoHideTime = 5.0f;
    
    public virtual void Show(string type, string message, string action) {
      this.type = type;
      
      this.message = message;
      this.action = action;
      
      Show();

      isShowing = true;

      // Stopping the earlier timer makes a second Show within autoHideTime wait the full time
      // again.
      StopAllCoroutines();

      StartCoroutine(AutoHideRoutine());
    }

    public IEnumerator AutoHideRoutine() {
      // A zero or negative autoHideTime leaves the notification up until something else hides it.
      if (autoHideTime > 0) {
        yield return new WaitForSeconds(autoHideTime);
        Hide();
      }
    }
  }
}
