using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The tests share the engine, the prefs and the game's singletons.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts scenes as the host does and drives them with the host's typed lines.</summary>
static class Play
{
    public static void Load(string scene, float token = 15240, bool returning = true)
    {
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        Amplitude.Instance.sent.Clear();
        GameManager.isPause = false;
        if (returning)
        {
            PlayerPrefs.SetInt("IsFirstTime", 1);
            PlayerPrefs.SetInt("IsFirstTutorialShow", 1);
            PlayerPrefs.SetString("PlayDate", DateTime.Now.ToShortDateString() + " 00:00:00 AM");
            PlayerPrefs.SetFloat("PlayerToken", token);
        }
        Scenes.Register();
        // As from the host's start: the splash brings the analytics and the store.
        Engine.LoadScene("Splash");
        if (scene != "Splash") Engine.LoadScene(scene);
    }

    public static void Do(string line) => Host.Command(line);
    public static void Wait(float seconds) => Engine.Advance(seconds);
    public static void WaitFor(Func<bool> condition, float most = 90)
    {
        for (float t = 0; !condition(); t += Engine.frame)
        {
            Assert.True(t < most, "timed out");
            Engine.Advance(Engine.frame);
        }
    }

    public static GameObject Obj(string name) => GameObject.Find(name);
    public static T Get<T>(string name) => Obj(name).GetComponent<T>();
    public static string Text(string name) => Get<UILabel>(name).text;
    public static float Scale(string name) => Obj(name).transform.localScale.x;
    public static string Level => Application.loadedLevelName;
    public static int Sent(string call) => Amplitude.Instance.sent.Count(s => s == call);

    public static HumanPlayer Human => Table.intance.humanPlayer;

    /// <summary>Loads the table and waits until the cards are dealt, the computer hands built and the human's cards in the grid.</summary>
    public static Table Deal(float token = 15240)
    {
        Load("GameScene", token);
        WaitFor(() => Table.intance != null && Human.SortTool.activeSelf);
        return Table.intance;
    }

    public static List<Card> GridCards() =>
        Human.displayGrid.GetChildList().Select(t => t.GetComponent<Card>()).ToList();

    /// <summary>Gives the cards the values and suits of a spec such as "AS KH 2C".</summary>
    public static List<Card> Set(IList<Card> cards, string spec)
    {
        var words = spec.Split(' ');
        for (int i = 0; i < words.Length; i++)
        {
            cards[i].value = (CardValue)("23456789TJQKA".IndexOf(words[i][0]) + 2);
            cards[i].type = (CardType)"CDHS".IndexOf(words[i][1]);
        }
        return cards.ToList();
    }

    public static List<Card> Cards(string spec) => Set(spec.Split(' ').Select(_ => new Card()).ToList(), spec);
    public static Hand Hand(string spec) => new Hand { cards = Cards(spec) };

    /// <summary>Sets a computer player's three built hands, first hand first.</summary>
    public static void SetHands(Player p, string spec) => Set(p.hands.SelectMany(h => h.cards).ToList(), spec);
}
