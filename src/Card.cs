/*
 * A draggable playing card, plus static helpers that evaluate lists of cards by value and suit for
 * Hand and AIPlayer. A card starts face down. showCard builds its face sprite name from the suit
 * name and the numeric value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Card : UIDragDropItem
{
    public CardType type;
    public CardValue value;

    void Start()
    {
        hideCard();
    }

    [ContextMenu("ShowCard")]
    public void showCard()
    {
        // The sprite name is the suit's enum name followed by the value's integer, so each sprite
        // must be named this way.
        GetComponent<UISprite>().spriteName = type.ToString() + (int)value;
    }
    public void hideCard()
    {
        GetComponent<UISprite>().spriteName = "Fold_Blue";
    }
    protected override void OnDragDropStart()
    {
        base.OnDragDropStart();
    }
    protected override void OnDragDropEnd()
    {
        base.OnDragDropEnd();
    }
    /// <summary>
    /// Returns the largest number of cards that share one value, or 0 for an empty list. For
    /// example, 5 5 9 gives 2.
    /// </summary>
    public static int getNoOfSameValue(List<Card> cards)
    {
        int result = 0;
        foreach (Card card in cards)
        {
            int temp = cards.FindAll(obj => obj.value == card.value).Count;
            result = result > temp ? result : temp;
        }
        return result;
    }
    public static int getNoOfSameType(List<Card> cards)
    {
        int result = 0;
        foreach (Card card in cards)
        {
            int temp = cards.FindAll(obj => obj.type == card.type).Count;
            result = result > temp ? result : temp;
        }
        return result;
    }
    /// <summary>
    /// Returns true for an empty or one-card list. For other lists it sorts values ascending and
    /// requires each step to be exactly +1 in the enum's integer values. A-2-3 is accepted
    /// separately.
    /// </summary>
    public static bool isSequence(List<Card> cards)
    {
        if (isA23(cards))
            return true;

        List<Card> copyCards = new List<Card>(cards);
        copyCards.Sort(delegate (Card x, Card y)
        {
            return x.value.CompareTo(y.value);
        });
        for (int i = 0; i < copyCards.Count - 1; i++)
        {
            if (copyCards[i].value != copyCards[i + 1].value - 1)
                return false;
        }
        return true;
    }
    /// <summary>
    /// Matches only three cards that sort to Two, Three, Ace, which relies on Ace having a higher
    /// enum value than Three.
    /// </summary>
    public static bool isA23(List<Card> cards)
    {
        List<Card> copyCards = new List<Card>(cards);
        copyCards.Sort(delegate (Card x, Card y)
        {
            return x.value.CompareTo(y.value);
        });

        if (copyCards.Count == 3)
        {
            if (copyCards[0].value == CardValue.Two && copyCards[1].value == CardValue.Three && copyCards[2].value == CardValue.Ace)
                return true;
        }
        return false;
    }
    /// <summary>
    /// A-2-3 returns a fixed total; any other list returns the sum of its enum values.
    /// </summary>
    public static int getTotalPoint(List<Card> cards)
    {
        if (isA23(cards))
            return 38;

        int result = 0;
        foreach (Card card in cards)
        {
            result += (int)card.value;
        }
        return result;
    }
    /// <summary>
    /// Counts adjacent equal pairs after sorting and skips past each match, so pairs never overlap.
    /// Four of a kind counts as two pairs.
    /// </summary>
    public static bool is4Pair(List<Card> cards)
    {
        int c = 0;
        List<Card> copyCards = new List<Card>(cards);
        copyCards.Sort(delegate (Card x, Card y)
        {
            return x.value.CompareTo(y.value);
        });
        for (int i = 0; i < copyCards.Count - 1; i++)
        {
            if (copyCards[i].value == copyCards[i + 1].value)
            {
                i++;
                c++;
            }
        }
        return c == 4;
    }
    public static void Shuffle(List<Card> cards)
    {
        int n = cards.Count;
        while (n > 1)
        {
            n--;
            // Fisher–Yates shuffle: the integer Range excludes its maximum, so k falls in 0..n and
            // each position swaps with an earlier or same slot.
            int k = UnityEngine.Random.Range(0, n + 1);
            Card value = cards[k];
            cards[k] = cards[n];
            cards[n] = value;
        }
    }
    public override string ToString()
    {
        return " " + type.ToString() + "'s " + value.ToString();
    }
}
