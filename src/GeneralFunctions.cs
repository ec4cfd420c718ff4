/*
 * Drives the menu flow: scene loads with a click sound, the buy and alert popups, the welcome
 * grant, the daily spin-wheel bonus and the out-of-token prompt. Start registers the instance
 * other scripts call and, on the home scene, picks the welcome alert or the daily bonus from a
 * stored play date. Popups share the isPlaying and isOpen flags, alertType tells OnYes and OnNo
 * which alert is showing, and token rewards end in addToken.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GeneralFunctions : MonoBehaviour {

	public static GeneralFunctions instance;
	public GameObject token;
	public GameObject spinWheel;
	public UITweener buyPopup;
	public UITweener alertPopup;
	public UITweener loadingPopup;
	public UITweener spinPopup;
	public UISprite profile;
	public UISprite profileBonus;
	public UILabel alertTitle;
	public UILabel alertMsg1;
	public UILabel alertTokenAmount;
	public UILabel alertBtn;
	public UILabel alertMsg2;
	/// <summary>
	/// While true, both popup toggles are ignored; it is set on each accepted toggle and cleared
	/// only by OntoggleOver.
	/// </summary>
	public bool isPlaying;
	public bool isOpen;
	public int alertType;
	public AudioClip btn_Click;
	public AudioClip tokenBonus;
	public AudioClip spinSound;
    private bool welcomedone = false;
    // Use this for initialization
    void Start () {

		instance = this;

		if (Application.loadedLevelName.Equals ("HomeScene")) {

			// First launch sets tokens to 0 before the welcome grant adds to them.
			if (PlayerPrefs.GetInt ("IsFirstTime", 0) == 0) {
				PlayerPrefs.SetInt ("IsFirstTime", 1);
				GameManager.setToken (0);

				DateTime dd = DateTime.Now;
				// Stores today's date at midnight, so the daily check counts whole days from the
				// start of the day.
				PlayerPrefs.SetString ("PlayDate", dd.ToShortDateString () + " 00:00:00 AM");

				OnWelCome ();

				Amplitude.Instance.logEvent("Game_Install");
			} else {
				DateTime dd = DateTime.Now;
				string playDate = PlayerPrefs.GetString ("PlayDate");
				DateTime saveTime = System.Convert.ToDateTime(playDate);
				TimeSpan ts = dd - saveTime;
				// Days counts whole days, so a date saved for midnight yesterday gives 1 at 09:00
				// today and triggers the bonus, while a date saved for today gives 0.
				if (ts.Days >= 1) {
					OnBonus ();
				}
			}
		}
	}

	public void onClickSound(){
		if (GameManager.isSound () && btn_Click != null) {
			AudioSource.PlayClipAtPoint (btn_Click, transform.position);
		}
	}

	// Gamelogics

	public void startGame(){
		if (PlayerPrefs.GetInt ("IsFirstTutorialShow", 0) == 0) {
			PlayerPrefs.SetInt ("IsFirstTutorialShow", 1);
			loadHowtoPlay ();
		} else if (GameManager.getToken () < 1250) {
			OnOutOfToken ();
		} else {
			StartCoroutine (playBtnClick ("GameScene"));
		}
	}

	public void loadMainMenu(){
		StartCoroutine (playBtnClick ("HomeScene"));
	}

	public void loadHowtoPlay(){
		StartCoroutine (playBtnClick("HowToPlay"));
        Amplitude.Instance.logEvent("How_To_Paly_Slide_Open");
    }

    public void loadSceneByName(string name)
    {
        StartCoroutine(playBtnClick(name));
    }

    public IEnumerator playBtnClick(string sceneName){
		onClickSound ();
		// Real-time wait so the click sound starts before the level loads even when time is
		// scaled.
		yield return new WaitForSecondsRealtime (0.05f);
		Application.LoadLevel(sceneName);
	}


	//showing popup

	public void OntoggleOver(){
		isPlaying = false;
	}

	public void toggleBuyPopup(){
		if (!isPlaying) {
            if(isOpen == false) {
                Amplitude.Instance.logEvent("Buy_Token_Click");
            }
			isOpen = !isOpen;
			onClickSound ();
			isPlaying = true;
			buyPopup.Toggle ();
		}
	}



	public void OnBuyChips(string chips){
		onClickSound ();
		print (chips);
		buyPopup.Toggle ();

		// int.Parse throws on non-numeric text, and any amount not listed falls through with no
		// purchase.
		switch (int.Parse (chips)) {
		case 5000:
			InAppScript.intance.BuyProduct ("Buy_Token_5000");
			break;
		case 13800:
			InAppScript.intance.BuyProduct ("Buy_Token_13800");
			break;
		case 58000:
			InAppScript.intance.BuyProduct ("Buy_Token_58000");
			break;
		case 91000:
			InAppScript.intance.BuyProduct ("Buy_Token_91000");
			break;
		case 170000:
			InAppScript.intance.BuyProduct ("Buy_Token_170000");
			break;
		}
	}

	public void OnCancelBuyPopup(){
		if (!Application.loadedLevelName.Equals ("HomeScene")) {
			loadMainMenu ();
		} else {
			toggleAlertPopup ();
		}
	}


	public void toggleAlertPopup(){
		if (!isPlaying) {
			isOpen = !isOpen;
			isPlaying = true;
			profile.spriteName = GameManager.getAvatar ();
			alertPopup.Toggle ();
		}
	}

	public void OnYes(){

		switch (alertType) {

		case 1:
            if (welcomedone == false)
            {
                // The flag stops the grant and the bonus from running twice if OnYes is reached
                // again for the welcome alert.
                welcomedone = true;
                StartCoroutine(addToken(15240, alertBtn.transform.position));
                Invoke("OnBonus", 1.5f);
            }
			break;
		case 2:
			StartCoroutine (addToken (3000, alertBtn.transform.position));
			break;
		case 3:
			// The buy popup opens 0.45 seconds later, after the alert toggle below has started.
			Invoke ("toggleBuyPopup", 0.45f);
			break;
		}

		toggleAlertPopup ();
	}


	public void OnNo(){
		switch (alertType) {
		case 3:
			if (!Application.loadedLevelName.Equals ("HomeScene")) {
				loadMainMenu ();
			} else {
				toggleAlertPopup ();
			}
			break;
		}
	}


	IEnumerator addToken(int amount, Vector2 from){
		// Waits 0.3 seconds, flies the token sprite to the profile over 0.7 seconds, and only then
		// adds the amount, so the balance changes when the sprite arrives.
		yield return new WaitForSeconds (0.3f);
		token.SetActive (true);
		token.transform.position = from;
		LeanTween.move (token, profile.transform.position, 0.7f);
		yield return new WaitForSeconds (0.7f);
		if (GameManager.isSound () && tokenBonus != null) {
			AudioSource.PlayClipAtPoint (tokenBonus, transform.position);
		}
		GameManager.setToken (GameManager.getToken () + amount);
		token.SetActive (false);
	}

	IEnumerator CloseAlertIn(int sec, int Type){
		// Each call waits one second and starts a fresh copy with sec one lower; the chain stops
		// if the popup closes or another alert type replaces it. From sec 8 it calls OnYes after
		// eight waits.
		if (sec <= 0 && Type == alertType && isOpen == true) {
			OnYes ();
		} else if (Type == alertType && isOpen == true) {
			sec--;
			yield return new WaitForSeconds (1f);
			StartCoroutine (CloseAlertIn (sec, Type));
		}
	}



	public void OnWelCome(){
		alertType = 1;
		alertTitle.text = "KATHMANDU CASINO";
		alertMsg1.text = "Enjoy your Welcome Bonus";
		alertTokenAmount.text = "[sup]$[/sup]15,240";
		alertBtn.text = "CLAIM";
		alertMsg2.text = string.Empty;
		alertMsg2.GetComponent<UIButton> ().enabled = false;
		alertMsg2.enabled = false;
		toggleAlertPopup ();
		StartCoroutine (CloseAlertIn (8, 1));

	}

	public void OnBonus(){
		
		DateTime dd = DateTime.Now;
		// Resets the play date before the spin so the next bonus needs another whole day.
		PlayerPrefs.SetString ("PlayDate", dd.ToShortDateString () + " 00:00:00 AM");
		StartCoroutine (getDailyBonuse ());
	}

	IEnumerator getDailyBonuse(){
		profileBonus.spriteName = GameManager.getAvatar ();
		spinPopup.Toggle ();
		yield return new WaitForSeconds (2);
		int randomNo = UnityEngine.Random.Range (0, spinWheel.transform.childCount);
		// 7200 degrees is twenty full turns, plus 36 degrees per index: index 3 gives -7308.
		spinWheel.GetComponent<TweenRotation>().to = new Vector3(0,0,-7200-(randomNo*36));
		spinWheel.GetComponent<TweenRotation>().PlayForward();

		if (GameManager.isSound () && spinSound != null) {
			AudioSource.PlayClipAtPoint (spinSound, transform.position);
		}

		yield return new WaitForSeconds (10);
		spinPopup.Toggle ();
		// The reward is the name of the chosen wheel child parsed as an integer.
		StartCoroutine (addToken (int.Parse (spinWheel.transform.GetChild (randomNo).name), spinWheel.transform.position));
	}

	public void OnOutOfToken(){
		alertType = 3;
		alertTitle.text = "OUT OF TOKENS";
		alertMsg1.text = "Minimum Bet!";
		alertTokenAmount.text = "[sup]$[/sup]1,250";
		alertBtn.text = "BUY NOW";
		alertMsg2.text = "[u]COME BACK TOMORROW[u]";
		alertMsg2.GetComponent<UIButton> ().enabled = true;
		alertMsg2.enabled = true;
		toggleAlertPopup ();
	}
}
