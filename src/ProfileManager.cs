/*
 * Runs the profile popup: it shows the saved avatar in two sprites, fills a grid with nine avatar
 * choices, toggles tweened panels and saves the player name. isPlaying blocks further toggles
 * until a tween calls OnTweenFinish.
 */
using UnityEngine;

public class ProfileManager : MonoBehaviour {
	public UISprite PlayerAvater1;
	public UISprite PlayerAvater2;
	public UITweener BackBG;
	public UITweener BlueBGProfile;
	public UITweener BlueBGAvater;
	public UISprite playerInput;
	public UIGrid avaterGrid;
	public UIInput PlayerName;
	public GameObject selectAvatarPrefab;
	/// <summary>
	/// Set in Start; SelectAvatar.OnClick uses it to refresh the avatar sprites.
	/// </summary>
	public static ProfileManager intance;
	/// <summary>
	/// If no tween calls OnTweenFinish, TogglePopup stays locked after its first use.
	/// </summary>
	private bool isPlaying;
	private bool isPopupshow;
	/// <summary>
	/// Set when the avatar panel is opened, so the next TogglePopup closes only that panel and
	/// leaves the profile panel open.
	/// </summary>
	private bool isAvatarView;

	// Use this for initialization
	void Start () {
		intance = this;
		resetAvater ();

		// The choices are named "1" through "9", and each name is also that entry's sprite name.
		for (int i = 1; i <= 9; i++) {
			GameObject selectAvaterObj = (GameObject)Instantiate(selectAvatarPrefab);
			selectAvaterObj.transform.parent = avaterGrid.transform;
			selectAvaterObj.transform.localPosition = Vector2.zero;
			selectAvaterObj.transform.localScale = Vector2.one;
			selectAvaterObj.GetComponent<SelectAvatar>().avaterName = ""+i;
			selectAvaterObj.GetComponent<SelectAvatar> ().setImage ();
		}
		avaterGrid.Reposition ();
	}

	public void resetAvater(){
		PlayerAvater1.spriteName = GameManager.getAvatar ();
		// Every button state uses the same sprite, so hovering or disabling the button does not
		// change the avatar shown.
		PlayerAvater1.GetComponent<UIButton>().disabledSprite =GameManager.getAvatar ();
		PlayerAvater1.GetComponent<UIButton>().hoverSprite = GameManager.getAvatar ();
		PlayerAvater1.GetComponent<UIButton>().normalSprite = GameManager.getAvatar ();
		PlayerAvater2.spriteName = GameManager.getAvatar ();
	}

	public void TogglePopup () {
		if(!isPlaying){
			isPlaying = true;
			GeneralFunctions.instance.onClickSound();
			playerInput.enabled = false;
			isPopupshow = !isPopupshow;
			if(isAvatarView){
				BlueBGAvater.Toggle();
				isAvatarView = false;
			}else{
				BackBG.Toggle ();
				BlueBGProfile.Toggle();
				Amplitude.Instance.logEvent("Avatar_Button_Click");
			}
		}		
	}

	public void OnTweenFinish() {
		isPlaying = false;
	}
	public void OnEdit () {
		playerInput.enabled = true;
		playerInput.GetComponent<UIInput> ().isSelected = true;
		GeneralFunctions.instance.onClickSound();
	}
	
	public void OnSave () {
		 // Saves whatever the input holds and locks it again until OnEdit.
		 GameManager.setPlayerName (PlayerName.value);
		 playerInput.enabled = false;
	}
	
	public void OnAvaterChange () {
		isAvatarView = true;
		BlueBGAvater.Toggle();
		GeneralFunctions.instance.onClickSound();
	}
	
}
