/*
 * Shows an item's description and URL. Clicking opens the URL with the system handler and marks
 * the item in Profile.
 */
using UnityEngine;
using UnityEngine.UI;

public class RALTATIAContentItem : MonoBehaviour
{
    public Text descriptionLabel;
    public Text linkLabel;

    public Data.Item item;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void Initialize(Data.Item item)
    {
        this.item = item;
        descriptionLabel.text = item.description;
        linkLabel.text = item.url;
    }

    public void ClickButton()
    {
        // The URL is read back from the label, so the target is whatever linkLabel.text holds at
        // click time.
        Application.OpenURL(linkLabel.text);
        Profile.Get().MarkItem(item);
    }
}
