/*
 * Keeps player settings and profile data in PlayerPrefs behind static getters and setters, so any
 * scene can read and change them without an instance; the sound and token setters also report the
 * new value to Amplitude.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
    public static bool isPause = false;

	public static bool isSound(){
		// A missing key reads as 1, so sound is on until the player turns it off.
		if(PlayerPrefs.GetInt("isSound",1)==1){
			return true;
		}else
			return false;
	}

    public static void setSound(bool value) {
        if (value == true) {
            PlayerPrefs.SetInt("isSound", 1);
        } else {
            PlayerPrefs.SetInt("isSound", 0);
        }
        // Reads the value back after writing it, so the reported property matches what was stored.
        Amplitude.Instance.addUserProperty("Sound", GameManager.isSound() ? "On" : "Off");
        Amplitude.Instance.logEvent("Sound_Button_Click");
    }

    // ads
    public static void removeAds() {
        PlayerPrefs.SetInt("ShowAds", 1);
    }
    public static bool isAdsOn() {
        // The key defaults to 0 when absent, so ads show until removeAds stores 1.
        if(PlayerPrefs.GetInt("ShowAds") == 0) {
            return true; // shows ads
        } else {
            return false;
        }
    }
    // users info
    public static string getAvatar() {
        return PlayerPrefs.GetString("PlayerAvatar", "9");
    }
    public static void setAvatar(string v) {
        PlayerPrefs.SetString("PlayerAvatar", v);
    }

    public static string getPlayerName() {
        return PlayerPrefs.GetString("PlayerName", "El Capitan");
    }
    public static void setPlayerName(string v) {
        PlayerPrefs.SetString("PlayerName", v);
    }

    public static float getToken() {
        return PlayerPrefs.GetFloat("PlayerToken", 15240);
    }
    public static void setToken(float v) {
        PlayerPrefs.SetFloat("PlayerToken", v);
        Amplitude.Instance.setUserProperty("PlayerToken", v);
    }
}
