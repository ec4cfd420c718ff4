/*
 * Holds one three-card hand and ranks it: three of a kind, then straight flush, straight, flush,
 * pair, and high card. isHigh and isEqual compare two hands on that scale and break ties by card
 * values. AIPlayer and HumanPlayer use both methods to check that hands are arranged strongest
 * first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Hand : MonoBehaviour
{
    public  List<Card> cards;

    public Hand()
    {
        cards = new List<Card>();
    }

    public int getPointRank()
    {
        int rank = -1;
        // Three of a kind is tested first, so it ranks above a straight flush. An empty hand also
        // matches, because 0 equals its count. A hand with no match gets -1.
        if (Card.getNoOfSameValue(cards) == cards.Count)
        {
            rank = 5;
        }
        else if ( Card.isSequence(cards) && Card.getNoOfSameType(cards) == cards.Count)
        {
            rank = 4;
        }
        else if (Card.isSequence(cards))
        {
            rank = 3;
        }
        else if (Card.getNoOfSameType(cards) == cards.Count)
        {
            rank = 2;
        }
        else if(Card.getNoOfSameValue(cards) > 1)
        {
            rank = 1;
        }
        return rank;
    }
    public bool isHigh(Hand h)
    {
        if (getPointRank() > h.getPointRank())
            return true;
        else if (getPointRank() < h.getPointRank())
            return false;
        else
        {
            // Two pair hands are compared by the paired value first, then by the odd card.
            if (getPointRank() == 1) // In 2 same card, same value only.
            {
                int maxSameValue = 0;
                CardValue value = CardValue.Two;
                foreach (Card c in cards)
                {
                    int temp = cards.FindAll(obj => obj.value == c.value).Count;
                    // On a tie in count, the later card's value replaces the current one. For a
                    // pair plus one odd card, the pair value is kept once a count of 2 is seen.
                    value = maxSameValue > temp ? value : c.value;
                    maxSameValue = maxSameValue > temp ? maxSameValue : temp;
                }

                // The odd card is the first card whose value differs from the pair.
                Card card = cards.Find(c => c.value != value);

                maxSameValue = 0;
                CardValue h_value = CardValue.Two;
                foreach (Card c in h.cards)
                {
                    int temp = h.cards.FindAll(obj => obj.value == c.value).Count;
                    h_value = maxSameValue > temp ? h_value : c.value;
                    maxSameValue = maxSameValue > temp ? maxSameValue : temp;
                }
                Card h_card = h.cards.Find(c => c.value != h_value);

                if (value > h_value)
                    return true;
                else if (value == h_value)
                {
                    return card.value > h_card.value;
                }
                else
                {
                    return false;
                }
            }

            List<Card> copyCards = new List<Card>(cards);
            copyCards.Sort(delegate (Card y, Card x)
            {
                return x.value.CompareTo(y.value);
            });

            List<Card> copyH_Cards = new List<Card>(h.cards);
            copyH_Cards.Sort(delegate (Card y, Card x)
            {
                return x.value.CompareTo(y.value);
            });
            // Compares values highest first, position by position; fully equal hands return false.
            // It indexes the other hand by this hand's count, so both hands need the same number
            // of cards.
            for (int i=0; i< cards.Count; i++)
            {
                if (copyCards[i].value > copyH_Cards[i].value )
                    return true;
                else if(copyCards[i].value < copyH_Cards[i].value)
                    return false;
            }
        }
        return false;
    }
    /// <summary>
    /// Hands are equal only when their ranks match and their sorted values match position by
    /// position; suits are ignored.
    /// </summary>
    public bool isEqual(Hand h)
    {
        if(getPointRank() == h.getPointRank())
        {
            List<Card> copyCards = new List<Card>(cards);
            copyCards.Sort(delegate (Card y, Card x)
            {
                return x.value.CompareTo(y.value);
            });

            List<Card> copyH_Cards = new List<Card>(h.cards);
            copyH_Cards.Sort(delegate (Card y, Card x)
            {
                return x.value.CompareTo(y.value);
            });
            for (int i = 0; i < cards.Count; i++)
            {
                if (copyCards[i].value != copyH_Cards[i].value)
                    return false;
            }
            return true;
        }
        return false;
    }
}
