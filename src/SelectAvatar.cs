/*
 * An avatar choice whose name serves as both its object name and its sprite name. The static
 * current marks the highlighted entry, so a click hides the old highlight, saves the new avatar
 * and refreshes the profile sprites.
 */
using UnityEngine;

public class SelectAvatar : MonoBehaviour {
	public string avaterName;
	public static SelectAvatar current;
	public GameObject selectAvaterSprite;
	// Use this for initialization
	void Start () {
		setImage ();
	}

	public void setImage (){
		gameObject.name = avaterName;
		GetComponent<UISprite> ().spriteName = avaterName;
		// Draws the highlight one depth above the entry so it appears on top.
		selectAvaterSprite.GetComponent<UIWidget> ().depth = GetComponent<UIWidget> ().depth + 1;
		if (GameManager.getAvatar ().Equals (avaterName)) {
			selectAvaterSprite.SetActive (true);
			current = this;
		}
	}

	public void OnClick () {
		Amplitude.Instance.logEvent("Avatar_Changed");
		GameManager.setAvatar(avaterName);
		if (current != null)
			current.selectAvaterSprite.SetActive(false);
		current = this;
		selectAvaterSprite.SetActive(true);
		GeneralFunctions.instance.onClickSound();
		ProfileManager.intance.resetAvater();
	}

}
