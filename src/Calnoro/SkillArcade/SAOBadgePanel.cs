/*
 * Badge popup that takes a title, description and texture from callers. Closing it hides the panel
 * and its mask through the top-panel base, then calls main.BadgePanel_OnClose.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Calnoro.SkillArcade {
  public class SAOBadgePanel : SAOTopPanel {
    public SAO main;

    public Image badgeImage;
    
    public Text titleLabel;
    
    public Text descriptionLabel;
    
    public void SetBadgeData(string title, string description) {
      titleLabel.text = title;
      descriptionLabel.text = description;
    }
    
    public void SetBadgeImage(Texture2D badge) {
      // The rect covers the whole texture and the pivot is its centre, so a 64×32 texture gives a
      // 64×32 sprite.
      badgeImage.sprite = Sprite.Create(badge, new Rect(0.0f, 0.0f, badge.width, badge.height), new Vector2(0.5f, 0.5f));
    }

    public override void Hide() {
      base.Hide();
      
      main.BadgePanel_OnClose();
    }
  }
}
