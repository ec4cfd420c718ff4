/*
 * Controls the tutorial slides: it swaps the next arrow for the play button near the end of the
 * scroll and leaves through GeneralFunctions.instance, which must already be set in the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HowToPlay : MonoBehaviour {

	public UIScrollView scrollView;
	public UICenterOnChild centerOnChild;
	public GameObject nextArrow;
	public GameObject PlayBtn;
	public UIScrollBar scrollBar;

	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds (0.25f);
		centerOnChild.Recenter ();
	}

	public void Update(){
	}

	public void CheckBtn(){

		// Past 0.9 of the scroll range counts as the last slide.
		if (scrollBar.value > 0.9f) {
			nextArrow.SetActive (false);
			PlayBtn.SetActive (true);
		} else {
			nextArrow.SetActive (true);
			PlayBtn.SetActive (false);
		}
	}

	public void onnextBtn(){
		// Springs the panel 1500 units left of its current position with strength 8.
		SpringPanel.Begin (scrollView.gameObject, new Vector3(scrollView.transform.localPosition.x - 1500, 0, 0), 8);
	}

	public void onplayBtn(){
		Amplitude.Instance.logEvent ("Tutorial_Completion");
		GeneralFunctions.instance.loadSceneByName ("GameScene");
	}

	public void onskip(){
		Amplitude.Instance.logEvent ("Tutorial_Skipped");
		GeneralFunctions.instance.loadSceneByName ("HomeScene");
	}
}
