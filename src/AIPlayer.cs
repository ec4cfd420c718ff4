/*
 * Controls a computer opponent: it loads a name, avatar and saved token balance from a profile,
 * arranges its dealt cards into three-card hands, and may claim four of a kind through the shared
 * Table. sortCards is the entry point: it may schedule a claim, then passes a copy of the cards to
 * ThinkAI. ThinkAI runs the finder methods in a fixed order. Each finder moves matching groups out
 * of the working list and appends them to the output list. The first nine output cards are then
 * split into three Hand objects, ordered strongest first, and written back as the player's cards
 * before CreateHands runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIPlayer : Player
{
    /// <summary>
    /// Seconds sortCards waits before claiming four of a kind while the human player is still
    /// active at the table.
    /// </summary>
    public float claimTime = 10;

    // Use this for initialization
    void Start()
    {

    }

    public void setAIProfile(AIProfile p)
    {
        playerName = p.Name;
        // The balance is stored under this object's name plus "Token". The profile's TokensBalance
        // is used only when nothing has been saved under that key yet.
        playerToken = PlayerPrefs.GetFloat(this.name + "Token", p.TokensBalance);

        GetComponent<UISprite>().spriteName = p.Avatar;
    }
    public override void saveTakenChanges()
    {
        // An AI that can no longer cover the table's bet gets 5000 tokens before its balance is
        // saved, so it can keep playing.
        if (playerToken < Table.intance.gameBatToken)
            playerToken += 5000;

        PlayerPrefs.SetFloat(this.name + "Token", playerToken);
    }

    public override void collectAllCards()
    {
        foreach (Card card in cards)
        {
            // Slides every card to local x 0 over 0.2 seconds, stacking them.
            LeanTween.moveLocalX(card.gameObject, 0, 0.2f);
        }
    }
    public void claim4OfKind()
    {
        // The table is asked only when no four-of-a-kind claim is open; if one is, this method
        // does nothing further.
        if (!Table.intance.isClaim4)
            Table.intance.Claim4ofKind(this);
        else
        {
            if(Table.intance.time  > 5)
                return;
        }
    }
    public override void sortCards()
    {
        List<Card> cardList = new List<Card>();

        List<Card> copyCards = new List<Card>(cards);

        // A count of 4 means the hand holds four cards of one value. With the human out of the
        // hand the claim is made at once; otherwise it is deferred by claimTime seconds through
        // Unity's Invoke.
        if (Card.getNoOfSameValue(cards) == 4)
        {
            if (!Table.intance.humanPlayer.activeInTable)
                claim4OfKind();
            else
                Invoke("claim4OfKind", claimTime);
        }
        // ThinkAI empties copyCards as it groups them, so a copy is passed and the real list is
        // replaced only afterwards.
        ThinkAI(copyCards, cardList);

        cards = new List<Card>(cardList);

        // Add cards to separeted list, i.e 1st & 2nd
        CreateHands();
    }
    /// <summary>
    /// The finder order sets priority: a card taken by an earlier finder is no longer available to
    /// later ones. For example, three Kings are taken as a triple before any straight or flush can
    /// use one of them.
    /// </summary>
    public static void ThinkAI(List<Card> aiCard, List<Card> sortedCard)
    {
        // Find 3 of a kind
        Find3Pair(aiCard, sortedCard);
        // Find StraightFlush
        FindStraightFlush(aiCard, sortedCard);
        // Find Straight
        FindStraight(aiCard, sortedCard);
        // Find Flush
        FindFlush(aiCard, sortedCard);
        // Find 2 of a kind
        Find2Pair(aiCard, sortedCard);
        // Find High
        FindHigh(aiCard, sortedCard);


        // Requires at least nine cards in sortedCard. The first nine are moved in order into three
        // hands of three, and any extra cards remain in the list.
        List<Hand> h = new List<Hand>();
        for (int i = 0; i < 3; i++)
        {
            h.Add(new Hand());
            for (int x = 0; x < 3; x++)
            {
                h[i].cards.Add(sortedCard[0]);
                sortedCard.RemoveAt(0);
            }
        }

        // For each hand, every earlier slot that does not beat it is swapped with it. This moves
        // stronger hands toward the front, so hand 0 ends up as the best.
        for (int i = 0; i < h.Count; i++)
        {
            for (int x = 0; x < i; x++)
            {
                if (!h[x].isHigh(h[i]))
                {
                    Hand temp = h[i];
                    h[i] = h[x];
                    h[x] = temp;
                }
            }
        }

        // The hands' cards are appended after any cards left from the split, strongest hand first.
        foreach (Hand x in h)
        {
            foreach (Card c in x.cards)
            {
                sortedCard.Add(c);
            }
        }
    }

    /// <summary>
    /// Checks each suit index 0 to 3 separately. Only suits with at least three cards can yield a
    /// straight flush.
    /// </summary>
    private static void FindStraightFlush(List<Card> aiCard, List<Card> sortedCard)
    {
        for (int i = 0; i < 4; i++)
        {
            List<Card> temp = aiCard.FindAll(obj => (int)obj.type == i);
            if (temp.Count >= 3)
            {
                temp.Sort(delegate (Card y, Card x)
                {
                    return x.value.CompareTo(y.value);
                });

                // Slides down the suit's cards, highest first. When the top three form a sequence
                // they are taken; otherwise the highest is dropped. For example, K Q J 9 of one
                // suit yields K Q J, and the lone 9 stops the loop.
                while (temp.Count >= 3)
                {
                    List<Card> subArray = new List<Card>();
                    subArray.Add(temp[0]);
                    subArray.Add(temp[1]);
                    subArray.Add(temp[2]);

                    if (Card.isSequence(subArray))
                    {
                        sortedCard.AddRange(subArray);

                        aiCard.Remove(temp[0]);
                        aiCard.Remove(temp[1]);
                        aiCard.Remove(temp[2]);

                        temp.RemoveRange(0, 3);
                    }
                    else
                    {
                        temp.RemoveAt(0);
                    }
                }
            }
        }
    }
    private static void FindStraight(List<Card> aiCard, List<Card> sortedCard)
    {
        List<Card> tempCards = new List<Card>(aiCard);

        tempCards.Sort(delegate (Card y, Card x)
        {
            return x.value.CompareTo(y.value);
        });

        // Sort better arrang for straight
        for (int i = 1; i < tempCards.Count - 1; i++)
        {
            // A card whose value equals the next card's is moved to the end, so runs of distinct
            // values sit together. For example, 9 8 8 7 becomes 9 8 7 8, and 9 8 7 can then be
            // found.
            if (tempCards[i].value == tempCards[i + 1].value)
            {
                Card t = tempCards[i];
                tempCards.RemoveAt(i);
                tempCards.Add(t);
            }
        }

        while (tempCards.Count >= 3)
        {
            List<Card> subArray = new List<Card>();
            subArray.Add(tempCards[0]);
            subArray.Add(tempCards[1]);
            subArray.Add(tempCards[2]);

            // After a straight is taken, the method calls itself on the reduced aiCard to rebuild
            // the working list, then breaks out of this loop.
            if (Card.isSequence(subArray))
            {
                sortedCard.AddRange(subArray);

                aiCard.Remove(subArray[0]);
                aiCard.Remove(subArray[1]);
                aiCard.Remove(subArray[2]);

                tempCards.Remove(subArray[0]);
                tempCards.Remove(subArray[1]);
                tempCards.Remove(subArray[2]);

                // Find Next
                FindStraight(aiCard, sortedCard);
                break;
            }
            else
            {
                tempCards.RemoveAt(0);
            }
        }
    }
    private static void FindFlush(List<Card> aiCard, List<Card> sortedCard)
    {
        // Any three cards of one suit count here, taken from the highest down. No sequence is
        // required, since straight flushes were already removed.
        for (int i = 0; i < 4; i++)
        {
            List<Card> temp = aiCard.FindAll(obj => (int)obj.type == i);
            if (temp.Count >= 3)
            {
                temp.Sort(delegate (Card y, Card x)
                {
                    return x.value.CompareTo(y.value);
                });

                while (temp.Count >= 3)
                {
                    List<Card> subArray = new List<Card>();
                    subArray.Add(temp[0]);
                    subArray.Add(temp[1]);
                    subArray.Add(temp[2]);

                    sortedCard.AddRange(subArray);

                    aiCard.Remove(temp[0]);
                    aiCard.Remove(temp[1]);
                    aiCard.Remove(temp[2]);

                    temp.RemoveRange(0, 3);
                }
            }
        }
    }
    /// <summary>
    /// Takes groups of exactly three equal values. With four of a kind the first card fails the
    /// test and is dropped from the working list; the remaining three then match and are taken,
    /// leaving one card of that value in aiCard.
    /// </summary>
    private static void Find3Pair(List<Card> aiCard, List<Card> sortedCard)
    {
        List<Card> temp = new List<Card>(aiCard);
        while (temp.Count >= 3)
        {
            List<Card> subArray = temp.FindAll(obj => obj.value == temp[0].value);
            if (subArray.Count == 3)
            {
                sortedCard.AddRange(subArray);

                aiCard.Remove(subArray[0]);
                aiCard.Remove(subArray[1]);
                aiCard.Remove(subArray[2]);

                temp.Remove(subArray[0]);
                temp.Remove(subArray[1]);
                temp.Remove(subArray[2]);
            }
            else
            {
                temp.RemoveAt(0);
            }
        }
    }
    private static void Find2Pair(List<Card> aiCard, List<Card> sortedCard)
    {
        List<Card> temp = new List<Card>(aiCard);

        // Sorted highest first, so the highest pair is found first. A value held by only one card
        // is skipped.
        temp.Sort(delegate (Card y, Card x)
        {
            return x.value.CompareTo(y.value);
        });
        while (temp.Count >= 2)
        {

            List<Card> subArray = temp.FindAll(obj => obj.value == temp[0].value);
            if (subArray.Count == 2)
            {
                sortedCard.AddRange(subArray);

                aiCard.Remove(subArray[0]);
                aiCard.Remove(subArray[1]);

                temp.Remove(subArray[0]);
                temp.Remove(subArray[1]);


                // Each pair is completed into a three-card hand with the highest card still in
                // aiCard. That card is also removed from the working list so it cannot start a
                // later pair.
                List<Card> highCard = new List<Card>(aiCard);
                highCard.Sort(delegate (Card y, Card x)
                {
                    return x.value.CompareTo(y.value);
                });
                if (highCard.Count > 0)
                {
                    sortedCard.Add(highCard[0]);

                    aiCard.Remove(highCard[0]);
                    temp.Remove(highCard[0]);
                }
            }
            else
            {
                temp.RemoveAt(0);
            }
        }
    }
    /// <summary>
    /// Groups the remaining cards by value, three at a time, highest first. If fewer than three
    /// remain, those cards stay in aiCard and are not added to sortedCard.
    /// </summary>
    private static void FindHigh(List<Card> aiCard, List<Card> sortedCard)
    {
        List<Card> temp = new List<Card>(aiCard);
        temp.Sort(delegate (Card y, Card x)
        {
            return x.value.CompareTo(y.value);
        });
        while (temp.Count >= 3)
        {
            List<Card> subArray = new List<Card>();
            subArray.Add(temp[0]);
            subArray.Add(temp[1]);
            subArray.Add(temp[2]);

            sortedCard.AddRange(subArray);

            aiCard.Remove(temp[0]);
            aiCard.Remove(temp[1]);
            aiCard.Remove(temp[2]);

            temp.RemoveRange(0, 3);
        }
    }

}
