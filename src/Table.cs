/*
 * Runs rounds of a nine-card game at one table. Start gives each AI seat a distinct profile and
 * starts dealCard, which takes a buy-in from every active seat into the pot, deals nine cards each
 * and starts a countdown. During the countdown the human can claim four of a kind or four pairs,
 * or auto-arrange. startShow then compares the three hands one at a time in showingPlayerHand,
 * which restarts itself until handIndex reaches 3. GameOver pays out for consecutive wins and
 * loops back to dealCard. All prompts share one popup: popupType decides what onYes and onNo do,
 * and HideInSec counts the popup down.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Table : MonoBehaviour {
    public List<Player> players;
    public HumanPlayer humanPlayer;
    public AIPlayer[] aiPlayers;
    /// <summary>
    /// Seconds the arrangement countdown starts from. UpdateTimer subtracts one per tick and shows
    /// the value as mm:ss.
    /// </summary>
    public float totalTime = 45;
    public float time = 0;
    /// <summary>
    /// Buy-in charged to each active seat per deal. On a three-hand sweep it is also what every
    /// other seat pays the winner.
    /// </summary>
    public float gameBatToken = 1250;
    /// <summary>
    /// The pot. If it is still non-zero when dealCard runs, the last round paid nobody: seats keep
    /// their activeInTable flag and the out-of-tokens check is skipped.
    /// </summary>
    public float tableToken = 0;
    public GameObject cardPrefab;
    public GameObject Timer;
    public GameObject Btn4Pair;
    public GameObject Btn4Kind;
    /// <summary>
    /// Seat that gets the first card. showingPlayerHand starts its reveal at the seat after this
    /// one.
    /// </summary>
    public int DealStart = 0;
    /// <summary>
    /// Which of the three hands, 0 to 2, is being revealed and compared.
    /// </summary>
    public int handIndex = 0;
    /// <summary>
    /// Winner of each of the three hands, or null for a drawn hand. GameOver looks for equal
    /// entries next to each other.
    /// </summary>
    public Player[] winners;
    public GameObject TableToken;
    /// <summary>
    /// Percent of each buy-in kept out of the pot. With 1250 and 15, each active seat adds 1250 ×
    /// 0.85 = 1062.5.
    /// </summary>
    public float deductPercent = 15;
    /// <summary>
    /// Text added after the winner's name, indexed by handIndex, so it needs at least three
    /// entries.
    /// </summary>
    public string[] winningMessage;
    public static Table intance = null;

    public UILabel tableMessage;
    /// <summary>
    /// What the shared popup is for: 1 claim four of a kind, 2 sorry notice, 3 claim four pairs, 4
    /// auto-arrange or time up, 5 exit to lobby.
    /// </summary>
    public int popupType = 0;
    /// <summary>
    /// Seconds shown on the popup. HideInSec counts it down and calls onNo when it runs out.
    /// </summary>
    public int popupTime = 0;
    public UITweener popup;
    public GameObject btnYes;
    public GameObject btnNo;
    public GameObject btnOk;
    public UILabel lblTitle;
    public UILabel lblText;
    public UILabel lblYes;
    public UILabel lblNo;
    public UILabel lblTime;
    public string popuptitle;
    public string popuptext;
    /// <summary>
    /// While set, Showpopup and Hidepopup do nothing. onTweenOver clears it.
    /// </summary>
    public bool isPlaying = false;
    /// <summary>
    /// Whether the popup counts as open. onYes, onNo and HideInSec all return at once when it is
    /// false.
    /// </summary>
    public bool isShow;

    /// <summary>
    /// Set while a claim prompt or claim is in progress. It stops stopTimer from raising the
    /// time-up prompt.
    /// </summary>
    public bool isClaim4;
    /// <summary>
    /// Set when the human forfeits after time runs out, so a running AutoArrange skips building
    /// hands.
    /// </summary>
    public bool isStartShow;

    void Start()
    {

        intance = this;
        tableToken = 0;
        GameManager.isPause = false;
        // Profiles come from the JSON text asset named AIData under Resources.
        AIData data = JsonUtility.FromJson<AIData>(Resources.Load<TextAsset>("AIData").text);

        //for random unique ai name
        List<int> usedIndexes = new List<int>();
        List<string> usedAvatars = new List<string>();
        // If a random profile's index or avatar is already taken, or its avatar matches the
        // human's, i is decremented and the seat tries again. There must be at least as many
        // profiles with distinct, non-human avatars as AI seats, or this loop never ends.
        for (int i = 0; i < aiPlayers.Length; i++)
        {
            int rndnum = UnityEngine.Random.Range(0, data.profiles.Length);
            if (!usedIndexes.Contains(rndnum) && !GameManager.getAvatar().Equals(data.profiles[rndnum].Avatar) && !usedAvatars.Contains(data.profiles[rndnum].Avatar))
            {
                usedIndexes.Add(rndnum);
                usedAvatars.Add(data.profiles[rndnum].Avatar);
                aiPlayers[i].setAIProfile(data.profiles[rndnum]);
            }
            else
            {
                i--;
            }
        }
        
        StartCoroutine(dealCard());
    }

    /// <summary>
    /// Instantiates 52 cards: values 2 to 14 cast to CardValue, times suits 0 to 3 cast to
    /// CardType. Each card is named by its ToString. The caller owns every object and must destroy
    /// the ones it does not use.
    /// </summary>
    public List<Card> createDeck()
    {
        List<Card> cards = new List<Card>();

        for (int i = 2; i <= 14; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                GameObject card = (GameObject)Instantiate(cardPrefab);
                card.transform.position = Vector2.zero;
                Card c = card.GetComponent<Card>();
                c.type = (CardType)j;
                c.value = (CardValue)i;
                card.name = c.ToString();
                cards.Add(c);
            }
        }

        return cards;
    }

    /// <summary>
    /// One full deal: reset the seats, collect buy-ins into the pot, deal and animate the cards,
    /// collect and sort each hand, then start the countdown.
    /// </summary>
    System.Collections.IEnumerator dealCard()
    {
        handIndex = 0;
        isStartShow = false;
        DealStart = UnityEngine.Random.Range(0, players.Count);
        isClaim4 = false;
        // A fresh array, so any hand not yet won reads as null.
        winners = new Player[3];
        for (int i = 0; i < players.Count; i++)
        {
            players[i].resetPlayer();
            // An empty pot puts every seat back in play. A carried-over pot keeps out any seat
            // that forfeited the last round.
            players[i].activeInTable = tableToken == 0 ? true : players[i].activeInTable;
            players[i].declarSymbol.SetActive(i == DealStart);
        }

        yield return new WaitForSeconds(0.5f);
        // With an empty pot, a human below 1250 tokens pauses the game and sees the out-of-tokens
        // prompt. Dealing waits until GameManager.isPause is cleared.
        if (tableToken == 0 && humanPlayer.playerToken < 1250)
        {
            GameManager.isPause = true;
            //display out of tokens here
            GeneralFunctions.instance.OnOutOfToken();
            
        }
        yield return new WaitWhile(() => GameManager.isPause);
        // A purchase made while dealing waited is saved by InAppScript, so the seat reads it back.
        humanPlayer.playerToken = GameManager.getToken();
        TableToken.SetActive(true);
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].activeInTable == true)
            {
                players[i].Token.SetActive(true);
                LeanTween.move(players[i].Token, TableToken.transform.position, 0.5f);
                // Each active seat loses the full gameBatToken, but only the part left after
                // deductPercent goes into the pot.
                players[i].playerToken = players[i].playerToken - gameBatToken;
                tableToken = tableToken + gameBatToken * (1 - deductPercent/100);
            }
        }

        yield return new WaitForSeconds(0.4f);
        for (int i = 0; i < players.Count; i++)
        {
            // Saves the balances changed by the buy-in.
            players[i].saveTakenChanges();
        }

        if (GameManager.isSound() && token_in_pot != null)
            AudioSource.PlayClipAtPoint(token_in_pot, transform.position);

        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < players.Count; i++)
        {
            players[i].Token.SetActive(false);
            // Moves each token icon back to its seat so later pot animations start from there.
            players[i].Token.transform.position = players[i].cardsContainer.transform.position;
        }

        yield return new WaitForSeconds(2f);
        TableToken.SetActive(false);
        List<Card> deck = createDeck();
        Card.Shuffle(deck);

        int posX = -32; //location of First Card

        GetComponent<AudioSource>().enabled = GameManager.isSound();
        // Deals round-robin from DealStart, one card per active seat on each of nine passes.
        // Inactive seats are skipped but still move p forward. With 4 active seats, 36 of the 52
        // cards are dealt. Pass i puts its card at x = -32 + 8i, so -32 up to 32.
        for (int i = 0; i < 9; i++)//9 is the number of cards in hand
        {
            //Dealing Card to each player
            int p = DealStart;
            for (int j = 0; j < players.Count; j++)
            {
                if (players[p].activeInTable == true)
                {
                    players[p].cards.Add(deck[0]);
                    GameObject temp = deck[0].gameObject;
                    temp.transform.position = Vector2.zero;
                    temp.transform.parent = players[p].cardsContainer.transform;
                    temp.transform.SetSiblingIndex(i);
                    // Raises the depth by the pass number so later cards draw over earlier ones.
                    temp.GetComponent<UIWidget>().depth = temp.GetComponent<UIWidget>().depth + i;
                    temp.transform.localScale = Vector2.one;
                    // The card starts turned 180 degrees and spins back to 0 while it slides into
                    // place.
                    temp.transform.localRotation = Quaternion.Euler(0, 0, 180f);

                    LeanTween.rotateLocal(temp, new Vector3(0, 0, 0), 0.1f);
                    LeanTween.moveLocal(temp, new Vector3(posX, 0, 0), 0.1f);
                    yield return new WaitForSeconds(0.1f);
                    // The card leaves the deck only after its animation starts, so deck[0] always
                    // points at the card being dealt.
                    deck.RemoveAt(0);
                }
                p++;
                if (p == players.Count) p = 0;
            }
            posX = posX + 8;//distance between two card
        }
        GetComponent<AudioSource>().enabled = false;
        // Destroys the cards nobody received.
        destroyCards(deck);

        yield return new WaitForSeconds(0.5f);
        TableToken.SetActive(true);

        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].activeInTable)
            {
                players[i].collectAllCards();
            }
        }

        yield return new WaitForSeconds(1f);

        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].activeInTable)
            {
                players[i].sortCards();
            }
        }
        startTimer();

        // Log Amplitude event
        Amplitude.Instance.logEvent("Game_Play_Start");
	}

    /// <summary>
    /// Shows the claim buttons and the timer, sets time back to totalTime and starts the
    /// once-per-second UpdateTimer chain.
    /// </summary>
    public void startTimer()
    {

            Btn4Kind.SetActive(true);
            Btn4Pair.SetActive(true);
            Timer.SetActive(true);
            time = totalTime;
            UpdateTimer();
        
    }

    void UpdateTimer()
    {
        // The count drops before it is shown, so totalTime 45 first shows 00:44. A value of 75
        // would show 01:15.
        time--;
        Timer.GetComponent<UILabel>().text = Mathf.Floor(time / 60).ToString("00") + ":" + (time % 60).ToString("00");
        if(time <= 0){
            stopTimer();
            // Firing an amplitude event
            Amplitude.Instance.logEvent("Time_Up_Dialog_Show");
        }    
        // Hiding the timer, here or in stopTimer, ends the chain. An Invoke already scheduled
        // still runs one more time.
        if (Timer.activeSelf)
            Invoke("UpdateTimer", 1f);
    }

    public void stopTimer()
    {
		// Returns when the timer is already hidden, so the buttons are hidden and the time-up
		// prompt raised at most once per countdown.
		if (!Timer.activeInHierarchy)
			return;
        Timer.SetActive(false);
        Btn4Kind.SetActive(false);
        Btn4Pair.SetActive(false);
        // The time-up offer appears only if time ran out, the human has built no hands and no
        // claim is under way.
        if (humanPlayer.hands.Count == 0 && !isClaim4 && time <= 0)
        {
            popupType = 4;
            popuptitle = "[b]TIME IS UP![b] ";
            popuptext = "Auto-Arrange your cards for $600 tokens?";
            lblYes.text = "ARRANGE";
            lblNo.text = "FORFEIT";
            popupTime = 8;
            Showpopup(false);
            HideInSec();
        }

    }

    /// <summary>
    /// Empties the given list in place and destroys each card's GameObject. Passing a player's
    /// cards list clears that list too.
    /// </summary>
    void destroyCards(List<Card> cards)
    {
        while (cards.Count != 0)
        {
            Destroy(cards[0].gameObject);
            cards.RemoveAt(0);
        }
    }

    /// <summary>
    /// Shows msg on the table label and schedules HideMessage after sec seconds.
    /// </summary>
    public void ShowMessage(string msg, float sec = 1)
    {
        tableMessage.text = msg;
        tableMessage.gameObject.SetActive(true);
        Invoke("HideMessage", sec);
    }

    public void HideMessage()
    {
        tableMessage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the hands container only for active seats, then reveals starting at the current
    /// handIndex.
    /// </summary>
    public void startShow()
    {
        for (int i = 0; i < players.Count; i++)
        {
            players[i].HandsContainer.SetActive(players[i].activeInTable);
        }
        StartCoroutine(showingPlayerHand());
    }

    System.Collections.IEnumerator showingPlayerHand()
    {
        // Starts at the seat after DealStart and wraps around. With 4 seats and DealStart 3, it
        // starts at seat 0.
        int p = DealStart >= (players.Count - 1) ? 0 : DealStart + 1;
        for (int i = 0; i < players.Count; i++)
        {

            if (players[p].activeInTable)
            {
                players[p].showHand(handIndex);
                yield return new WaitForSeconds(1);
            }

            p++;
            if (p == players.Count) p = 0;
        }
        yield return new WaitForSeconds(1);

        //Who will win this round
        int s = players[0].activeInTable ? 0 : 1;
        Player p1 = players[s];
        Player d1 = null;
        Player d2 = null;
        bool draw = false;
        // Each active seat is checked against the current leader. A higher hand takes the lead and
        // clears any draw. An equal hand marks a draw between the two, until a later higher hand
        // takes the lead and clears it.
        for (int i = s + 1; i < players.Count; i++)
        {
            if (players[i].activeInTable)
            {
                if (players[i].hands[handIndex].isHigh(p1.hands[handIndex]))
                {
                    p1 = players[i];
                    // Sets DealStart to the seat before the new leader, so the leader reveals
                    // first in the next hand.
                    DealStart = (i == 0) ? players.Count - 1 : i - 1;
                    draw = false;
                }
                else if (players[i].hands[handIndex].isEqual(p1.hands[handIndex]))
                {
                    draw = true;
                    d1 = players[i];
                    d2 = p1;
                }
            }
        }

        // On a draw, winners[handIndex] stays null.
        if (!draw)
        {
            p1.handSignOn(handIndex, false);
            winners[handIndex] = p1;
            ShowMessage(p1.playerName + winningMessage[handIndex], 3);
        }
        else
        {
            ShowMessage("DRAW .. " + d1.playerName + " and " + d2.playerName, 2);
            d1.handSignOn(handIndex, true);
            d2.handSignOn(handIndex, true);
        }
        

        yield return new WaitForSeconds(2f);

        //second win
        if (handIndex == 1 && winners[0] != null && winners[1] != null && winners[0].Equals(winners[1]))
        {
            winners[1].winnerSymbor.SetActive(true);
            winners[1].Token.transform.position = Vector2.zero;
            winners[1].Token.SetActive(true);
            LeanTween.move(winners[1].Token, winners[1].cardsContainer.transform.position, 0.5f);
            yield return new WaitForSeconds(0.5f);
            winners[1].playerToken += tableToken;
            tableToken = 0;
            winners[1].Token.SetActive(false);
            ShowMessage(winners[1].playerName + " WINS THE POT", 2.5f);
            if (GameManager.isSound() && two_hand != null)
                AudioSource.PlayClipAtPoint(two_hand, transform.position);
            yield return new WaitForSeconds(3);
        }

        //Claim 3 win
        if (handIndex == 2 && winners[2] != null && winners[1] != null && winners[2].Equals(winners[1]))
        {
            winners[1].winnerSymbor.SetActive(true);
        }
        yield return new WaitForSeconds(2);
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].activeInTable)
            {
                players[i].hideHand();
            }
        }

        yield return new WaitForSeconds(1f);

        // DealStart may have moved, so each later hand starts its reveal from the last leader.
        handIndex++;
        if (handIndex < 3)
        {
            StartCoroutine(showingPlayerHand());
        }
        else
        {
            yield return new WaitForSeconds(1f);
            StartCoroutine(GameOver());
        }

    }

    System.Collections.IEnumerator GameOver()
    {
        // Pays out when one seat won two hands in a row, 0 and 1 or 1 and 2. Both cases share
        // winners[1]. A drawn middle hand leaves winners[1] null and sends the round to the draw
        // branch, where the pot is kept for the next deal.
        if ((winners[0] != null && winners[1] != null && winners[0].Equals(winners[1])) || (winners[1] != null && winners[2] != null && winners[1].Equals(winners[2])))
        {
            bool bonuswin = false;
            winners[1].winnerSymbor.SetActive(true);

            // A sweep of all three hands. Every other seat in players, active or not, pays
            // gameBatToken straight to the winner. This comes on top of the pot paid after hand 1.
            // With four seats, the winner gains 3 × 1250 = 3750 more.
            if (winners[0] != null && winners[1] != null && winners[2] != null && winners[0].Equals(winners[1]) && winners[1].Equals(winners[2]))
            {
                bonuswin = true;
                if (GameManager.isSound() && three_hand != null)
                    AudioSource.PlayClipAtPoint(three_hand, transform.position);
                ShowMessage("CONGRATULATIONS..SALUTE", 1.5f);
                for (int i = 0; i < players.Count; i++)
                {
                    if (!players[i].Equals(winners[1]))
                    {
                        players[i].Token.SetActive(true);
                        LeanTween.move(players[i].Token, winners[0].cardsContainer.transform.position, 0.4f);
                        players[i].playerToken = players[i].playerToken - gameBatToken;
                    }
                }

                yield return new WaitForSeconds(0.4f);
                for (int i = 0; i < players.Count; i++)
                {
                    if (!players[i].Equals(winners[1]))
                    {
                        winners[1].playerToken += gameBatToken;
                        players[i].Token.SetActive(false);
                        players[i].Token.transform.position = players[i].cardsContainer.transform.position;
                    }
                }

                yield return new WaitForSeconds(1.5f);
                // Already zero from the hand-1 payout. This makes sure no pot carries over.
                tableToken = 0;
                // Log Amplitude event
                if (winners[0].Equals(humanPlayer))
                {
                    Amplitude.Instance.logEvent("Win_With_Three_Consecutive_Hand");
                }
                else
                {
                    Amplitude.Instance.logEvent("Loss_With_Three_Consecutive_Hand");
                }
                
            }
            else if (winners[1] != null && winners[2] != null && winners[1].Equals(winners[2]))
            {
                winners[1].Token.transform.position = Vector2.zero;
                winners[1].Token.SetActive(true);
                LeanTween.move(winners[1].Token, winners[1].cardsContainer.transform.position, 0.5f);
                yield return new WaitForSeconds(0.5f);
                winners[1].playerToken += tableToken;
                tableToken = 0;
                winners[1].Token.SetActive(false);
                ShowMessage(winners[1].playerName + " WINS THE POT", 2.5f);
                if (GameManager.isSound() && two_hand != null)
                    AudioSource.PlayClipAtPoint(two_hand, transform.position);
                    yield return new WaitForSeconds(3);
            }

            tableToken = 0;
            winners[1].winnerSymbor.SetActive(false);

			// A sweep logs only its own event, not the two-hand one.
			if (!bonuswin)
			{
                // Log Amplitude event
                if (winners[1].Equals(humanPlayer))
                {
                    Amplitude.Instance.logEvent("Win_With_Two_Consecutive_Hand");
                }
                else
                {
                    Amplitude.Instance.logEvent("Loss_With_Two_Consecutive_Hand");
                }
			}

		}
        else
		{
            // No two hands in a row went to one seat. tableToken is left as it is, so the pot
            // rolls into the next deal.
            print("Draw");
            ShowMessage("YIPPEE..WE HAVE A DRAW", 1.5f);
			if (GameManager.isSound() && draw_hand != null)
				AudioSource.PlayClipAtPoint(draw_hand, transform.position);
            yield return new WaitForSeconds(2);
            // Log Amplitude event
            Amplitude.Instance.logEvent("Draw");
		}

        // destroyCards also empties each cards list before the balances are saved.
        for (int i = 0; i < players.Count; i++)
        {
            destroyCards(players[i].cards);
            players[i].saveTakenChanges();
        }

        ShowMessage("Next round will start in 3 seconds", 1f);
		yield return new WaitForSeconds(1f);
		ShowMessage("Next round will start in 2 seconds", 1f);
		yield return new WaitForSeconds(1f);
		ShowMessage("Next round will start in 1 seconds", 1f);
		yield return new WaitForSeconds(1f);
		StartCoroutine(dealCard());
    }

    public void onTweenOver()
	{
		isPlaying = false;
    }

    public void Showpopup(bool showOk = false)
    {
        // popup.Toggle reverses the tween on each call, so Showpopup toggles only a hidden popup
        // and an open one just takes the new text. Both are skipped while isPlaying is set.
        if (isPlaying) return;

        lblTitle.text = popuptitle;
        lblText.text = popuptext;
        if (showOk)
        {
            btnOk.SetActive(true);
            btnYes.SetActive(false);
            btnNo.SetActive(false);
        }
        else
        {
            btnOk.SetActive(false);
            btnYes.SetActive(true);
            btnNo.SetActive(true);
        }

        if (!isShow) popup.Toggle();
        isShow = true;
    }
    /// <summary>
    /// Toggle reverses the tween from whatever state it is in. That is why the callers here check
    /// isShow first.
    /// </summary>
    public void Hidepopup()
    {
        if (isPlaying) return;
        isShow = false;
        popup.Toggle();
    }

    /// <summary>
    /// Acts on popupType. Type 2 has no Yes action because its popup shows only OK. Type 5 loads
    /// the main menu without hiding the popup.
    /// </summary>
    public void onYes()
    {
        if (!isShow) return;
        if (popupType == 1)
        {
            Hidepopup();
            // Claim4ofKind checks the cards again and does nothing if they do not qualify.
            Claim4ofKind(humanPlayer);
        }
        else if (popupType == 3)
        {
            Hidepopup();
            Claim4pairs(humanPlayer);
        }
        else if (popupType == 4)
        {
            Hidepopup();
            StartCoroutine(AutoArrange());
        }
        else if (popupType == 5)
        { //exit to lobby
            GeneralFunctions.instance.loadMainMenu();
        }
    }

    /// <summary>
    /// Also called by HideInSec when the countdown ends, so a prompt that times out acts as No.
    /// </summary>
    public void onNo()
    {
        if (!isShow) return;
        // Cancelling a claim clears isClaim4, so a later time-up prompt can appear again.
        if (popupType == 1 || popupType == 3)
        {
            isClaim4 = false;
        }
        else if (popupType == 2)
        {
            // When onNo runs for the sorry notice, the reveal starts.
            isClaim4 = false;
            startShow();
        }
        else if (popupType == 4)
        {
            // A No counts as forfeit only after time ran out with no hands built. A No to the
            // voluntary auto-arrange offer just hides the popup. The check time == 0 holds because
            // time steps down by whole seconds from a whole totalTime.
            if (humanPlayer.hands.Count <= 0 && time == 0)
            {
                isClaim4 = false;
                // The human sits out the reveal. Their cards move under Inactivecard, are hidden
                // and stop taking input.
                humanPlayer.activeInTable = false;
                isStartShow = true;
                stopTimer();
                humanPlayer.SortTool.SetActive(false);
                for (int i = 0; i < humanPlayer.cards.Count; i++)
                {
                    humanPlayer.cards[i].transform.parent = humanPlayer.Inactivecard.transform;
                    humanPlayer.cards[i].GetComponent<Collider>().enabled = false;
                    humanPlayer.cards[i].hideCard();
                }

                startShow();
            }
        }
        Hidepopup();
    }

    /// <summary>
    /// Shows popupTime and calls itself again a second later, lowering popupTime each time. With
    /// popupTime 5 the label shows 5, 4, 3, 2, 1, and onNo runs on the next call. CancelInvoke
    /// keeps only one chain running when a new prompt restarts the count. Once the popup is hidden,
    /// the chain stops.
    /// </summary>
    public void HideInSec()
    {
        if (!isShow) return;
        if (popupTime > 0)
        {
            lblTitle.text = popuptitle;
            lblTime.text = popupTime + string.Empty;
            CancelInvoke("HideInSec");
            Invoke("HideInSec", 1);
        }
        else
        {
            onNo();
        }
        popupTime--;
    }

    public void On4ofKind()
    {
        popupType = 1;
        popuptitle = "[b]CLAIM 4 OF A KIND[b] ";
        popuptext = "Sure you want to claim 4 of a Kind?";
        lblYes.text = "CLAIM";
        lblNo.text = "CANCEL";
        popupTime = 5;
        // Set when the prompt opens, so a countdown ending while it is open does not raise the
        // time-up prompt.
        isClaim4 = true;
        Showpopup(false);
        HideInSec();
    }
    /// <summary>
    /// Accepts only when Card.getNoOfSameValue reports 4. Otherwise it clears isClaim4 and nothing
    /// else happens.
    /// </summary>
    public void Claim4ofKind(Player p1)
    {
        isClaim4 = true;
        if (Card.getNoOfSameValue(p1.cards) == 4)
        {
            humanPlayer.SortTool.SetActive(false);
            stopTimer();
            StartCoroutine(show4OfKind(p1));

        }
        else
        {
            isClaim4 = false;
            //invalid use of buton
        }
    }

    /// <summary>
    /// Hides every seat's cards under Inactivecard, then shows the claimer's four matching cards
    /// face up, enlarged in their HandShow area, before handing the claim to GameOver.
    /// </summary>
    System.Collections.IEnumerator show4OfKind(Player p1)
    {
        //hide cards
        for (int i = 0; i < players.Count; i++)
        {
            for (int j = 0; j < players[i].cards.Count; j++)
            {
                GameObject temp = players[i].cards[j].gameObject;
                temp.transform.parent = players[i].Inactivecard.transform;
                players[i].cards[j].hideCard();
                temp.transform.localPosition = new Vector3(0, 0, 0);
                temp.transform.SetSiblingIndex(j);
                temp.GetComponent<UIWidget>().depth = 6 + j;
                temp.transform.localScale = Vector2.one;
            }
        }

        yield return new WaitForSeconds(1.5f);

        p1.winnerSymbor.SetActive(true);
        List<Card> temphand = new List<Card>();
        foreach (Card c in p1.cards)
        {
            // Collects the cards of any value held four times. If two values qualify, the last one
            // checked is kept.
            int sameValueCount = p1.cards.FindAll(obj => obj.value == c.value).Count;
            if (sameValueCount == 4)
            {
                temphand = p1.cards.FindAll(obj => obj.value == c.value);
            }
        }
        // The row starts at 0 or at -70, depending on showHandPosX, and each card sits difX
        // further along.
        float posx = p1.showHandPosX == 0 ? 0 : -70;
        for (int i = 0; i < temphand.Count; i++)
        {
            temphand[i].transform.parent = p1.HandShow.transform;
            temphand[i].transform.localScale = Vector3.one;


            LeanTween.moveLocal(temphand[i].gameObject, new Vector3(posx, 0, 0), 0.3f);
            LeanTween.scale(temphand[i].gameObject, new Vector3(3, 3, 3), 0.3f);
            posx += p1.difX;
        }
            yield return new WaitForSeconds(0.35f);
        for (int i = 0; i < temphand.Count; i++)
        {
            // Turns to 90 degrees edge-on, switches to the face, then turns back: this reads as a
            // flip.
            LeanTween.rotateLocal(temphand[i].gameObject, new Vector3(0, 90, 0), 0.1f);
        }

        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < temphand.Count; i++)
        {
            temphand[i].showCard();
            LeanTween.rotateLocal(temphand[i].gameObject, new Vector3(0, 0, 0), 0.1f);
        }

        ShowMessage("FOUR OF A KIND", 3f);
        if (GameManager.isSound() && two_hand != null)
            AudioSource.PlayClipAtPoint(two_hand, transform.position);
        yield return new WaitForSeconds(3f);
        //hide hand
        for (int i = 0; i < players.Count; i++)
        {
            
            for (int j = 0; j < players[i].cards.Count; j++)
            {
                LeanTween.move(players[i].cards[j].gameObject, Vector3.zero, 0.6f);
                LeanTween.scale(players[i].cards[j].gameObject, Vector3.zero, 0.4f);
            }
        }
        yield return new WaitForSeconds(2f);

        // The claim counts as winning hands 1 and 2, so GameOver pays the pot to p1 through its
        // hands 1 and 2 branch. winners[0] is left as it is.
        winners[1] = p1;
        winners[2] = p1;
        StartCoroutine(GameOver());
    }

    ////////################# Claim 4 Pair ###################### 
    public void On4pairs()
    {
        popupType = 3;
        popuptitle = "[b]CLAIM 4 PAIRS[b] ";
        popuptext = "Sure you want to claim 4 Pairs?";
        lblYes.text = "CLAIM";
        lblNo.text = "CANCEL";
        popupTime = 5;
        isClaim4 = true;
        Showpopup(false);
        HideInSec();
    }
    /// <summary>
    /// Accepts only when Card.is4Pair approves the cards. Otherwise it clears isClaim4.
    /// </summary>
    public void Claim4pairs(Player p1)
    {
        isClaim4 = true;
        if (Card.is4Pair(p1.cards))
        {
            humanPlayer.SortTool.SetActive(false);
            stopTimer();
            StartCoroutine(show4pair(p1));
            
        }
        else
        {
            isClaim4 = false;
            //invalid use of buton
        }
    }
    System.Collections.IEnumerator show4pair(Player p1)
    {
        //hide cards
        for (int i = 0; i < players.Count; i++)
        {
            for (int j = 0; j < players[i].cards.Count; j++)
            {
                GameObject temp = players[i].cards[j].gameObject;
                temp.transform.parent = players[i].Inactivecard.transform;
                players[i].cards[j].hideCard();
                temp.transform.localPosition = new Vector3(0, 0, 0);
                temp.transform.SetSiblingIndex(j);
                temp.GetComponent<UIWidget>().depth = 6 + j;
                temp.transform.localScale = Vector2.one;
            }
        }

        yield return new WaitForSeconds(1.5f);

        // The row starts at 0 or -120, depending on showHandPosX, with difX between cards.
        float posx = p1.showHandPosX == 0 ? 0 : -120;
        List<Card> temphand = new List<Card>();
        // Sorts by value, then pairs equal neighbours and skips each partner. For values 3, 3, 3,
        // 5, 5 this gives (3, 3) and (5, 5), and the third 3 stays unpaired.
        p1.cards.Sort(delegate (Card x, Card y)
        {
            return x.value.CompareTo(y.value);
        });

        for (int i = 0; i < p1.cards.Count - 1; i++)
        {
            if (p1.cards[i].value == p1.cards[i + 1].value)
            {
                temphand.Add(p1.cards[i]);
                temphand.Add(p1.cards[i + 1]);
                i++;
            }
        }

        for (int i = 0; i < temphand.Count; i++)
        {
            temphand[i].transform.parent = p1.HandShow.transform;
            temphand[i].transform.localScale = Vector3.one;
            temphand[i].GetComponent<UIWidget>().depth =  7 + i;
            LeanTween.moveLocal(temphand[i].gameObject, new Vector3(posx, 0, 0), 0.3f);
            LeanTween.scale(temphand[i].gameObject, new Vector3(3, 3, 3), 0.3f);
            posx += p1.difX;
        }
        yield return new WaitForSeconds(0.35f);

        for (int i = 0; i < temphand.Count; i++)
        {
            LeanTween.rotateLocal(temphand[i].gameObject, new Vector3(0, 90, 0), 0.1f);
        }

        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < temphand.Count; i++)
        {
            temphand[i].showCard();
            LeanTween.rotateLocal(temphand[i].gameObject, new Vector3(0, 0, 0), 0.1f);
        }

        ShowMessage("FOUR PAIRS", 3f);
        yield return new WaitForSeconds(3f);

        //hide hand
        for (int i = 0; i < players.Count; i++)
        {
            for (int j = 0; j < players[i].cards.Count; j++)
            {
                LeanTween.move(players[i].cards[j].gameObject, Vector3.zero, 0.6f);
                LeanTween.scale(players[i].cards[j].gameObject, Vector3.zero, 0.4f);
            }
        }
        yield return new WaitForSeconds(2f);

        // Fills winners with seats 0, 1 and 2, so at least three seats are needed. With three
        // different seats no two entries next to each other match, and GameOver takes its draw
        // branch.
        winners[0] = players[0];
        winners[1] = players[1];
        winners[2] = players[2];
        StartCoroutine(GameOver());
    }

    /// <summary>
    /// showOk hides Yes and No. Type 2 makes the countdown's onNo start the reveal.
    /// </summary>
    public void showSorry()
    {
        popupType = 2;
        popuptitle = "[b]SORRY![b] ";
        popuptext = "Sorry! Cards not arranged per rule. Wait for the next round to begin.";
        popupTime = 5;
        Showpopup(true);
        HideInSec();
        Amplitude.Instance.logEvent("Sorry_Dialog_Show");
    }

    /// <summary>
    /// Uses the same popupType 4 as the time-up prompt, so Yes runs AutoArrange. Here time is not
    /// 0, so No only closes the popup.
    /// </summary>
    public void OnAutoArrange()
    {
        popupType = 4;
        popuptitle = "[b]AUTO ARRANGE[b] ";
        popuptext = "Auto-Arrange your cards for $600 tokens?";
        lblYes.text = "ARRANGE";
        lblNo.text = "CANCEL";
        popupTime = 5;
        Showpopup(false);
        HideInSec();
        Amplitude.Instance.logEvent("Auto_Arrange_Option_Click");
    }

    /// <summary>
    /// Takes 600 tokens, passes a copy of the human's cards to AIPlayer.ThinkAI, which fills
    /// sortedCard, then puts a copy of that list in place and lays it out in the grid.
    /// </summary>
    System.Collections.IEnumerator AutoArrange()
    {
        humanPlayer.playerToken -= 600;

        List<Card> aiCard = new List<Card>(humanPlayer.cards);
        List<Card> sortedCard = new List<Card>();
        AIPlayer.ThinkAI(aiCard, sortedCard);
        humanPlayer.cards = new List<Card>(sortedCard);
        humanPlayer.arrangInGrid();

        foreach (Card c in humanPlayer.cards)
        {
            // With colliders off, the arranged cards no longer take input.
            c.GetComponent<Collider>().enabled = false;
        }
        humanPlayer.SortTool.SetActive(false);

        yield return new WaitForSeconds(3f);

        // Skips building hands if the human forfeited during the 3-second wait.
        if (!isStartShow)
        {
            humanPlayer.CreateHands();
        }

        Amplitude.Instance.logEvent("Auto_Arrange_Button_Click");
    }

    public void OnExit()
    {
        // Type 5: Yes loads the main menu, and No or timing out just hides the popup.
        popupType = 5;
        popuptitle = "[b]EXIT TO LOBBY[b] ";
        popuptext = "Are you sure you want to leave the game?";
        lblYes.text = "LEAVE";
        lblNo.text = "STAY";
        popupTime = 5;
        Showpopup(false);
        HideInSec();
        Amplitude.Instance.logEvent("Exit_To_Lobby_Option_Click");
    }

    /// <summary>
    /// Each clip this class plays is skipped when it is unassigned or when sound is off.
    /// </summary>
    public AudioClip token_in_pot;
    public AudioClip card_show;
    public AudioClip suit_arrange;
    public AudioClip hi_lo_arrange;
    public AudioClip one_hand;
    public AudioClip two_hand;
    public AudioClip three_hand;
    public AudioClip draw_hand;
}
