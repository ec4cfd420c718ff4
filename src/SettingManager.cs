/*
 * Settings popup: it shows and toggles the saved sound setting and turns the main camera's audio
 * source on or off to match. It also opens the settings and ranking panels, and ignores toggles
 * while a tween is running, until OnTweenFinish.
 */
using UnityEngine;

public class SettingManager : MonoBehaviour {
	public UITweener BackBG;
	public UITweener BlueBGSetting;
	public UITweener BlueBGSRanking;
	public UISprite soundValuesprite;
	public GameObject settingON;
	public static SettingManager intance;
	private bool isPlaying;
	private bool isRankingOpen;

	// Use this for initialization
	void Start () {
		intance = this;
		soundValuesprite.spriteName = GameManager.isSound () ? "ON" : "OFF";
		Camera.main.GetComponent<AudioSource>().enabled = GameManager.isSound ();
	}
	
	public void TogglePopup () {
		if(!isPlaying){
			GeneralFunctions.instance.onClickSound();
			isPlaying = true;
			// While the ranking panel is open, the settings button closes only that panel.
			if(isRankingOpen){
				ToggleRanking ();
			}else{
				settingON.SetActive (!settingON.activeSelf);
				BackBG.Toggle ();
				BlueBGSetting.Toggle();
				Amplitude.Instance.logEvent("Setting_Button_Click");
			}
		}		
	}
	
	public void OnTweenFinish() {
		isPlaying = false;
	}
	
	public void OnSound () {
		// Flips the saved setting, then reads it back so the sprite and the audio source match
		// what was stored.
		GameManager.setSound (!GameManager.isSound ());
		soundValuesprite.spriteName = GameManager.isSound () ? "ON" : "OFF";
		GeneralFunctions.instance.onClickSound();
		Camera.main.GetComponent<AudioSource>().enabled = GameManager.isSound ();
	}
	
	public void ToggleRanking(){
		isRankingOpen = !isRankingOpen;
		BlueBGSRanking.Toggle ();
		// Returns the ranking list to its starting scroll position each time the panel is toggled.
		BlueBGSRanking.GetComponentInChildren <UIScrollView>().ResetPosition();
		GeneralFunctions.instance.onClickSound();

	}
}
