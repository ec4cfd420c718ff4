/*
 * Checks the card and hand rules directly on cards built from text specs, then plays dealt tables
 * through the host's typed commands to check the sit-out, streak, draw and top-up paths. Rule
 * tests need no scene. Table tests call Deal, which reloads the engine and the prefs. They then
 * overwrite the dealt cards before "Player CreateHands", so each round's outcome is fixed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void Hand_ranks()
    {
        // Ranks run from three of a kind (5) through straight flush (4), straight (3), flush (2)
        // and pair (1) down to -1 for no combination; A-2-3 counts as a sequence.
        Assert.Equal(5, Hand("7C 7D 7H").getPointRank());
        Assert.Equal(4, Hand("5H 6H 7H").getPointRank());
        Assert.Equal(4, Hand("AS 2S 3S").getPointRank());
        Assert.Equal(3, Hand("5H 6D 7H").getPointRank());
        Assert.Equal(2, Hand("2H 9H KH").getPointRank());
        Assert.Equal(1, Hand("9C 9D 2H").getPointRank());
        Assert.Equal(-1, Hand("2C 9D KH").getPointRank());
    }

    [Fact]
    public void Hands_compare_by_rank_then_values()
    {
        // Rank decides first, so a low pair beats ace-high; within a rank the pair's value and
        // then the kicker decide, wherever the pair sits in the hand.
        Assert.True(Hand("2C 2D 3H").isHigh(Hand("AC KD JH")));
        Assert.True(Hand("9C 9D 2H").isHigh(Hand("8C 8D AH")));
        Assert.True(Hand("9C 5H 9D").isHigh(Hand("4C 9H 9S")));
        Assert.True(Hand("TC 8D 3H").isHigh(Hand("TD 7H 6C")));
        // As straights, A-2-3 beats K-Q-J but not A-K-Q, in line with the totals 38 and 39 checked
        // below.
        Assert.True(Hand("AC 2D 3H").isHigh(Hand("KC QD JH")));
        Assert.False(Hand("AC 2D 3H").isHigh(Hand("AD KH QC")));
        // The same values in other suits and order tie both ways and count as equal.
        Hand a = Hand("TC 8D 3H"), b = Hand("3S TD 8H");
        Assert.False(a.isHigh(b));
        Assert.False(b.isHigh(a));
        Assert.True(a.isEqual(b));
        Assert.False(Hand("9C 9D 5H").isEqual(Hand("9H 9S 4C")));
    }

    [Fact]
    public void Card_helpers()
    {
        Assert.Equal(2, Card.getNoOfSameValue(Cards("7C 7D 9H")));
        Assert.Equal(0, Card.getNoOfSameValue(new List<Card>()));
        Assert.Equal(3, Card.getNoOfSameType(Cards("7C 2C 9C")));
        Assert.True(Card.isSequence(Cards("QC KD JH")));
        Assert.False(Card.isSequence(Cards("QC KD 2H")));
        Assert.True(Card.isA23(Cards("3C AD 2H")));
        Assert.Equal(38, Card.getTotalPoint(Cards("3C AD 2H")));
        Assert.Equal(39, Card.getTotalPoint(Cards("AC KD QH")));
        // Four of a kind counts as two pairs, while a triple leaves one card over, so three pairs
        // fall short.
        Assert.True(Card.is4Pair(Cards("7C 7D 9H 9S 2C 2D KH KC JD")));
        Assert.True(Card.is4Pair(Cards("7C 7D 7H 7S 2C 2D KH KC JD")));
        Assert.False(Card.is4Pair(Cards("7C 7D 7H 9S 2C 2D KH KC JD")));
        var deck = Cards("2C 3C 4C 5C 6C 7C 8C 9C TC");
        var copy = new List<Card>(deck);
        Card.Shuffle(deck);
        // Shuffling must keep exactly the same cards.
        Assert.Equal(copy.OrderBy(c => c.value), deck.OrderBy(c => c.value));
    }

    [Fact]
    public void ThinkAI_takes_groups_by_priority_and_orders_them_strongest_first()
    {
        var sorted = new List<Card>();
        // The king triple and the spade run come first, strongest first, then the nines with 2C as
        // the third hand.
        AIPlayer.ThinkAI(Cards("2C 9D 9H 5S 6S 7S KC KD KH"), sorted);
        var ranks = Enumerable.Range(0, 3).Select(i => new Hand { cards = sorted.GetRange(3 * i, 3) }.getPointRank());
        Assert.Equal(new[] { 5, 4, 1 }, ranks);

        sorted.Clear();
        // Both clubs and spades form straight flushes; the higher run leads and the loose cards
        // end as the last hand, high to low.
        AIPlayer.ThinkAI(Cards("2C 3C 4C 9S TS JS 5D 8H KD"), sorted);
        Assert.Equal(new[] { CardValue.Jack, CardValue.Ten, CardValue.Nine }, sorted.Take(3).Select(c => c.value));
        Assert.Equal(new[] { CardValue.King, CardValue.Eight, CardValue.Five }, sorted.Skip(6).Select(c => c.value));
    }

    [Fact]
    public void Rising_hands_show_sorry_and_the_human_sits_out()
    {
        var table = Deal();
        // Grid order is first hand first, so the three aces make the last hand stronger than the
        // first two, which draws SORRY.
        Set(GridCards(), "2C 5D 9H 4C 7D JH AS AH AD");
        Do("Player CreateHands");
        Assert.Equal("[b]SORRY![b] ", Text("PopupTitle"));
        Assert.False(Human.activeInTable);
        Wait(0.5f);
        Do("Table onNo");
        Wait(1);
        Assert.False(Human.HandsContainer.activeSelf);
        Assert.True(table.aiPlayers[0].HandsContainer.activeSelf);
    }

    [Fact]
    public void A_streak_on_hands_two_and_three_takes_the_pot_at_game_over()
    {
        var table = Deal();
        // The aces win hand one, but the human's queens and jackets win hands two and three, so
        // the streak takes the 3187.5 pot.
        SetHands(table.aiPlayers[0], "AC AD AH 3C 6D TH 2C 5D 9H");
        SetHands(table.aiPlayers[1], "2D 5H 9S 3D 6H TS 4D 7H JS");
        Set(GridCards(), "KS KH KD QS QH QD JC JH JD");
        Do("Player CreateHands");
        WaitFor(() => Sent("logEvent Win_With_Two_Consecutive_Hand") == 1);
        Assert.Equal(new Player[] { table.aiPlayers[0], Human, Human }, table.winners);
        Assert.Equal(13990 + 3187.5f, Human.playerToken);
    }

    [Fact]
    public void Without_a_streak_the_game_is_a_draw_and_the_pot_carries_over()
    {
        var table = Deal();
        // All three players hold identical hands, so every hand ties and the pot stays for the
        // next deal, where it doubles to 6375.
        const string hands = "4C 7D JH 3C 6D TH 2C 5D 9H";
        SetHands(table.aiPlayers[0], hands);
        SetHands(table.aiPlayers[1], hands);
        Set(GridCards(), hands);
        Do("Player CreateHands");
        WaitFor(() => Sent("logEvent Draw") == 1);
        Assert.All(table.winners, Assert.Null);
        Assert.Equal(3187.5f, table.tableToken);
        WaitFor(() => table.tableToken > 3187.5f);
        Assert.Equal(6375, table.tableToken);
        Assert.All(table.players, p => Assert.True(p.activeInTable));
    }

    [Fact]
    public void A_computer_player_below_the_bet_is_topped_up_when_saved()
    {
        var table = Deal();
        var ai = table.aiPlayers[1];
        // 100 tokens is below the bet, so saving stores 100 + 5000 = 5100 under "AI2Token" for
        // this second computer player.
        ai.playerToken = 100;
        ai.saveTakenChanges();
        Assert.Equal(5100, PlayerPrefs.GetFloat("AI2Token"));
    }
}
