// The scenes, as the engine would load them from scene files: each builder creates the objects that the
// scripts' fields, GetComponent calls and names need, and the wiring a scene holds (tween onFinished,
// the tutorial scroll bar's onChange). Art is blank: sprites are names, clips are named placeholders.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Each key is a scene name that Engine.LoadScene looks up. A name with no entry makes that
    /// lookup throw KeyNotFoundException, so each scene loaded by name needs a line here.
    /// </summary>
    public static void Register()
    {
        Engine.scenes["Splash"] = Splash;
        Engine.scenes["HomeScene"] = Home;
        Engine.scenes["HowToPlay"] = Tutorial;
        Engine.scenes["GameScene"] = Game;
        Engine.scenes["Equipment"] = Equipment;
    }

    /// <summary>
    /// Setting parent keeps the old world position, so localPosition is zeroed afterwards to put
    /// the object at its parent's origin. Builders run while the engine is building, so even
    /// SetActive(true) calls no Awake here; Awake comes once the whole scene exists.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
        }
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// AddComponent calls no Awake while a scene is being built, so fields a builder assigns after
    /// Add are already in place when the script wakes.
    /// </summary>
    static T Add<T>(GameObject go) where T : Component, new() => go.AddComponent<T>();
    static UISprite Sprite(string name, Transform parent = null) => Add<UISprite>(Obj(name, parent));
    static UILabel Label(string name, Transform parent = null) => Add<UILabel>(Obj(name, parent));
    /// <summary>
    /// A clip carries only its name, which AudioSource.PlayClipAtPoint writes out.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// Returns nothing, so no field points at this label object.
    /// </summary>
    static void TokenLabel(string name, Transform parent = null)
    {
        var go = Obj(name, parent);
        Add<UILabel>(go);
        Add<textLabelUpdateScript>(go);
    }

    /// <summary>A popup starts hidden (scale 0) and calls back when its tween ends.</summary>
    static UITweener Popup(string name, EventDelegate.Callback onFinished)
    {
        var tween = Add<TweenScale>(Obj(name));
        // TweenScale samples from zero to one, so scale 0 matches the tweener's starting factor of
        // 0. The first Toggle then plays forward to full size.
        tween.transform.localScale = Vector3.zero;
        // onFinished runs each time the tween reaches either end, open or closed; a null callback
        // leaves the list empty.
        if (onFinished != null) tween.onFinished.Add(new EventDelegate(onFinished));
        return tween;
    }

    static void Splash()
    {
        // Splash builds no GeneralFunctions set; each of its four scripts sits on its own root
        // object.
        Add<SplaceScreen>(Obj("SplaceScreen"));
        Add<RoateteLoading>(Sprite("Loading").gameObject);
        Add<AmplitudeManager>(Obj("AmplitudeManager"));
        Add<InAppScript>(Obj("InAppScript"));
    }

    /// <summary>The popups, alert labels, flying token and spin wheel that GeneralFunctions uses.</summary>
    static GeneralFunctions General()
    {
        // Home, HowToPlay and GameScene each call this first, so each of those scenes gets a fresh
        // set of these objects.
        var g = Add<GeneralFunctions>(Obj("GeneralFunctions"));
        g.btn_Click = Clip("btn_click");
        g.tokenBonus = Clip("token_bonus");
        g.spinSound = Clip("spin_sound");
        g.profile = Sprite("Profile");
        g.token = Obj("Token", null, false);
        // Buy and alert popups share one finish callback, which runs after every open and every
        // close of either.
        g.buyPopup = Popup("BuyPopup", g.OntoggleOver);
        g.alertPopup = Popup("AlertPopup", g.OntoggleOver);
        var alert = g.alertPopup.transform;
        g.alertTitle = Label("AlertTitle", alert);
        g.alertMsg1 = Label("AlertMsg1", alert);
        g.alertTokenAmount = Label("AlertTokenAmount", alert);
        g.alertBtn = Label("AlertBtn", alert);
        g.alertMsg2 = Label("AlertMsg2", alert);
        Add<UIButton>(g.alertMsg2.gameObject);
        // The spin popup has no finish callback; the wheel and bonus sprite are its children, so
        // they scale with it.
        g.spinPopup = Popup("SpinPopup", null);
        g.profileBonus = Sprite("ProfileBonus", g.spinPopup.transform);
        g.spinWheel = Obj("SpinWheel", g.spinPopup.transform);
        // 8 seconds is 400 frames of 0.02 s. The tween's from and to rotations stay at zero unless
        // a script sets them.
        Add<TweenRotation>(g.spinWheel).duration = 8;
        // Each of the ten children is named by its prize.
        for (int i = 1; i <= 10; i++) Obj((i * 500).ToString(), g.spinWheel.transform);
        return g;
    }

    static void Home()
    {
        General();
        // Camera.main returns this object, the only one in this scene with a Camera.
        var camera = Obj("Main Camera");
        Add<Camera>(camera);
        Add<AudioSource>(camera);
        TokenLabel("PlayerToken");

        var s = Add<SettingManager>(Obj("SettingManager"));
        // All three settings popups call the same OnTweenFinish after each open and close.
        s.BackBG = Popup("SettingBack", s.OnTweenFinish);
        s.BlueBGSetting = Popup("SettingPanel", s.OnTweenFinish);
        s.BlueBGSRanking = Popup("RankingPanel", s.OnTweenFinish);
        Add<UIScrollView>(Obj("RankingList", s.BlueBGSRanking.transform));
        s.soundValuesprite = Sprite("SoundValue", s.BlueBGSetting.transform);
        s.settingON = Obj("SettingON", null, false);

        var p = Add<ProfileManager>(Obj("ProfileManager"));
        p.PlayerAvater1 = Sprite("PlayerAvater1");
        Add<UIButton>(p.PlayerAvater1.gameObject);
        p.BackBG = Popup("ProfileBack", p.OnTweenFinish);
        p.BlueBGProfile = Popup("ProfilePanel", p.OnTweenFinish);
        p.BlueBGAvater = Popup("AvatarPanel", p.OnTweenFinish);
        p.PlayerAvater2 = Sprite("PlayerAvater2", p.BlueBGProfile.transform);
        p.playerInput = Sprite("PlayerInput", p.BlueBGProfile.transform);
        // The name field is a UIInput on the PlayerInput sprite, so the host's type command
        // reaches it by the name PlayerInput.
        p.PlayerName = Add<UIInput>(p.playerInput.gameObject);
        p.avaterGrid = Add<UIGrid>(Obj("AvatarGrid", p.BlueBGAvater.transform));
        var avatar = Sprite("SelectAvatar");
        var select = Add<SelectAvatar>(avatar.gameObject);
        select.selectAvaterSprite = Sprite("Selected", avatar.transform).gameObject;
        // Hidden here, so every copy starts with its selection mark hidden, because Copy carries
        // each object's active flag.
        select.selectAvaterSprite.SetActive(false);
        // A prefab leaves the scene roots: it gets no Awake, Start or Update, and GameObject.Find
        // cannot see it. When Instantiate copies it, selectAvaterSprite, which points into the
        // template, is remapped to each copy's own Selected child.
        Engine.MakePrefab(avatar.gameObject);
        p.selectAvatarPrefab = avatar.gameObject;
    }

    static void Tutorial()
    {
        General();
        var h = Add<HowToPlay>(Obj("HowToPlay"));
        h.scrollView = Add<UIScrollView>(Obj("ScrollView"));
        var pages = Obj("Pages", h.scrollView.transform);
        h.centerOnChild = Add<UICenterOnChild>(pages);
        // Pages 1,500 apart.
        for (int i = 0; i < 5; i++) Sprite("Page" + (i + 1), pages.transform).transform.localPosition = new Vector3(1500 * i, 0, 0);
        // One scroll bar serves the view and HowToPlay. Pages at x 0 to 6000 within the view, with
        // the view at local x -3000, give (3000 - 0) / 6000 = 0.5.
        h.scrollBar = h.scrollView.horizontalScrollBar = Add<UIScrollBar>(Obj("ScrollBar"));
        // CheckBtn runs only when the value changes; setting the same value again calls nothing.
        h.scrollBar.onChange.Add(new EventDelegate(h.CheckBtn));
        h.nextArrow = Obj("NextArrow");
        h.PlayBtn = Obj("PlayBtn", null, false);
    }

    static void Game()
    {
        General();
        var t = Add<Table>(Obj("Table"));
        Add<AudioSource>(t.gameObject);
        t.winningMessage = new[] { " WINS THE FIRST HAND", " WINS THE SECOND HAND", " WINS THE THIRD HAND" };
        t.Timer = Obj("Timer", null, false);
        Add<UILabel>(t.Timer);
        t.Btn4Kind = Obj("Btn4Kind", null, false);
        t.Btn4Pair = Obj("Btn4Pair", null, false);
        t.TableToken = Obj("TableToken", null, false);
        TokenLabel("tableToken");
        t.tableMessage = Label("TableMessage");
        t.tableMessage.gameObject.SetActive(false);
        // The table popup's labels and buttons are its children, so they grow from scale zero with
        // it.
        t.popup = Popup("Popup", t.onTweenOver);
        var popup = t.popup.transform;
        t.lblTitle = Label("PopupTitle", popup);
        t.lblText = Label("PopupText", popup);
        t.lblTime = Label("PopupTime", popup);
        t.btnYes = Obj("BtnYes", popup);
        t.btnNo = Obj("BtnNo", popup);
        t.btnOk = Obj("BtnOk", popup);
        t.lblYes = Label("LblYes", t.btnYes.transform);
        t.lblNo = Label("LblNo", t.btnNo.transform);
        t.token_in_pot = Clip("token_in_pot");
        t.card_show = Clip("card_show");
        t.suit_arrange = Clip("suit_arrange");
        t.hi_lo_arrange = Clip("hi_lo_arrange");
        t.one_hand = Clip("one_hand");
        t.two_hand = Clip("two_hand");
        t.three_hand = Clip("three_hand");
        t.draw_hand = Clip("draw_hand");

        var card = Sprite("Card");
        Add<Card>(card.gameObject);
        // The host's drag command refuses an object whose Collider is disabled, so a card cannot
        // be dragged until a script enables its Collider.
        Add<Collider>(card.gameObject).enabled = false;
        Engine.MakePrefab(card.gameObject);
        t.cardPrefab = card.gameObject;

        // The human sits at (0, -300) with showHandPosX 0; the AI seats are at (-400, 200) and
        // (400, 200) with 1.
        var human = Seat<HumanPlayer>("Player", 0, -300, 0);
        human.displayGrid = Add<UIGrid>(Obj("DisplayGrid", human.transform));
        human.SortTool = Obj("SortTool", human.transform, false);
        human.Line1 = Obj("Line1", human.SortTool.transform);
        human.Line2 = Obj("Line2", human.SortTool.transform);
        t.humanPlayer = human;
        t.aiPlayers = new[] { Seat<AIPlayer>("AI1", -400, 200, 1), Seat<AIPlayer>("AI2", 400, 200, 1) };
        t.players = new List<Player> { human, t.aiPlayers[0], t.aiPlayers[1] };
    }

    static T Seat<T>(string name, float x, float y, int showHandPosX) where T : Player, new()
    {
        var go = Obj(name);
        go.transform.localPosition = new Vector3(x, y, 0);
        Add<UISprite>(go);
        var p = Add<T>(go);
        // Dealer, Winner and BetToken start inactive; the card, hand and sign containers start
        // active.
        p.declarSymbol = Obj("Dealer", go.transform, false);
        p.winnerSymbor = Obj("Winner", go.transform, false);
        p.cardsContainer = Obj("Cards", go.transform);
        p.Inactivecard = Obj("InactiveCards", go.transform);
        p.HandShow = Obj("HandShow", go.transform);
        p.Token = Obj("BetToken", go.transform, false);
        p.HandsContainer = Obj("HandSigns", go.transform);
        for (int i = 1; i <= 3; i++) Sprite("HandSign" + i, p.HandsContainer.transform);
        p.showHandPosX = showHandPosX;
        p.difX = 40;
        // All three seats name this label lblPlayerToken, so GameObject.Find, and the host's
        // commands, reach only the first in tree order, which is the human's.
        TokenLabel("lblPlayerToken", go.transform);
        return p;
    }

    static void Equipment()
    {
        // The database registers in InvDatabase.list only in Awake, which runs after this builder
        // returns.
        var db = Add<InvDatabase>(Obj("Database"));
        string[] names = { "Sword", "Shield", "Armor", "Boots" };
        // Item i gets id i and slot i + 1, skipping None: Sword to Weapon, Shield to Shield, Armor
        // to Body, Boots to Boots.
        for (int i = 0; i < names.Length; i++)
            db.items.Add(new InvBaseItem { id = i, name = names[i], slot = (InvBaseItem.Slot)(i + 1), minItemLevel = 1, maxItemLevel = 10 });
        var character = Obj("Character");
        var equipment = Add<InvEquipment>(character);
        // Ids 0 and 2 are the Sword and the Armor.
        Add<EquipItems>(character).itemIDs = new[] { 0, 2 };
        Add<EquipRandomItem>(Obj("EquipRandom")).equipment = equipment;
        for (int i = 0; i < names.Length; i++)
        {
            // Each slot gets the same slot number as the item at that index, and a label child.
            var slot = Add<UIEquipmentSlot>(Obj(names[i] + "Slot"));
            slot.equipment = equipment;
            slot.slot = (InvBaseItem.Slot)(i + 1);
            slot.label = Label(names[i] + "Label", slot.transform);
        }
    }
}
