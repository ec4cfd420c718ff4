/*
 * Turns the object 45 degrees about its z axis every 0.25 seconds, starting after 0.2 seconds.
 */
using UnityEngine;

public class RoateteLoading : MonoBehaviour {

	// Use this for initialization
	void Start () {
		InvokeRepeating ("UpdateMyWay", 0.2f, 0.25f);		
	}

	void UpdateMyWay(){
		transform.Rotate(new Vector3(0, 0, -45));		
	}
}
