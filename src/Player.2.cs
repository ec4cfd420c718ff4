using UnityEngine;
using System.Collections.Generic;
using System;

public class Player : MonoBehaviour
{
    public bool activeInTable = true;
    public List<Card> cards;
    public List<CardPack> hands;
    public GameObject HandsContainer;
    public GameObject cardsContainer;
    public GameObject Inactivecard;
    public GameObject SortTool;
    public GameObject HandShow;
    public GameObject declarSymbol;
    public GameObject winnerSymbor;
    public GameObject Token;
    public byte showHandPosX;
    public float showSpeed;
    public string playerName;
    public float playerToken;
    public float difX;

    /// <summary>
    /// Sorts by value only. List.Sort is not stable, so cards of equal value may end up in any
    /// order of type.
    /// </summary>
    public virtual void sortCards()
    {
        cards.Sort(delegate (Card x, Card y)
        {
            return x.value.CompareTo(y.value);
        });
        arrangInGrid();
    }
      
    public void arrangInGrid()
    {
        for (int i = 0; i < cards.Count; i++)
        {
            cards[i].transform.localPosition = new Vector3(cards[i].transform.localPosition.x, 0, 0);
            cards[i].transform.SetSiblingIndex(i);
            // Depth is added on top of the current value, so later cards draw above earlier ones.
            cards[i].GetComponent<UIWidget>().depth = cards[i].GetComponent<UIWidget>().depth + i;
            if (i != 0)
            {
                LeanTween.moveLocalX(cards[i].gameObject, cards[i - 1].transform.localPosition.x + 20, 0.5f);
            }
        }
    }

    public void CreateHands()
    {
        foreach (Card c in cards)
        {
            c.GetComponent<Collider>().enabled = false;
        }

        // Each pack is five consecutive entries in the current list order, so the order left by
        // sorting or arranging decides the hands.
        hands.Add(new CardPack(new Card[] { cards[0], cards[1], cards[2], cards[3], cards[4] }));
        hands.Add(new CardPack(new Card[] { cards[5], cards[6], cards[7], cards[8], cards[9] }));
        hands.Add(new CardPack(new Card[] { cards[10], cards[11], cards[12], cards[13], cards[14] }));
        // Inactive players still build packs but do not start the reveal.
        if (activeInTable)
        {
            Table.intance.startShow();
        }
    }

    public virtual void showHand(int index)
    {
        // A showHandPosX of 0 starts the row at the centre, and any other value starts it 30 units
        // left. Each further card adds difX.
        float posx = showHandPosX == 0 ? 0 : -30;
        for (int i = 0; i < hands[index].cards.Length; i++)
        {
            hands[index].cards[i].transform.parent = HandShow.transform;
            hands[index].cards[i].GetComponent<UIWidget>().depth = 8 + i;
            hands[index].cards[i].transform.localScale = Vector3.one;
            LeanTween.moveLocal(hands[index].cards[i].gameObject, new Vector3(posx, 0, 0), showSpeed);
            LeanTween.scale(hands[index].cards[i].gameObject, new Vector3(3, 3, 3), showSpeed);
            posx += difX;
        }

        // The face flip starts halfway through the move.
        LeanTween.delayedCall(showSpeed / 2, cardFaceToShow);
    }

    /// <summary>
    /// Reads the table's current handIndex, not the index given to showHand, so the two must still
    /// match when this delayed call fires.
    /// </summary>
    public virtual void cardFaceToShow()
    {
        for (int i = 0; i < hands[Table.intance.handIndex].cards.Length; i++)
        {
            // Turning edge-on to 90 degrees hides the moment step 2 swaps in the face, and then
            // the card turns back to 0.
            LeanTween.rotateLocal(hands[Table.intance.handIndex].cards[i].gameObject, new Vector3(0, 90, 0), 0.1f);
        }

        LeanTween.delayedCall(0.1f, cardFaceToShowStep2);
    }

    public virtual void cardFaceToShowStep2()
    {
        for (int i = 0; i < hands[Table.intance.handIndex].cards.Length; i++)
        {
            hands[Table.intance.handIndex].cards[i].showCard();
            LeanTween.rotateLocal(hands[Table.intance.handIndex].cards[i].gameObject, new Vector3(0, 0, 0), 0.1f);
        }
    }

    public virtual void hideHand()
    {
        for (int i = 0; i < hands[Table.intance.handIndex].cards.Length; i++)
        {
            // Scale reaches zero at 0.4 s, before the 0.6 s move to the world origin ends, so
            // cards vanish on the way.
            LeanTween.move(hands[Table.intance.handIndex].cards[i].gameObject, Vector3.zero, 0.6f);
            LeanTween.scale(hands[Table.intance.handIndex].cards[i].gameObject, Vector3.zero, 0.4f);
        }
        handSignOn(Table.intance.handIndex, false);
    }

    public void collectAllCards()
    {
        for (int i = 0; i < cards.Count; i++)
        {
            cards[i].gameObject.transform.parent = Inactivecard.transform;
            cards[i].hideCard();
            cards[i].transform.localPosition = new Vector3(0, 0, 0);
            cards[i].transform.SetSiblingIndex(i);
            cards[i].GetComponent<UIWidget>().depth = 6 + i;
            cards[i].transform.localScale = Vector2.one;
        }
    }

    public virtual void handSignOn(int index,bool needremove)
    {
        foreach (CardPack c in hands)
        {
            c.handSign.SetActive(false);
        }
        // Only one hand sign is lit per player. The timed removal clears every sign, not just this
        // one.
        hands[index].handSign.SetActive(true);
        if (needremove)
        {
            LeanTween.delayedCall(3.0f, removeHandSign);
        }
    }
    
    public void removeHandSign()
    {
        foreach (CardPack c in hands)
        {
            c.handSign.SetActive(false);
        }
    }

    /// <summary>
    /// Cards are parked and deactivated before the list is cleared. The hand containers are
    /// destroyed, so packs from CreateHands cannot outlive this call.
    /// </summary>
    public void resetPlayer()
    {
        for (int i = 0; i < hands.Count; i++)
        {
            hands[i].handSign.SetActive(false);
        }
        for (int i = 0; i < cards.Count; i++)
        {
            cards[i].gameObject.transform.parent = Inactivecard.transform;
            cards[i].transform.localPosition = new Vector3(0, 0, 0);
            cards[i].transform.SetSiblingIndex(i);
            // Reverse depth puts the first card on top of the stack.
            cards[i].GetComponent<UIWidget>().depth = 10 - i;
            cards[i].transform.localScale = Vector2.one;
            cards[i].Deactivate();
            cards[i].GetComponent<Collider>().enabled = false;
        }
        cards.Clear();
        foreach (CardPack p in hands)
        {
            UnityEngine.Object.Destroy(p.HandContainer);
        }
        hands.Clear();
    }

    public virtual void saveTakenChanges()
    {
        Debug.LogError("Player saving");
    }
}
