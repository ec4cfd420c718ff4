/*
 * Manages one seat at the card table: its dealt cards, its three three-card hands, the hand-marker
 * sprites, and the animations that reveal and clear a hand. resetPlayer must run before handSignOn
 * or CreateHands, because it creates the card and hand lists and caches the marker sprites.
 * CreateHands splits the first nine cards into hands and stacks every card under Inactivecard.
 * Later, showHand pulls one hand into HandShow and flips it face up, and hideHand sends it toward
 * that hand's winner. Table.intance supplies the shared round state.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player:MonoBehaviour {
	//UI.
	public UILabel playerTokenLable;
	public GameObject declarSymbol,winnerSymbor,cardsContainer,Inactivecard,Token,HandsContainer,HandShow;
	
	
	//data.
	public List<Card> cards;
	public List<Hand> hands;
	
	//Hand handStuff
	public bool activeInTable;
	public float playerToken;
	public string playerName;
	UISprite[] handSign;

	public int showHandPosX,difX;
	void Start () {
	}
	/// <summary>
	/// Every child of HandsContainer is cached in child order and reset to the empty hand sprite.
	/// </summary>
	public void resetPlayer(){
		cards = new List<Card>();
		hands = new List<Hand>();
		handSign = new UISprite[HandsContainer.transform.childCount];
		for (int i = 0; i < handSign.Length; i++) {
				handSign[i] = HandsContainer.transform.GetChild(i).GetComponent<UISprite>();
				handSign[i].spriteName = "hand";
		}
	}
	//Hand handStuff
	public void handSignOn (int i,bool draw = false) {
		handSign[i].spriteName = "handFill";
		if(draw) {
			handSign[i].color = new Color(.75f,.75f,.6f);
		}else {
			handSign[i].color =  new Color(1f,1f,0);
		}
		handSign[i].transform.localScale = new Vector3(5,5,5);
		LeanTween.scale(handSign[i].gameObject, Vector3.one,  .2f);
	}

	//card method.
	public virtual void collectAllCards () {

	}
	
	public virtual void sortCards () {
		
	}

	public virtual void CreateHands () {
		
		// Cards 0-2 form hand 0, cards 3-5 hand 1 and cards 6-8 hand 2 (index i*3+j), so at least
		// nine cards must be present.
		for(int i=0;i<3;i++) {
			hands.Add(new Hand());
			for(int j=0;j<3;j++) {
				hands[i].cards.Add(cards[i*3+j]);
			}
		}
		for (int i = 0; i < cards.Count; i++) {
			GameObject go = cards[i].gameObject;
			go.transform.parent = Inactivecard.transform;
			NGUITools.MarkParentAsChanged (go);
			go.transform.localPosition = new Vector3(0,0,0);
			// Sibling order and depth 6+i keep each later card drawn above the earlier ones in the
			// stacked pile.
			go.transform.SetSiblingIndex(i);
			go.GetComponent<UIWidget>().depth = 6+i;
			go.transform.localScale = Vector2.one;
		}
		
		
		// isStartShow is set before the delayed call, so later calls skip this block while the
		// flag stays set. The show starts four seconds after the human player drops out.
		if(!Table.intance.humanPlayer.activeInTable && !Table.intance.isClaim4 && !Table.intance.isStartShow) {
			Table.intance.isStartShow = true;
			Invoke("humanPlayerInactive",4f);
		}
	}

	public void humanPlayerInactive() {
		Table.intance.stopTimer();
		Table.intance.startShow();
	}

	public void showHand(int i) {
		StartCoroutine(showingHand(i));
	}

	public System.Collections.IEnumerator showingHand(int h){
		int posx = showHandPosX;
		// Cards are spaced by difX starting at showHandPosX, for example 0, 150 and 300 when both
		// start values are 0 and 150.
		for(int i=0;i<3;i++) {
			hands[h].cards[i].transform.parent = HandShow.transform;
			hands[h].cards[i].transform.localScale = Vector3.one;
			hands[h].cards[i].GetComponent<UIWidget>().depth = 7+i;

			LeanTween.moveLocal(hands[h].cards[i].gameObject,new Vector3(posx,0,0),.3f);
			LeanTween.scale(hands[h].cards[i].gameObject,new Vector3(3f,3f,3f),.3f);
			posx +=  difX;
		}
		yield return new WaitForSeconds(.35f);
		// At 90 degrees each card is edge-on, so showCard swaps its face out of sight before it
		// rotates back.
		for(int i=0;i<3;i++) {
			LeanTween.rotateLocal(hands[h].cards[i].gameObject,new Vector3(0,90,0),.1f);

		}
		if(GameManager.isSound()) {
			if(Table.intance.card_show != null)
				AudioSource.PlayClipAtPoint(Table.intance.card_show,Table.intance.transform.position);
		}
		yield return new WaitForSeconds(.1f);
		for(int i=0;i<3;i++) {
			hands[h].cards[i].showCard();
			LeanTween.rotateLocal(hands[h].cards[i].gameObject,new Vector3(0,0,0),.1f);
		}

	}
	public void hideHand() {
		for(int i=0;i<HandShow.transform.childCount;i++) {
			// If no winner is recorded for the current hand, the cards fly to the world origin
			// instead.
			if(Table.intance.winners[Table.intance.handIndex] != null)
				LeanTween.move(HandShow.transform.GetChild(i).gameObject,Table.intance.winners[Table.intance.handIndex].transform.position,.3f);
			else
				LeanTween.move(HandShow.transform.GetChild(i).gameObject,Vector3.zero,.3f);

			LeanTween.scale(HandShow.transform.GetChild(i).gameObject,Vector3.zero,.2f);
		}
	}
	
	public virtual void saveTakenChanges(){
	}
	
}
