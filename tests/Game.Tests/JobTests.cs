/*
 * Runs each game feature end to end: every fact loads a scene through the static Play helpers,
 * lets time pass with Wait or WaitFor, and checks objects, labels, PlayerPrefs, token balances and
 * the analytics calls recorded in Amplitude.Instance.sent. The card-table facts start from Deal,
 * which hands back the Table once the bets are taken and nine cards are dealt to each player, and
 * then work on the human's grid through GridCards, Set and SetHands. Facts that need a paid
 * purchase set the static UnityPurchasing.paid and clear it in a finally block, so the flag cannot
 * carry into later facts even if the purchase throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static Play;

/// <summary>One test a job of JOBS.md, through the scenes as the host builds them.</summary>
public class JobTests
{
    [Fact]
    public void Splash_spins_then_loads_home()
    {
        Load("Splash", returning: false);
        Wait(0.5f);
        // Half a second in, the Loading spinner must have turned away from 0 on z.
        Assert.NotEqual(0, Obj("Loading").transform.localRotation.eulerAngles.z);
        Wait(0.9f);
        // The game is still on Splash at 1.4 s in total but on HomeScene by 1.6 s, so the scene
        // change falls between those two waits.
        Assert.Equal("Splash", Level);
        Wait(0.2f);
        Assert.Equal("HomeScene", Level);
    }

    [Fact]
    public void Analytics_starts_once()
    {
        Load("Splash", returning: false);
        // Amplitude must be initialised with the key, then given the device id as user id, then
        // log Game_Open, in that order, before anything else is sent.
        Assert.Equal(new[] { "init YOUR_AMPLITUDE_API_KEY", "setUserId " + SystemInfo.deviceUniqueIdentifier, "logEvent Game_Open" },
            Amplitude.Instance.sent.Take(3));
        // Reloading Splash must neither log Game_Open a second time nor add a second
        // AmplitudeManager.
        Engine.LoadScene("Splash");
        Assert.Equal(1, Sent("logEvent Game_Open"));
        Assert.Single(Engine.All(), go => go.GetComponent<AmplitudeManager>() != null);
    }

    [Fact]
    public void Store_registers_the_token_products_and_survives_scene_loads()
    {
        Load("Splash", returning: false);
        var store = InAppScript.intance;
        // m_Controller is private, so it is read through reflection to reach the registered
        // product list, which must hold the five ids in this order.
        var controller = (IStoreController)typeof(InAppScript).GetField("m_Controller", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(store);
        Assert.Equal(new[] { "Buy_Token_5000", "Buy_Token_13800", "Buy_Token_58000", "Buy_Token_91000", "Buy_Token_170000" },
            controller.products.all.Select(p => p.definition.id));
        // After two seconds and a Splash reload, the same store instance must remain and be the
        // only one.
        Wait(2);
        Engine.LoadScene("Splash");
        Assert.Same(store, InAppScript.intance);
        Assert.Single(Engine.All(), go => go.GetComponent<InAppScript>() != null);
    }

    [Fact]
    public void Welcome_bonus_is_claimed_once_then_the_spin_runs()
    {
        Load("HomeScene", returning: false);
        Wait(0.5f);
        Assert.Equal("KATHMANDU CASINO", Text("AlertTitle"));
        // A fresh install starts at 0 tokens; after the OnYes step and nine seconds the balance is
        // 15240 and the spin popup is fully shown.
        Assert.Equal(0, GameManager.getToken());
        Do("GeneralFunctions OnYes");
        Wait(9);
        Assert.Equal(15240, GameManager.getToken());
        Assert.Equal(1, Scale("SpinPopup"));
        Assert.Equal(1, Sent("logEvent Game_Install"));
    }

    [Fact]
    public void Welcome_bonus_countdown_claims_by_itself()
    {
        Load("HomeScene", returning: false);
        // With no answer at all, the alert counts down, claims the same 15240 by itself and then
        // hides.
        Wait(10);
        Assert.Equal(15240, GameManager.getToken());
        Assert.Equal(0, Scale("AlertPopup"));
    }

    [Fact]
    public void Daily_spin_adds_the_prize_named_by_the_chosen_child()
    {
        Load("HomeScene", 1000);
        // Setting PlayDate to yesterday makes the daily spin due; afterwards it must hold today's
        // date.
        PlayerPrefs.SetString("PlayDate", DateTime.Now.AddDays(-1).ToShortDateString() + " 00:00:00 AM");
        Wait(16);
        var wheel = Obj("SpinWheel");
        // The spin target is read back as a child index, assuming z = -(7200 + 36 * index): a
        // target of -7452 gives (7452 - 7200) / 36 = 7, and the prize is that child's name parsed
        // as an integer.
        int chosen = (int)(-wheel.GetComponent<TweenRotation>().to.z - 7200) / 36;
        Assert.Equal(1000 + int.Parse(wheel.transform.GetChild(chosen).name), GameManager.getToken());
        Assert.Equal(DateTime.Now.ToShortDateString() + " 00:00:00 AM", PlayerPrefs.GetString("PlayDate"));
    }

    [Fact]
    public void No_daily_spin_on_the_same_day()
    {
        // PlayDate is not moved back here, so after the same 16 seconds the balance stays 1000 and
        // the spin popup stays hidden.
        Load("HomeScene", 1000);
        Wait(16);
        Assert.Equal(1000, GameManager.getToken());
        Assert.Equal(0, Scale("SpinPopup"));
    }

    [Fact]
    public void Token_labels_show_balance_and_pot()
    {
        Load("HomeScene", 20000);
        Wait(1);
        // The balance label uses a dollar sign and thousands separators.
        Assert.Equal("$20,000", Text("PlayerToken"));
        Deal();
        Wait(0.5f);
        // After Deal the human's label reads 13,990, the 15240 minus 1250 also checked by the deal
        // fact, not 20000 minus 1250; the 3187.5 pot shows rounded to $3,188.
        Assert.Equal("$13,990", Human.GetComponentInChildren<UILabel>().text);
        Assert.Equal("$3,188", Text("tableToken"));
    }

    [Fact]
    public void Play_opens_the_tutorial_first_then_checks_the_tokens()
    {
        Load("HomeScene", 1000);
        // With the tutorial flag at 0, starting goes to HowToPlay before any token check.
        PlayerPrefs.SetInt("IsFirstTutorialShow", 0);
        Do("GeneralFunctions startGame");
        Wait(0.2f);
        Assert.Equal("HowToPlay", Level);
        // 1000 tokens is below the 1250 bet, so the game stays home with the out-of-tokens alert,
        // while 1250 is enough to reach GameScene.
        Load("HomeScene", 1000);
        Do("GeneralFunctions startGame");
        Wait(0.5f);
        Assert.Equal("OUT OF TOKENS", Text("AlertTitle"));
        Assert.Equal("HomeScene", Level);
        Load("HomeScene", 1250);
        Do("GeneralFunctions startGame");
        Wait(0.2f);
        Assert.Equal("GameScene", Level);
    }

    [Fact]
    public void Tutorial_recenters_pages_and_shows_play_on_the_last()
    {
        Load("HowToPlay");
        var view = Obj("ScrollView").transform;
        // The view is pushed off centre to -600; within two seconds it must spring back to the
        // first page at 0.
        view.localPosition = new Vector3(-600, 0, 0);
        Wait(2);
        Assert.Equal(0, view.localPosition.x);
        // Pages sit 1500 apart: four next steps move the view to -1500, -3000, -4500 and -6000,
        // and only on that fifth page does the play button replace the arrow.
        for (int page = 1; page <= 4; page++)
        {
            Assert.True(Obj("NextArrow").activeSelf);
            Assert.False(Obj("PlayBtn").activeSelf);
            Do("HowToPlay onnextBtn");
            Wait(2);
            Assert.Equal(-1500 * page, view.localPosition.x);
        }
        Assert.False(Obj("NextArrow").activeSelf);
        Assert.True(Obj("PlayBtn").activeSelf);
        Do("HowToPlay onplayBtn");
        Wait(0.2f);
        Assert.Equal("GameScene", Level);
        // Skipping from a fresh tutorial returns to HomeScene instead of starting a game.
        Load("HowToPlay");
        Wait(0.1f);
        Do("HowToPlay onskip");
        Wait(0.2f);
        Assert.Equal("HomeScene", Level);
    }

    [Fact]
    public void Settings_open_and_close_twice_save_sound_and_toggle_ranking()
    {
        Load("HomeScene");
        Wait(0.1f);
        // Opening and closing twice checks that the panel can be reopened after being closed.
        for (int i = 0; i < 2; i++)
        {
            Do("SettingManager TogglePopup");
            Wait(0.5f);
            Assert.Equal(1, Scale("SettingPanel"));
            Assert.True(Obj("SettingON").activeSelf);
            Do("SettingManager TogglePopup");
            Wait(0.5f);
            Assert.Equal(0, Scale("SettingPanel"));
        }
        // The sound toggle must together store isSound as 0, switch the sprite to OFF and disable
        // the camera's AudioSource.
        Assert.True(Camera.main.GetComponent<AudioSource>().enabled);
        Do("SettingManager OnSound");
        Assert.Equal(0, PlayerPrefs.GetInt("isSound"));
        Assert.Equal("OFF", Get<UISprite>("SoundValue").spriteName);
        Assert.False(Camera.main.GetComponent<AudioSource>().enabled);
        Do("SettingManager ToggleRanking");
        Wait(0.5f);
        Assert.Equal(1, Scale("RankingPanel"));
    }

    [Fact]
    public void Profile_saves_the_typed_name_and_selects_an_avatar()
    {
        Load("HomeScene");
        Wait(0.1f);
        Do("ProfileManager TogglePopup");
        Wait(0.5f);
        Assert.Equal(1, Scale("ProfilePanel"));
        Do("ProfileManager OnEdit");
        // OnEdit must focus the name field so the typed text lands in it; OnSave then stores it as
        // the player name.
        Assert.True(Get<UIInput>("PlayerInput").isSelected);
        Do("type PlayerInput Lucky Star");
        Do("ProfileManager OnSave");
        Assert.Equal("Lucky Star", GameManager.getPlayerName());
        Do("ProfileManager TogglePopup");
        Wait(0.5f);
        Assert.Equal(0, Scale("ProfilePanel"));

        // The grid lists avatars named 1 to 9 in order, and an active first child marks the
        // selected one: 9 at first, then only 3 after it is clicked, with both profile sprites
        // following.
        var grid = Obj("AvatarGrid").GetComponent<UIGrid>().GetChildList();
        Assert.Equal(Enumerable.Range(1, 9).Select(i => i.ToString()), grid.Select(t => t.name));
        Assert.True(Obj("9").transform.GetChild(0).gameObject.activeSelf);
        Do("3 OnClick");
        Assert.Equal("3", GameManager.getAvatar());
        Assert.True(Obj("3").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(Obj("9").transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("3", Get<UISprite>("PlayerAvater1").spriteName);
        Assert.Equal("3", Get<UISprite>("PlayerAvater2").spriteName);
    }

    [Fact]
    public void Buying_unpaid_unpauses_at_home_and_leaves_the_table()
    {
        Load("HomeScene", 1000);
        Wait(0.1f);
        // Pause is forced on to show that an unpaid purchase still clears it and closes the shop,
        // while the balance stays 1000 and the scene stays home.
        GameManager.isPause = true;
        Do("GeneralFunctions toggleBuyPopup");
        Wait(0.5f);
        Assert.Equal(1, Scale("BuyPopup"));
        Do("GeneralFunctions OnBuyChips 5000");
        Wait(0.5f);
        Assert.False(GameManager.isPause);
        Assert.Equal(0, Scale("BuyPopup"));
        Assert.Equal(1000, GameManager.getToken());
        Assert.Equal("HomeScene", Level);

        Load("GameScene", 1000);
        Wait(1);
        // An unpaid purchase at the table sends the player back to HomeScene, still with 1000
        // tokens.
        Do("GeneralFunctions OnBuyChips 13800");
        Wait(0.2f);
        Assert.Equal("HomeScene", Level);
        Assert.Equal(1000, GameManager.getToken());
    }

    [Fact]
    public void Buying_paid_adds_the_amount()
    {
        Load("HomeScene", 1000);
        Wait(0.1f);
        UnityPurchasing.paid = true;
        try { Do("GeneralFunctions OnBuyChips 58000"); }
        finally { UnityPurchasing.paid = false; }
        // The paid 58000 is added to the 1000 balance: 1000 + 58000 = 59000.
        Assert.Equal(59000, GameManager.getToken());
        Assert.Equal(1, Sent("logEvent Buy_Token_58000"));
    }

    [Fact]
    public void Buying_paid_at_the_table_keeps_the_amount_through_the_deal()
    {
        Load("GameScene", 1000);
        Wait(1);
        // The paid 5000 joins the 1000 balance before the next deal takes its 1250 bet, so 6000 -
        // 1250 = 4750 must show both on the player and in the stored balance.
        Do("GeneralFunctions OnYes");
        Wait(1);
        UnityPurchasing.paid = true;
        try { Do("GeneralFunctions OnBuyChips 5000"); }
        finally { UnityPurchasing.paid = false; }
        Wait(1);
        Assert.Equal(6000 - 1250, Human.playerToken);
        Assert.Equal(6000 - 1250, GameManager.getToken());
    }

    [Fact]
    public void Out_of_tokens_at_home_offers_the_shop_or_tomorrow()
    {
        Load("HomeScene", 1000);
        Wait(0.1f);
        // The first alert is dismissed with OnNo; on the second start, OnYes replaces the alert
        // with the shop popup.
        Do("GeneralFunctions startGame");
        Wait(0.5f);
        Assert.Equal(1, Scale("AlertPopup"));
        Do("GeneralFunctions OnNo");
        Wait(0.5f);
        Assert.Equal(0, Scale("AlertPopup"));
        Do("GeneralFunctions startGame");
        Wait(0.5f);
        Do("GeneralFunctions OnYes");
        Wait(1);
        Assert.Equal(0, Scale("AlertPopup"));
        Assert.Equal(1, Scale("BuyPopup"));
    }

    [Fact]
    public void Out_of_tokens_at_the_table_holds_the_deal_and_tomorrow_goes_home()
    {
        Load("GameScene", 1000);
        // Entering the table with 1000, below the 1250 bet, pauses the game on the out-of-tokens
        // alert with no cards dealt; OnNo then returns home.
        Wait(5);
        Assert.Equal("OUT OF TOKENS", Text("AlertTitle"));
        Assert.True(GameManager.isPause);
        Assert.Empty(Human.cards);
        Do("GeneralFunctions OnNo");
        Wait(0.2f);
        Assert.Equal("HomeScene", Level);
    }

    [Fact]
    public void Deal_seats_two_computer_players_takes_the_bets_and_deals_nine_cards_each()
    {
        var table = Deal();
        var ai = table.aiPlayers;
        // The two computer players must differ in name and avatar, and neither may use the
        // player's avatar.
        Assert.NotEqual(ai[0].playerName, ai[1].playerName);
        var avatars = ai.Select(p => p.GetComponent<UISprite>().spriteName).ToList();
        Assert.DoesNotContain(GameManager.getAvatar(), avatars);
        Assert.NotEqual(avatars[0], avatars[1]);
        // The pot of 3187.5 equals 0.85 times the three 1250 bets (3750).
        Assert.Equal(3187.5f, table.tableToken);
        Assert.All(table.players, p => Assert.Equal(9, p.cards.Count));
        // 27 distinct card names across three nine-card hands means no card is dealt twice; the
        // post-bet balances must also be written to PlayerPrefs.
        Assert.Equal(27, table.players.SelectMany(p => p.cards).Select(c => c.name).Distinct().Count());
        Assert.Equal(15240 - 1250, PlayerPrefs.GetFloat("PlayerToken"));
        Assert.Equal(ai[0].playerToken, PlayerPrefs.GetFloat("AI1Token"));
    }

    [Fact]
    public void Human_sorts_and_drags_cards_in_the_grid()
    {
        Deal();
        Do("Player HiLoArrange");
        var values = GridCards().Select(c => (int)c.value).ToList();
        // HiLoArrange orders by value, highest first; suitArrange orders by suit, then value,
        // because multiplying the suit by 15 outweighs any value below 15.
        Assert.Equal(values.OrderByDescending(v => v), values);
        Do("Player suitArrange");
        var keys = GridCards().Select(c => (int)c.type * 15 + (int)c.value).ToList();
        Assert.Equal(keys.OrderByDescending(k => k), keys);
        var first = GridCards()[0];
        // Dragging the first card 250 to the right moves it to index 2, and the Line1 marker lines
        // up with the card now at that index.
        Do("drag " + first.name.Trim() + " 250");
        Assert.Equal(2, GridCards().IndexOf(first));
        Assert.Equal(GridCards()[2].transform.position.x, Human.Line1.transform.position.x);
    }

    [Fact]
    public void Computer_players_arrange_the_strongest_hand_first()
    {
        var table = Deal();
        foreach (var ai in table.aiPlayers)
        {
            // Each computer player splits its nine cards into three hands with no card repeated,
            // and no hand may beat the one before it, so the strongest comes first.
            Assert.Equal(3, ai.hands.Count);
            Assert.Equal(9, ai.hands.SelectMany(h => h.cards).Distinct().Count());
            Assert.False(ai.hands[1].isHigh(ai.hands[0]));
            Assert.False(ai.hands[2].isHigh(ai.hands[1]));
        }
    }

    [Fact]
    public void Showdown_three_in_a_row_takes_the_pot_and_each_bet_then_deals_again()
    {
        var table = Deal();
        var before = table.aiPlayers.Select(p => p.playerToken).ToList();
        // Both computer players get weak mixed cards, while the human gets aces, kings and queens,
        // three of a kind in every row.
        SetHands(table.aiPlayers[0], "2C 5D 9H 3C 6D TH 4C 7D JH");
        SetHands(table.aiPlayers[1], "2D 5H 9S 3D 6H TS 4D 7H JS");
        Set(GridCards(), "AS AH AD KS KH KD QS QH QD");
        Do("Player CreateHands");
        WaitFor(() => Sent("logEvent Win_With_Three_Consecutive_Hand") == 1);
        // The human gains the pot plus 1250 from each computer player, 13990 + 3187.5 + 2500 =
        // 19677.5, and each computer player loses another 1250.
        Assert.Equal(13990 + 3187.5f + 2 * 1250, Human.playerToken);
        Assert.Equal(before.Select(t => t - 1250), table.aiPlayers.Select(p => p.playerToken));
        Assert.Equal(0, table.tableToken);
        // The emptied pot refills to 3187.5 within four seconds as the next deal begins.
        Wait(4);
        Assert.Equal(3187.5f, table.tableToken);
    }

    [Fact]
    public void Timer_runs_out_offers_auto_arrange_then_forfeits()
    {
        var table = Deal();
        Wait(1.5f);
        Assert.Equal("00:43", Text("Timer"));
        // The title must match exactly, including the bold tags and the trailing space.
        WaitFor(() => Text("PopupTitle") == "[b]TIME IS UP![b] ", 50);
        Assert.False(table.Timer.activeSelf);
        // Nine seconds after the offer goes unanswered, the human is out: the sort tool and hands
        // are hidden and all nine cards sit under Inactivecard.
        Wait(9);
        Assert.False(Human.activeInTable);
        Assert.False(Human.SortTool.activeSelf);
        Assert.Equal(9, Human.Inactivecard.transform.childCount);
        Assert.False(Human.HandsContainer.activeSelf);
    }

    [Fact]
    public void A_popup_open_when_time_runs_out_becomes_the_offer_and_closes_on_forfeit()
    {
        Deal();
        // The exit popup opened two seconds before time runs out is reused for the offer, and
        // stays shown until the forfeit hides it.
        WaitFor(() => Text("Timer") == "00:02", 50);
        Do("Table OnExit");
        WaitFor(() => Text("PopupTitle") == "[b]TIME IS UP![b] ", 5);
        Wait(0.5f);
        Assert.Equal(1, Scale("Popup"));
        Wait(9);
        Assert.False(Human.activeInTable);
        Assert.Equal(0, Scale("Popup"));
    }

    [Fact]
    public void Auto_arrange_charges_600_and_builds_the_hands()
    {
        var table = Deal();
        float before = Human.playerToken;
        var expected = new List<Card>();
        // The expected order comes from the same ThinkAI the computer players use, run on a copy
        // so that Human.cards is left alone.
        AIPlayer.ThinkAI(new List<Card>(Human.cards), expected);
        Do("Table OnAutoArrange");
        Wait(0.5f);
        Do("Table onYes");
        // Confirming costs 600 tokens and puts the grid in that order; about three seconds later
        // the three hands exist and the showdown has started.
        Assert.Equal(before - 600, Human.playerToken);
        Assert.Equal(expected, GridCards());
        Wait(3.1f);
        Assert.Equal(3, Human.hands.Count);
        Assert.True(Human.activeInTable);
        Assert.True(table.isStartShow);
    }

    /// <summary>Gives the human's grid the cards, presses the claim button and confirms.</summary>
    static void Claim(string button, string cards)
    {
        // Half a second gives the confirmation popup time to open before onYes.
        Set(GridCards(), cards);
        Do("Table " + button);
        Wait(0.5f);
        Do("Table onYes");
    }

    [Fact]
    public void Claiming_four_of_a_kind_wins_the_pot_and_a_false_claim_changes_nothing()
    {
        var table = Deal();
        // A hand without four of a kind is rejected: the claim flag stays false and the timer
        // keeps running.
        Claim("On4ofKind", "2C 5D 9H 3C 6D TH 4C 7D JH");
        Assert.False(table.isClaim4);
        Assert.True(table.Timer.activeSelf);
        Wait(0.5f);
        Claim("On4ofKind", "7C 7D 7H 7S 2C 5D 9H 3C JD");
        WaitFor(() => Sent("logEvent Win_With_Two_Consecutive_Hand") == 1);
        // A valid claim with four sevens wins only the pot, 13990 + 3187.5, with none of the extra
        // 1250 per player that a three-hand win pays.
        Assert.Equal(13990 + 3187.5f, Human.playerToken);
    }

    [Fact]
    public void A_computer_player_with_four_of_a_kind_claims_by_itself()
    {
        Load("GameScene");
        // The wait ends once the table exists and the first computer player holds nine cards, so
        // those cards can be replaced before it acts.
        WaitFor(() => Table.intance != null && Table.intance.aiPlayers[0].cards.Count == 9);
        var ai = Table.intance.aiPlayers[0];
        Set(ai.cards, "7C 7D 7H 7S 2C 5D 9H 3C JD");
        float before = ai.playerToken;
        WaitFor(() => Sent("logEvent Loss_With_Two_Consecutive_Hand") == 1);
        // Holding four sevens, the computer player claims by itself, the human's loss is logged,
        // it gains the 3187.5 pot and is stored in winners[2].
        Assert.Equal(before + 3187.5f, ai.playerToken);
        Assert.Same(ai, Table.intance.winners[2]);
    }

    [Fact]
    public void Claiming_four_pairs_ends_as_a_draw_and_a_false_claim_changes_nothing()
    {
        var table = Deal();
        Claim("On4pairs", "2C 5D 9H 3C 6D TH 4C 7D JH");
        Assert.False(table.isClaim4);
        Assert.True(table.Timer.activeSelf);
        Wait(0.5f);
        // Four pairs (sevens, nines, twos, kings) plus a jack: the eight paired cards are shown
        // and the round ends in a draw, leaving the pot at 3187.5.
        Claim("On4pairs", "7C 7D 9H 9S 2C 2D KH KC JD");
        WaitFor(() => Text("TableMessage") == "FOUR PAIRS");
        Assert.Equal(8, Human.HandShow.transform.childCount);
        WaitFor(() => Sent("logEvent Draw") == 1);
        Assert.Equal(3187.5f, table.tableToken);
    }

    [Fact]
    public void Exit_leaves_for_the_lobby_and_stay_closes_the_popup()
    {
        Deal();
        Do("Table OnExit");
        Wait(0.5f);
        Assert.Equal(1, Scale("Popup"));
        // onNo closes the popup and stays in GameScene; a later onYes leaves for HomeScene.
        Do("Table onNo");
        Wait(0.5f);
        Assert.Equal(0, Scale("Popup"));
        Assert.Equal("GameScene", Level);
        Do("Table OnExit");
        Wait(0.5f);
        Do("Table onYes");
        Wait(0.2f);
        Assert.Equal("HomeScene", Level);
    }

    [Fact]
    public void Equipment_example_equips_and_swaps_items()
    {
        Load("Equipment");
        Wait(0.1f);
        var eq = Get<InvEquipment>("Character");
        // Character carries InvEquipment but no EquipItems, and starts with the sword and armor
        // equipped and a sword label that names it.
        Assert.Null(Get<EquipItems>("Character"));
        Assert.Equal("Sword", eq.GetItem(InvBaseItem.Slot.Weapon).baseItem.name);
        Assert.Equal("Armor", eq.GetItem(InvBaseItem.Slot.Body).baseItem.name);
        Assert.Contains("Sword", Text("SwordLabel"));
        var slots = new[] { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Body, InvBaseItem.Slot.Boots };
        var before = slots.Select(eq.GetItem).ToList();
        // EquipRandom must change exactly one of the four slots.
        Do("EquipRandom OnClick");
        Assert.Single(slots.Where((s, i) => eq.GetItem(s) != before[i]));

        var sword = eq.GetItem(InvBaseItem.Slot.Weapon);
        var shield = eq.GetItem(InvBaseItem.Slot.Shield);
        // The sword slot toggles: the first click empties the weapon and shows (empty), and the
        // second brings back the very same sword object; the shield click between them leaves the
        // shield unchanged.
        Do("SwordSlot OnClick");
        Wait(0.1f);
        Assert.Null(eq.GetItem(InvBaseItem.Slot.Weapon));
        Assert.Equal("(empty)", Text("SwordLabel"));
        Do("ShieldSlot OnClick");
        Assert.Same(shield, eq.GetItem(InvBaseItem.Slot.Shield));
        Do("SwordSlot OnClick");
        Assert.Same(sword, eq.GetItem(InvBaseItem.Slot.Weapon));
    }
}
