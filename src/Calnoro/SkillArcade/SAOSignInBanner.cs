/*
 * Banner with two text states: SetName shows the welcome title and the user's name, and ResetName
 * brings back the hello and sign-in prompt.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Calnoro.SkillArcade {
  public class SAOSignInBanner : SAOAnimatorShowHide {
    public const string Hello = "HELLO!";
    public const string Welcome = "WELCOME!";
    public const string SignIn = "SIGN IN?";

    public Text titleLabel;
    public Text nameLabel;

    public void SetName(string name) {
      titleLabel.text = Welcome;
      nameLabel.text = name;
    }

    public void ResetName() {
      titleLabel.text = Hello;
      nameLabel.text = SignIn;
    }
  }
}
