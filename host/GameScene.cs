// The game scene, built in code as its saved scene would hold it: the Photon updater on the shared
// connection asset, the GameTable with its five seats (each seat root has GameSeat, GameSeatRef
// and SeatTransform; GameSeatRef hands the seat to the views under it), the local seat's bet
// controls, the table views, the pot, the flying chips template, the showdown panels, the themes
// and the common popup, toast, loading indicator and audio player.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Build is the builder Host.Start registers under GameInfo.gameScene, so it runs whenever that
/// scene is loaded. It makes each parent before its children and hands the canvas to
/// SceneKit.Register only after the whole tree is made.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Sets both how many seats are built and the angle step between them in NewSeat. With 5 seats,
    /// each seat is 2π/5 (72 degrees) further round the table than the one before.
    /// </summary>
    const int SeatCount = 5;

    public static void Build()
    {
        // The updater sits outside the canvas and gets the same PhotonConnection asset the lobby's
        // updater holds. LobbyScene.Connection creates that asset once and returns the cached
        // instance afterwards.
        SceneKit.Add<PhotonConnectionUpdater>("PhotonConnectionUpdater", null).connection = LobbyScene.Connection;

        GameObject canvasObject = SceneKit.Obj("Canvas");
        canvasObject.AddComponent<Canvas>();
        Transform canvas = canvasObject.transform;

        // Theme art sits first so it is drawn behind the table.
        Transform backgrounds = SceneKit.Obj("Backgrounds", canvas).transform;

        // The GameTable instance is the hub of this scene. The info labels, pot, seats, local
        // controls, chips, showdown handler and theme manager below all receive this one
        // reference, and its seats list is filled later in this method.
        GameTable table = SceneKit.Add<GameTable>("GameTable", canvas);
        Transform tableRoot = table.transform;

        Transform info = SceneKit.Obj("TableInfo", tableRoot).transform;
        // Each info label carries its own text component, and every one is pointed at the same
        // table. The six labels differ only in the component they carry.
        SceneKit.Label("TableNameText", info).gameObject.AddComponent<TableNameText>().table = table;
        SceneKit.Label("GameTableIDText", info).gameObject.AddComponent<GameTableIDText>().table = table;
        SceneKit.Label("TableBootText", info).gameObject.AddComponent<TableBootText>().table = table;
        SceneKit.Label("PotLimitText", info).gameObject.AddComponent<PotLimitText>().table = table;
        SceneKit.Label("TableChaalLimitText", info).gameObject.AddComponent<TableChaalLimitText>().table = table;
        SceneKit.Label("GameplayModeText", info).gameObject.AddComponent<GameplayModeText>().table = table;

        GameObject pot = SceneKit.Obj("Pot", tableRoot);
        pot.AddComponent<PotTransform>().table = table;
        SceneKit.Label("PotAmountText", pot.transform).gameObject.AddComponent<PotAmountText>().table = table;

        table.dealerTransform = SceneKit.Obj("DealerPosition", tableRoot).transform;
        // The dealer point is fixed above the highest seat. NewSeat places seats between y = -250
        // (Seat0) and about y = 202 (Seat2 and Seat3).
        table.dealerTransform.position = new Vector3(0, 300, 0);

        SceneKit.Image("TableCardsDistributedObject", tableRoot, "deck").gameObject
            .AddComponent<TableCardsDistributedObject>().table = table;

        RestartsInHandler restarts = SceneKit.Add<RestartsInHandler>("RestartsInHandler", tableRoot);
        restarts.table = table;
        // onValueObject groups the fixed caption with the seconds label. textComp is only the
        // Seconds label, so the caption and the count are separate Text objects.
        restarts.onValueObject = SceneKit.Obj("RestartsIn", restarts.transform);
        SceneKit.Label("Label", restarts.onValueObject.transform, "Game restarts in");
        restarts.textComp = SceneKit.Label("Seconds", restarts.onValueObject.transform);

        TableNotifier tableNotifier = SceneKit.Add<TableNotifier>("TableNotifier", tableRoot);
        tableNotifier.table = table;
        // The table notifier is one of six built through NewNotifier: this one and one per seat.
        tableNotifier.notifier = NewNotifier(tableNotifier.transform);

        Transform seatsRoot = SceneKit.Obj("Seats", tableRoot).transform;
        Sprite back = SceneKit.Sprite("card_back");
        // The 52 face sprites are looked up by index as card_0 through card_51. One array and one
        // back sprite are built here, and the same references go to all fifteen cards (five seats
        // times three).
        Sprite[] faces = new Sprite[52];
        for (int i = 0; i < faces.Length; i++)
        {
            faces[i] = SceneKit.Sprite("card_" + i);
        }
        // Six avatar sprites, avatar0 to avatar5 by index, are collected once and shared by the
        // five seat avatar images.
        SpriteCollection avatars = SceneKit.Asset<SpriteCollection>(a =>
        {
            a.sprites = new Sprite[6];
            for (int i = 0; i < a.sprites.Length; i++)
            {
                a.sprites[i] = SceneKit.Sprite("avatar" + i);
            }
        });
        // Seats are added in index order, so table.seats[i] is the object named Seat i. The local
        // controls depend on this when they take seats[0].
        for (int i = 0; i < SeatCount; i++)
        {
            table.seats.Add(NewSeat(i, seatsRoot, table, avatars, back, faces));
        }

        LocalControls(tableRoot, table, table.seats[0]);

        // Both buttons call GameTable methods directly, with no component of their own in between.
        SceneKit.Button("SwitchTableButton", tableRoot, "Switch Table", table.SwitchTable);
        SceneKit.Button("LeaveButton", tableRoot, "Leave", table.LeaveGame);

        FlyingChips chips = SceneKit.Add<FlyingChips>("FlyingChips", tableRoot);
        chips.gameObject.AddComponent<Image>().sprite = SceneKit.Sprite("chips");
        chips.table = table;
        chips.text = SceneKit.Label("Amount", chips.transform);

        Showdown(tableRoot, table);
        // Themes receives the Backgrounds object made at the top, rather than the table, as the
        // parent for each theme's background image.
        Themes(canvas, backgrounds, table);

        SceneKit.Common(canvas, out PopUp popup, out LoadingIndicator loading);
        // The one PopUp from SceneKit.Common fills both serverPopup and gamePopup, so both kinds
        // of message share a single popup.
        table.serverPopup = popup;
        table.gamePopup = popup;
        table.loadingIndicator = loading;

        SceneKit.Register(canvasObject);
    }

    /// <summary>
    /// One seat root (Seat0 is the local player's place) with its views; the take-seat button sits
    /// in the empty-seat object.
    /// </summary>
    static GameSeat NewSeat(int index, Transform parent, GameTable table, SpriteCollection avatars, Sprite back, Sprite[] faces)
    {
        GameObject root = SceneKit.Obj("Seat" + index, parent);
        GameSeat seat = root.AddComponent<GameSeat>();
        // GameSeatRef on the root is the only link to this GameSeat; the views added below set no
        // seat field of their own.
        root.AddComponent<GameSeatRef>().seat = seat;
        root.AddComponent<SeatTransform>();
        // The angle grows by 2π/SeatCount per index. Sine gives x and negative cosine gives y,
        // laying the seats on an ellipse 400 across and 250 up and down from the centre, starting
        // at the bottom. Seat0 is at (0, -250). For Seat1, at 72°, x = 0.951 × 400 ≈ 380.4 and y =
        // -0.309 × 250 ≈ -77.3. Seat2 is near (235.1, 202.3), and Seat3 and Seat4 mirror Seat2 and
        // Seat1 with negative x.
        double angle = 2.0 * System.Math.PI * index / SeatCount;
        root.transform.position = new Vector3((float)System.Math.Sin(angle) * 400f, -(float)System.Math.Cos(angle) * 250f, 0);
        Transform t = root.transform;

        SeatAvatarImage avatar = SceneKit.Add<SeatAvatarImage>("SeatAvatarImage", t);
        avatar.image = avatar.gameObject.AddComponent<Image>();
        avatar.avatarColection = avatars;
        SceneKit.Label("SeatUsernameText", t).gameObject.AddComponent<SeatUsernameText>();
        SceneKit.Label("SeatAmountText", t).gameObject.AddComponent<SeatAmountText>();

        GameObject empty = SceneKit.Obj("SeatIsEmptyObject", t);
        empty.AddComponent<SeatIsEmptyObject>();
        SceneKit.Label("Label", empty.transform, "Empty");
        // The index in the name gives the five take-seat buttons distinct names, while the other
        // seat children repeat the same names in each seat.
        TakeSeatButton takeSeat = SceneKit.Add<TakeSeatButton>("TakeSeatButton" + index, empty.transform);
        takeSeat.gameObject.AddComponent<Image>().sprite = SceneKit.Sprite("button");
        SceneKit.Label("Label", takeSeat.transform, "Take Seat");
        takeSeat.table = table;
        // The button starts inactive inside the empty-seat object.
        takeSeat.gameObject.SetActive(false);

        SceneKit.Image("SeatIsDealerObject", t, "dealer").gameObject.AddComponent<SeatIsDealerObject>();
        GameObject turn = SceneKit.Obj("SeatHasTurnObject", t);
        turn.AddComponent<SeatHasTurnObject>();
        TurnImageFill fill = SceneKit.Image("TurnImageFill", turn.transform, "turn_timer").gameObject.AddComponent<TurnImageFill>();
        fill.table = table;
        // img is the Image that SceneKit.Image put on this same object; startVal and endVal give
        // the fill the values 1 and 0.
        fill.img = fill.GetComponent<Image>();
        fill.startVal = 1f;
        fill.endVal = 0f;
        SceneKit.Label("SeatIsPackedObject", t, "Packed").gameObject.AddComponent<SeatIsPackedObject>();
        SceneKit.Label("SeatIsWinnerObject", t, "Winner").gameObject.AddComponent<SeatIsWinnerObject>();
        SceneKit.Image("SeatIsMineObject", t, "my_seat").gameObject.AddComponent<SeatIsMineObject>();
        // This object is parented under the turn object, so in Unity it can only be active in the
        // hierarchy while the turn object is too.
        SceneKit.Label("SeatCanBetObject", turn.transform, "Betting").gameObject.AddComponent<SeatCanBetObject>();
        SceneKit.Label("SeatHasSeenCardsObject", t, "Seen").gameObject.AddComponent<SeatHasSeenCardsObject>();

        Transform cards = SceneKit.Obj("Cards", t).transform;
        for (int i = 0; i < 3; i++)
        {
            GameCard card = SceneKit.Add<GameCard>("GameCard" + i, cards);
            // cardIndex 0, 1 and 2 gives each of the three cards its own slot, while all three
            // share one back sprite and one face array.
            card.cardIndex = i;
            card.image = card.gameObject.AddComponent<Image>();
            card.backSprite = back;
            card.faceSprites = faces;
        }

        seat.giftsParent = SceneKit.Add<GiftsParent>("Gifts", t);

        SeatNotifier notifier = SceneKit.Add<SeatNotifier>("SeatNotifier", t);
        notifier.notifier = NewNotifier(notifier.transform);
        return seat;
    }

    /// <summary>
    /// The local player's controls, bound to seat 0: See once cards are dealt, while playing and
    /// not seen yet; the bet controls during the turn.
    /// </summary>
    static void LocalControls(Transform parent, GameTable table, GameSeat seat)
    {
        Transform controls = SceneKit.Obj("LocalControls", parent).transform;

        // The See button needs three conditions at once. Its parents, the dealt object and then
        // the player object, must both be active in Unity's hierarchy, and the inverted seen
        // object on the button adds the third.
        GameObject dealt = SceneKit.Obj("TableCardsDistributedObject", controls);
        dealt.AddComponent<TableCardsDistributedObject>().table = table;
        GameObject playing = SceneKit.Obj("SeatIsPlayerObject", dealt.transform);
        playing.AddComponent<SeatIsPlayerObject>().seat = seat;
        Button see = SceneKit.Button("SeeButton", playing.transform, "See", table.SeeCards);
        SeatHasSeenCardsObject notSeen = see.gameObject.AddComponent<SeatHasSeenCardsObject>();
        notSeen.seat = seat;
        notSeen.invert = true;

        // The turn object is a sibling of the dealt object, not its child. Show, Side Show and
        // Pack sit directly under it and need only the turn, while Blind, Chaal and the bet amount
        // controls also need SeatCanBetObject.
        GameObject turn = SceneKit.Obj("SeatHasTurnObject", controls);
        turn.AddComponent<SeatHasTurnObject>().seat = seat;
        GameObject canBet = SceneKit.Obj("SeatCanBetObject", turn.transform);
        canBet.AddComponent<SeatCanBetObject>().seat = seat;
        Transform bet = canBet.transform;

        Clickable<BlindBtn>("BlindButton", bet, "Blind", table, seat);
        Clickable<ChaalBtn>("ChaalButton", bet, "Chaal", table, seat);
        // SceneKit.Button is called without an action here. The Button it added is fetched again
        // with GetComponent, so the decrease and increase components each hold their own button.
        BetDecreaseBtn decrease = SceneKit.Button("BetDecreaseButton", bet, "-").gameObject.AddComponent<BetDecreaseBtn>();
        decrease.table = table;
        decrease.seat = seat;
        decrease.button = decrease.GetComponent<Button>();
        SceneKit.Label("SeatCurrentBetText", bet).gameObject.AddComponent<SeatCurrentBetText>().seat = seat;
        BetIncreaseBtn increase = SceneKit.Button("BetIncreaseButton", bet, "+").gameObject.AddComponent<BetIncreaseBtn>();
        increase.table = table;
        increase.seat = seat;
        increase.button = increase.GetComponent<Button>();
        GameObject min = SceneKit.Obj("MinBet", bet);
        SceneKit.Label("Label", min.transform, "Min");
        SceneKit.Label("SeatMinBetText", min.transform).gameObject.AddComponent<SeatMinBetText>().seat = seat;

        Clickable<ShowBtn>("ShowButton", turn.transform, "Show", table, seat);
        Clickable<SideshowBtn>("SideshowButton", turn.transform, "Side Show", table, seat);
        Clickable<PackBtn>("PackButton", turn.transform, "Pack", table, seat);
    }

    /// <summary>
    /// A pointer-click control of the local seat (BlindBtn, ChaalBtn, ShowBtn, SideshowBtn,
    /// PackBtn) with its art and label.
    /// </summary>
    static void Clickable<T>(string name, Transform parent, string label, GameTable table, GameSeat seat) where T : Component
    {
        T control = SceneKit.Add<T>(name, parent);
        control.gameObject.AddComponent<Image>().sprite = SceneKit.Sprite("button");
        SceneKit.Label("Label", control.transform, label);
        // Pattern matching on the added component sets table and seat for the five listed types.
        // Any other T still gets its art and label but neither field.
        switch (control)
        {
            case BlindBtn b: b.table = table; b.seat = seat; break;
            case ChaalBtn c: c.table = table; c.seat = seat; break;
            case ShowBtn s: s.table = table; s.seat = seat; break;
            case SideshowBtn s: s.table = table; s.seat = seat; break;
            case PackBtn p: p.table = table; p.seat = seat; break;
        }
    }

    /// <summary>
    /// ShowdownHandler with its two panels. Each panel's animation is stood in for by
    /// UnityEventOnEnable (the steps it would call as it starts and as it ends) and AutoDisable
    /// (its length).
    /// </summary>
    static void Showdown(Transform parent, GameTable table)
    {
        ShowdownHandler handler = SceneKit.Add<ShowdownHandler>("ShowdownHandler", parent);
        handler.gameTable = table;
        // The two panels differ only in name and in their last enable step: SetPlayerWinner for
        // the showdown, SetPlayerPacked for the sideshow. The out argument writes each panel's
        // Players transform straight into the handler's field.
        handler.showdownObject = Panel("Showdown", handler, out handler.showdownPlayersParent, handler.SetPlayerWinner);
        handler.sideshowObject = Panel("Sideshow", handler, out handler.sideshowPlayersParent, handler.SetPlayerPacked);
    }

    static GameObject Panel(string name, ShowdownHandler handler, out Transform players, UnityAction result)
    {
        GameObject panel = SceneKit.Obj(name, handler.transform, false);
        SceneKit.Label("Title", panel.transform, name);
        players = SceneKit.Obj("Players", panel.transform).transform;
        UnityEventOnEnable events = panel.AddComponent<UnityEventOnEnable>();
        events.m_enableEvent = new UnityEvent();
        // Listeners run in the order added. On enable, SetPlayersNewParent comes before the
        // showing flag, the card opening with 0.3 and the result step. On disable, the showing
        // flag is cleared before SetPlayersOldParent, the reverse of the first two enable steps.
        events.m_enableEvent.AddListener(handler.SetPlayersNewParent);
        events.m_enableEvent.AddListener(() => handler.SetPlayerShowing(true));
        events.m_enableEvent.AddListener(() => handler.OpenCards(0.3f));
        events.m_enableEvent.AddListener(result);
        events.m_disableEvent = new UnityEvent();
        events.m_disableEvent.AddListener(() => handler.SetPlayerShowing(false));
        events.m_disableEvent.AddListener(handler.SetPlayersOldParent);
        panel.AddComponent<AutoDisable>().wait = 4f;
        return panel;
    }

    /// <summary>
    /// Two simple and two VIP themes, each a table background, with a button for each.
    /// </summary>
    static void Themes(Transform parent, Transform backgrounds, GameTable table)
    {
        GameThemeManager manager = SceneKit.Add<GameThemeManager>("GameThemeManager", parent);
        manager.table = table;
        Transform buttons = SceneKit.Obj("Themes", manager.transform).transform;
        // Each key names four things: the background TableBackground_key with sprite table_key,
        // the GameTheme_key object, its key field, and the button ThemeButton_key with sprite
        // theme_key.
        string[] keys = { "s1", "s2", "v1", "v2" };
        foreach (string key in keys)
        {
            GameObject art = SceneKit.Image("TableBackground_" + key, backgrounds, "table_" + key).gameObject;
            GameTheme theme = SceneKit.Add<GameTheme>("GameTheme_" + key, manager.transform);
            theme.key = key;
            GameObjectsCollection collection = theme.gameObject.AddComponent<GameObjectsCollection>();
            collection.objects = new[] { art };
            // Each theme's single collection holds only its own background. The next line sorts by
            // first letter, so v1 and v2 join vipThemes while s1 and s2 join simpleThemes.
            theme.gameObjectCollections = new[] { collection };
            (key[0] == 'v' ? manager.vipThemes : manager.simpleThemes).Add(theme);

            GameThemeButton button = SceneKit.Image("ThemeButton_" + key, buttons, "theme_" + key).gameObject.AddComponent<GameThemeButton>();
            button.themeManager = manager;
            button.theme = theme;
            button.lockedIndicator = SceneKit.Image("Locked", button.transform, "lock").gameObject;
        }
    }

    /// <summary>
    /// Builds a Notifier with a Text child and links the two.
    /// </summary>
    static Notifier NewNotifier(Transform parent)
    {
        Notifier notifier = SceneKit.Add<Notifier>("Notifier", parent);
        notifier.text = SceneKit.Label("Text", notifier.transform);
        return notifier;
    }
}
