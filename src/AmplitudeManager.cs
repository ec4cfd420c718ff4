/*
 * Keeps one instance across scene loads that starts Amplitude with logging on, sets the device
 * identifier as the user id and logs a game-open event. Any later copy destroys itself.
 */
using UnityEngine;

public class AmplitudeManager : MonoBehaviour {
	public static AmplitudeManager Instance;
	// Use this for initialization
	void Awake () {
		if (Instance == null)
		{
			Instance = this;
			Amplitude amplitude = Amplitude.Instance;
			amplitude.logging = true;
			amplitude.init("YOUR_AMPLITUDE_API_KEY"); //--> use your amplitude API Key
			DontDestroyOnLoad(gameObject);
			amplitude.setUserId(SystemInfo.deviceUniqueIdentifier);
			Amplitude.Instance.logEvent("Game_Open");
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
