/*
 * Refreshes a token label every 0.3 seconds after a 0.5 second delay. The object's name decides
 * whether it shows the saved balance, the parent player's tokens or the table's tokens; any other
 * name leaves the label unchanged.
 */
using UnityEngine;

public class textLabelUpdateScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		InvokeRepeating ("UpdateLabel", 0.5f, 0.3f);
	}

	void UpdateLabel(){
		if (gameObject.name.Equals ("PlayerToken")) {
			gameObject.GetComponent<UILabel> ().text = "$" + GameManager.getToken().ToString("N0");
		} else if(gameObject.name.Equals ("lblPlayerToken")) {
			gameObject.GetComponent<UILabel> ().text = "$" + GetComponentInParent<Player> ().playerToken.ToString("N0");
		} else if(gameObject.name.Equals ("tableToken")) {
			gameObject.GetComponent<UILabel> ().text ="$" +  Table.intance.tableToken.ToString("N0");
		} 
	}

}
