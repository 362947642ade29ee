/*
 * Shows a positive number in its label; for zero or less it sets CanvasGroup alpha to 0, and the
 * old text stays.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Calnoro.SkillArcade {
  [RequireComponent(typeof(CanvasGroup))]
  public class SAONumberCircle : MonoBehaviour {
    public Text numberLabel;

    public void SetNumber(int number) {
      if (number > 0) {
        numberLabel.text = number.ToString();    
        GetComponent<CanvasGroup>().alpha = 1.0f;
      }
      else {
        GetComponent<CanvasGroup>().alpha = 0.0f;
      }
    }
  }
}
