/*
 * Drives the local player's turn. Name, avatar and tokens come from GameManager. collectAllCards
 * moves the dealt cards into a grid face up. The player can reorder them there with the sort
 * buttons or by dragging. CreateHands reads the final left-to-right order, builds three hands, and
 * starts the show only if they run from strongest to weakest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HumanPlayer : Player
{
    public UIGrid displayGrid;
    public GameObject SortTool, Line1, Line2;
    void Start()
    {
        playerToken = GameManager.getToken();
        GetComponent<UISprite>().spriteName = GameManager.getAvatar();
        playerName = GameManager.getPlayerName();
    }

    public override void saveTakenChanges()
    {
        GameManager.setToken(playerToken);
    }

    public override void collectAllCards()
    {
        foreach (Card card in cards)
        {
            LeanTween.moveLocalX(card.gameObject, 0, 0.2f);
        }
        // The coroutine starts after the slide-to-zero tweens are launched, so the cards move into
        // the grid 0.1 seconds later.
        StartCoroutine(moveToScrollView());
    }

    IEnumerator moveToScrollView()
    {
        yield return new WaitForSeconds(.1f);

        foreach (Card card in cards)
        {
            card.transform.parent = displayGrid.transform;
            card.transform.localPosition = Vector2.zero;
            // The z scale of 0 flattens each card in the 2D UI.
            card.transform.localScale = new Vector3(4.5f, 4.5f, 0);

            card.showCard();
            card.GetComponent<Collider>().enabled = true;
            NGUITools.MarkParentAsChanged(card.gameObject);
        }

        yield return new WaitForSeconds(.2f);

        // A second pass after 0.2 seconds turns face up every card in the grid, not only this
        // player's list.
        foreach (Transform card in displayGrid.GetChildList())
        {
            card.GetComponent<Card>().showCard();
        }

        if (GameManager.isSound() && Table.intance.card_show != null)
            AudioSource.PlayClipAtPoint(Table.intance.card_show, Table.intance.transform.position, 1);

        displayGrid.Reposition();
    }

    public override void sortCards()
    {
        // The two divider lines are placed at grid children 2 and 5, splitting the cards into
        // groups of three. The grid needs at least six children. Both lines take Line1's y.
        Line1.transform.position = new Vector2(displayGrid.GetChild(2).position.x, Line1.transform.position.y);
        Line2.transform.position = new Vector2(displayGrid.GetChild(5).position.x, Line1.transform.position.y);
        SortTool.SetActive(true);
    }

    public override void CreateHands()
    {
        Table.intance.isStartShow = true;
        // Sorting by local x captures the order the player left on screen, so the first three
        // cards form hand 0.
        cards.Sort(delegate (Card a, Card b)
        {
            return a.transform.localPosition.x.CompareTo(b.transform.localPosition.x);
        });
        Table.intance.stopTimer();
        SortTool.SetActive(false);
        for (int i = 0; i < cards.Count; i++)
        {
            cards[i].transform.parent = cardsContainer.transform;
            cards[i].GetComponent<Collider>().enabled = false;
            cards[i].hideCard();
        }

        base.CreateHands();

        // The arrangement is accepted only when each hand is at least as strong as the next.
        // Otherwise the player is taken out of the table and shown the sorry screen.
        if ((hands[0].isHigh(hands[1]) || hands[0].isEqual(hands[1])) && (hands[1].isHigh(hands[2]) || hands[1].isEqual(hands[2])))
            Table.intance.startShow();
        else
        {
            activeInTable = false;
            Table.intance.showSorry();
        }

    }

    public void HiLoArrange()
    {
        cards.Sort(delegate (Card b, Card a)
        {
            return a.value.CompareTo(b.value);
        });
        if (GameManager.isSound() && Table.intance.hi_lo_arrange != null)
            AudioSource.PlayClipAtPoint(Table.intance.hi_lo_arrange, this.transform.position, 1);
        arrangInGrid();

        Amplitude.Instance.logEvent("Hi_Lo_Button_Click");
    }

    public void suitArrange()
    {
        cards.Sort(delegate (Card b, Card a)
        {
            // The key is suit index times 15 plus value, sorted descending. For values below 15
            // this groups by suit, then by value. For example, suit 1 with value 10 gives 25,
            // which sorts after suit 2 with value 3, which gives 33.
            return ((int)a.type * 15 + (int)a.value).CompareTo((int)b.type * 15 + (int)b.value);
        });
        if (GameManager.isSound() && Table.intance.suit_arrange != null)
            AudioSource.PlayClipAtPoint(Table.intance.suit_arrange, this.transform.position, 1);
        arrangInGrid();

        Amplitude.Instance.logEvent("Suit_Button_Click");
    }



    public void arrangInGrid()
    {
        // Sibling order and local x both follow the list order, starting at half the total row
        // width and stepping by cellWidth. CreateHands later reads that x order.
        float x = (cards.Count * displayGrid.cellWidth) / 2;

        for (int i = 0; i < cards.Count; i++)
        {
            cards[i].transform.SetSiblingIndex(i);
            cards[i].transform.localPosition = new Vector2(x, 0);
            x += displayGrid.cellWidth;

        }
        displayGrid.Reposition();
    }

}
