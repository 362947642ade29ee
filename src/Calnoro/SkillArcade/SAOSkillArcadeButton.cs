/*
 * Launcher button that shows the solid background with initials, or the logo with empty text. It
 * passes counts to its SAOCircle.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Calnoro.SkillArcade {
  public class SAOSkillArcadeButton : SAOAlphaTween {
    public Text initialsLabel;
    public Image backgroundImage;
    
    public Sprite logoSprite;
    public Sprite solidSprite;

    public SAOCircle numberCircle;
    
    public void SetInitials(string initials) {
      backgroundImage.sprite = solidSprite;
      
      initialsLabel.text = initials;
    }
    
    public void ResetInitials() {
      backgroundImage.sprite = logoSprite;
      
      initialsLabel.text = string.Empty;
    }

    public void SetNumber(int number) {
      // A count of zero or less makes the circle hide itself.
      numberCircle.Show(number);
    }

    public void ResetNumber() {
      numberCircle.Hide();
    }
  }
}
