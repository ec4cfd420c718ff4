using UnityEngine;
using System.Collections;

public class SplaceScreen : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {
		// Shows the splash for 1.5 s. HomeScene must be the same scene name that InAppScript
		// checks.
		yield return new WaitForSeconds(1.5f);
        Application.LoadLevel("HomeScene"); 
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
