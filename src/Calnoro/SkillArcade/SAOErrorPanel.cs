/*
 * Error popup that writes the title and message into its labels before calling the inherited Show.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Calnoro.SkillArcade {
  public class SAOErrorPanel : SAOAlphaTween {
    public Text titleLabel;
    public Text messageLabel;

    public void Show(string title, string message) {
      titleLabel.text = title;
      messageLabel.text = message;

      Show();
    }
  }
}
