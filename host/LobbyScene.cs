// Builds the Lobby scene in code, as the saved scene would hold it: the Photon connection updater
// with the shared connection asset, the login screen (login, signup, verify-email, legacy SmartFox
// login), the lobby screen with its menus and user views, the SmartFox tools, and the common parts.
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build is the builder Host.Start registers under GameInfo.lobbyScene and loads first. The
/// Connection property is also read by the game scene's builder, so both scenes share what it
/// returns.
/// </summary>
public static class LobbyScene
{
    /// <summary>
    /// Cached asset behind Connection. Host.Start sets it to null before registering the scenes, so
    /// each start builds a new config and connection on the first read, and later reads reuse them.
    /// </summary>
    internal static PhotonConnection connection;

    /// <summary>
    /// The shared connection asset both scenes' PhotonConnectionUpdater hold, pointing at the
    /// Photon stand-in on this machine.
    /// </summary>
    public static PhotonConnection Connection
    {
        get
        {
            if (connection == null)
            {
                // The address is split at its colon into the host, used as ip, and the port,
                // parsed to an int. An address without a colon leaves address[1] missing and the
                // read fails.
                string[] address = Host.PhotonAddress.Split(':');
                PhotonServerConfig config = SceneKit.Asset<PhotonServerConfig>(c =>
                {
                    c.name = "PhotonServerConfig";
                    c.getIpUrl = string.Empty;
                    c.ip = address[0];
                    c.port = int.Parse(address[1]);
                    c.application = "TeenPatti";
                    c.protocol = ConnectionProtocol.Udp;
                });
                // The connection asset is created after the config because it holds a reference to
                // it.
                connection = SceneKit.Asset<PhotonConnection>(c =>
                {
                    c.name = "PhotonConnection";
                    c.config = config;
                });
            }
            return connection;
        }
    }

    public static void Build()
    {
        PhotonConnectionUpdater updater = SceneKit.Add<PhotonConnectionUpdater>("PhotonConnectionUpdater", null);
        updater.connection = Connection;

        GameObject canvas = SceneKit.Obj("Canvas");
        canvas.AddComponent<Canvas>();
        Transform screens = SceneKit.Obj("Screens", canvas.transform).transform;
        // The common popup and loading indicator are made before the screens because both screen
        // builders below take them as arguments.
        SceneKit.Common(canvas.transform, out PopUp popup, out LoadingIndicator loading);

        SceneKit.Add<AdsAgent>("AdsAgent", null);

        LoginScreen login = BuildLogin(screens, popup, loading);
        LobbyScreen lobby = BuildLobby(screens, popup, loading);
        // Login and lobby screens are built one after the other and then linked both ways, since
        // each builder runs before the other screen exists.
        login.lobbyScreen = lobby;
        lobby.loginScreen = login;

        BuildAutoUpdate(canvas.transform, popup);
        BuildSfsTools(canvas.transform);

        SceneKit.Register(canvas);
    }

    static LoginScreen BuildLogin(Transform parent, PopUp popup, LoadingIndicator loading)
    {
        // The screen object holds the splash, the screen parent and both login process components,
        // while the forms sit under screenParent.
        LoginScreen screen = SceneKit.Add<LoginScreen>("LoginScreen", parent);
        screen.popup = popup;
        screen.loadingIndicator = loading;
        screen.screenParent = SceneKit.Obj("Login", screen.transform);
        Transform root = screen.screenParent.transform;

        // The splash hides itself after a moment, as its animation would.
        screen.splashScreen = SceneKit.Obj("Splash", screen.transform, false);
        SceneKit.Image("Logo", screen.splashScreen.transform, "splash");
        screen.splashScreen.AddComponent<AutoDisable>().wait = 2f;

        // One maintenance panel and one text are made here and given to both login processes, so
        // either can fill the same panel.
        GameObject maintenance = SceneKit.Obj("MaintenancePanel", root, false);
        Text maintenanceText = SceneKit.Label("MaintenanceText", maintenance.transform);

        // Login form.
        LoginProcess process = screen.gameObject.AddComponent<LoginProcess>();
        process.screen = screen;
        process.popup = popup;
        process.maintenancePanel = maintenance;
        process.maintenanceText = maintenanceText;
        Transform form = SceneKit.Obj("LoginForm", root).transform;
        process.userName = SceneKit.Input("UsernameInput", form);
        process.password = SceneKit.Input("PasswordInput", form);
        process.rememberMeToggle = SceneKit.Toggle("RememberMeToggle", form, true);
        process.loginButton = SceneKit.Button("LoginButton", form, "Login");

        // Signup form and the verify-email panel.
        Transform signup = SceneKit.Obj("SignupForm", root).transform;
        process.newUsernameField = SceneKit.Input("NewUsernameInput", signup);
        process.emailField = SceneKit.Input("EmailInput", signup);
        process.newPassField = SceneKit.Input("NewPasswordInput", signup);
        process.confirmPassField = SceneKit.Input("ConfirmPasswordInput", signup);
        process.agreeTermsToggle = SceneKit.Toggle("AgreeTermsToggle", signup);
        process.signupButton = SceneKit.Button("SignupButton", signup, "Sign Up");
        // The verify panel is a Panel under the login root rather than under the signup form, and
        // its code field and button belong to LoginProcess.
        process.verifyEmailPanel = SceneKit.Add<Panel>("VerifyEmailPanel", root, false);
        Transform verify = process.verifyEmailPanel.transform;
        SceneKit.Label("Title", verify, "Enter the code sent to your email");
        process.verifyEmailCodeField = SceneKit.Input("VerifyCodeInput", verify);
        process.verifyEmailButton = SceneKit.Button("VerifyEmailButton", verify, "Verify");

        // The older SmartFox login form.
        LoginProcessPhoton sfsProcess = screen.gameObject.AddComponent<LoginProcessPhoton>();
        // LoginProcessPhoton gets the same screen, popup and maintenance parts as LoginProcess,
        // but its own form and inputs.
        sfsProcess.screen = screen;
        sfsProcess.popup = popup;
        sfsProcess.maintenancePanel = maintenance;
        sfsProcess.maintenanceText = maintenanceText;
        Transform sfsForm = SceneKit.Obj("SfsLoginForm", root).transform;
        sfsProcess.userName = SceneKit.Input("SfsUsernameInput", sfsForm);
        sfsProcess.password = SceneKit.Input("SfsPasswordInput", sfsForm);
        sfsProcess.rememberMeToggle = SceneKit.Toggle("SfsRememberMeToggle", sfsForm, true);
        sfsProcess.loginButton = SceneKit.Button("SfsLoginButton", sfsForm, "Login (SmartFox)");

        // OnConnectionElements holds the three action buttons of both processes: login, sign up
        // and the SmartFox login. The verify button is not among them.
        screen.OnConnectionElements = new Selectable[] { process.loginButton, process.signupButton, sfsProcess.loginButton };
        return screen;
    }

    static LobbyScreen BuildLobby(Transform parent, PopUp popup, LoadingIndicator loading)
    {
        LobbyScreen screen = SceneKit.Add<LobbyScreen>("LobbyScreen", parent);
        screen.popUp = popup;
        screen.loadingIndicator = loading;
        screen.screenParent = SceneKit.Obj("Lobby", screen.transform);
        Transform root = screen.screenParent.transform;

        // One collection of six sprites, avatar0 to avatar5 in index order, serves both the user
        // avatar image and the profile menu, whose toggle count comes from its length.
        SpriteCollection avatars = SceneKit.Asset<SpriteCollection>(c =>
        {
            c.name = "Avatars";
            c.sprites = new Sprite[6];
            for (int i = 0; i < c.sprites.Length; i++)
            {
                c.sprites[i] = SceneKit.Sprite("avatar" + i);
            }
        });

        BuildUserViews(root, avatars);
        LobbyLiveMessage live = SceneKit.Add<LobbyLiveMessage>("LobbyLiveMessage", root);
        // The bar and its text are kept apart: onMessageObject is the bar, and messageText is the
        // label inside it.
        live.onMessageObject = SceneKit.Obj("MessageBar", live.transform);
        live.messageText = SceneKit.Label("LiveMessageText", live.onMessageObject.transform);

        screen.profileMenu = BuildProfileMenu(root, avatars, loading);
        // The table menu hands out its five buttons through the out array, which then becomes the
        // lobby screen's OnConnectionElements.
        screen.tableMenu = BuildTableMenu(root, out Selectable[] tableButtons);
        screen.vipTablesMenu = BuildVipGames(root);
        screen.OnConnectionElements = tableButtons;
        // Rewards and settings are built here but not kept on the lobby screen; only the profile,
        // table and VIP menus are.
        BuildRewards(root, popup);
        BuildSettings(root);
        return screen;
    }

    static void BuildUserViews(Transform parent, SpriteCollection avatars)
    {
        Transform user = SceneKit.Obj("UserInfo", parent).transform;
        // Each of the ten user labels carries its own view component, and none of them is given a
        // reference here.
        SceneKit.Label("UsernameText", user).gameObject.AddComponent<UsernameText>();
        SceneKit.Label("UserEmailText", user).gameObject.AddComponent<UserEmailText>();
        SceneKit.Label("UserBalanceText", user).gameObject.AddComponent<UserBalanceText>();
        SceneKit.Label("UserLevelText", user).gameObject.AddComponent<UserLevelText>();
        SceneKit.Label("UserNextLevelText", user).gameObject.AddComponent<UserNextLevelText>();
        SceneKit.Label("UserXpText", user).gameObject.AddComponent<UserXpText>();
        SceneKit.Label("UserLastXpText", user).gameObject.AddComponent<UserLastXpText>();
        SceneKit.Label("UserNextXpText", user).gameObject.AddComponent<UserNextXpText>();
        SceneKit.Label("UserGamesPlayedText", user).gameObject.AddComponent<UserGamesPlayedText>();
        SceneKit.Label("UserGamesWonText", user).gameObject.AddComponent<UserGamesWonText>();

        UserLevelProgressBar progress = SceneKit.Add<UserLevelProgressBar>("UserLevelProgressBar", user);
        // The bar is three objects deep in fields: UserLevelProgressBar holds a ProgressBarBase on
        // the same object, whose image is the Fill child.
        progress.prgressBar = progress.gameObject.AddComponent<ProgressBarBase>();
        progress.prgressBar.image = SceneKit.Image("Fill", progress.transform, "progress");

        UserAvatarImage avatar = SceneKit.Add<UserAvatarImage>("UserAvatarImage", user);
        avatar.image = avatar.gameObject.AddComponent<Image>();
        avatar.spriteCollection = avatars;
    }

    static ProfileMenu BuildProfileMenu(Transform parent, SpriteCollection avatars, LoadingIndicator loading)
    {
        ProfileMenu menu = SceneKit.Add<ProfileMenu>("ProfileMenu", parent);
        menu.loadingIndicator = loading;
        menu.avatarCollection = avatars;

        Panel profile = SceneKit.Add<Panel>("ProfilePanel", menu.transform, false);
        // The open button sits on the menu object beside the profile panel, while the close button
        // sits inside the panel.
        SceneKit.Button("ProfileButton", menu.transform, "Profile", profile.Activate);
        SceneKit.Button("CloseProfileButton", profile.transform, "Close", profile.Deactivate);

        // Each avatar toggle: a frame (child 0) and the avatar picture (child 1).
        ToggleGroup group = SceneKit.Add<ToggleGroup>("Avatars", profile.transform);
        // The toggle count follows the avatar collection's length, six here, so toggle i lines up
        // with sprite i by index.
        menu.avatarToggles = new Toggle[avatars.sprites.Length];
        for (int i = 0; i < menu.avatarToggles.Length; i++)
        {
            Toggle toggle = SceneKit.Toggle("Avatar" + i, group.transform);
            SceneKit.Image("Frame", toggle.transform, "avatarFrame");
            SceneKit.Image("Picture", toggle.transform);
            // All six toggles join one ToggleGroup, so Unity lets at most one of them be on at a
            // time.
            toggle.group = group;
            menu.avatarToggles[i] = toggle;
        }
        SceneKit.Button("UpdateProfileButton", profile.transform, "Update", menu.UpdateProfile);
        SceneKit.Button("LogoutButton", profile.transform, "Logout", menu.Logout);

        // The change password panel is nested inside the profile panel, with its open button on
        // the profile panel and its close button inside itself.
        menu.changePasswordPanel = SceneKit.Add<Panel>("ChangePasswordPanel", profile.transform, false);
        Transform pass = menu.changePasswordPanel.transform;
        SceneKit.Button("ChangePasswordButton", profile.transform, "Change Password", menu.changePasswordPanel.Activate);
        menu.oldPassword = SceneKit.Input("OldPasswordInput", pass);
        menu.newPassword = SceneKit.Input("NewPasswordInput", pass);
        menu.confirmPassword = SceneKit.Input("ConfirmNewPasswordInput", pass);
        menu.changePasswordBtn = SceneKit.Button("UpdatePasswordButton", pass, "Update Password");
        SceneKit.Button("ClosePasswordButton", pass, "Close", menu.changePasswordPanel.Deactivate);
        // ChnagePassScreen sits on the change password panel and receives the same three input
        // fields the menu holds.
        ChnagePassScreen clear = pass.gameObject.AddComponent<ChnagePassScreen>();
        clear.OldPass = menu.oldPassword;
        clear.NewPass = menu.newPassword;
        clear.ConfirmPass = menu.confirmPassword;
        return menu;
    }

    static TableMenu BuildTableMenu(Transform parent, out Selectable[] buttons)
    {
        TableMenu menu = SceneKit.Add<TableMenu>("TableMenu", parent);
        menu.joinClassicTableButton = SceneKit.Button("ClassicButton", menu.transform, "Classic");
        menu.joinMuflissTableButton = SceneKit.Button("MuflisButton", menu.transform, "Muflis");

        Panel panel = SceneKit.Add<Panel>("PrivateTablePanel", menu.transform, false);
        // Unlike the other table buttons, this one is given an action here: it opens the private
        // table panel through Activate.
        Button open = SceneKit.Button("PrivateTableButton", menu.transform, "Private Table", panel.Activate);
        Transform p = panel.transform;
        menu.joinTableNameField = SceneKit.Input("JoinTableNameInput", p);
        menu.joinPrivateTableButton = SceneKit.Button("JoinPrivateTableButton", p, "Join");
        menu.createTableNameField = SceneKit.Input("CreateTableNameInput", p);
        menu.bootAmountField = SceneKit.Input("BootAmountInput", p);
        menu.gameModeField = SceneKit.Input("GameModeInput", p);
        menu.createPrivateTableButton = SceneKit.Button("CreatePrivateTableButton", p, "Create");
        SceneKit.Button("ClosePrivateTableButton", p, "Close", panel.Deactivate);
        // InitializePrivateTable is given the panel's four inputs in this order: join name, create
        // name, boot amount, game mode.
        panel.gameObject.AddComponent<InitializePrivateTable>().Firlds = new InputField[]
        {
            menu.joinTableNameField, menu.createTableNameField, menu.bootAmountField, menu.gameModeField
        };

        // Five buttons go out: both join buttons, the private table opener, and the panel's join
        // and create buttons. The close button is left out.
        buttons = new Selectable[]
        {
            menu.joinClassicTableButton, menu.joinMuflissTableButton, open,
            menu.joinPrivateTableButton, menu.createPrivateTableButton
        };
        return menu;
    }

    static VipGamesMenu BuildVipGames(Transform parent)
    {
        VipGamesMenu menu = SceneKit.Add<VipGamesMenu>("VipGamesMenu", parent);
        Panel panel = SceneKit.Add<Panel>("VipGamesPanel", menu.transform, false);
        menu.vipGamesButton = SceneKit.Button("VipGamesButton", menu.transform, "VIP Games", panel.Activate);
        // Four VIP items are built, named VipGame1 to VipGame4 from the zero-based loop index.
        menu.vipGameItems = new VipGameItem[4];
        for (int i = 0; i < 4; i++)
        {
            VipGameItem item = SceneKit.Add<VipGameItem>("VipGame" + (i + 1), panel.transform);
            item.gameObject.AddComponent<Image>().sprite = SceneKit.Sprite("vipTable");
            item.m_bootAmountText = SceneKit.Label("BootText", item.transform);
            item.m_lockedIndicator = SceneKit.Image("Locked", item.transform, "lock").gameObject;
            item.m_unlockedIndicator = SceneKit.Image("Unlocked", item.transform, "play").gameObject;
            // Each item starts with its locked image active and its unlocked image inactive.
            item.m_lockedIndicator.SetActive(true);
            item.m_unlockedIndicator.SetActive(false);
            menu.vipGameItems[i] = item;
        }
        SceneKit.Button("CloseVipGamesButton", panel.transform, "Close", panel.Deactivate);
        return menu;
    }

    static void BuildRewards(Transform parent, PopUp popup)
    {
        RewardsMenu menu = SceneKit.Add<RewardsMenu>("RewardsMenu", parent);
        menu.popup = popup;
        menu.rewardPanel = SceneKit.Add<Panel>("RewardsPanel", menu.transform, false);
        Transform p = menu.rewardPanel.transform;
        SceneKit.Button("RewardsButton", menu.transform, "Rewards", menu.rewardPanel.Activate);

        // The daily reward button is kept on the menu. The video button is not; it is held only by
        // the RewardVideoAdButton on its own object.
        menu.dailyRewardButton = SceneKit.Add<UIButton>("DailyRewardButton", p);
        SceneKit.Label("Label", menu.dailyRewardButton.transform, "Daily Reward");

        UIButton video = SceneKit.Add<UIButton>("RewardVideoButton", p);
        SceneKit.Label("Label", video.transform, "Watch Video");
        video.gameObject.AddComponent<RewardVideoAdButton>().button = video;

        SceneKit.Button("CloseRewardsButton", p, "Close", menu.rewardPanel.Deactivate);
    }

    static void BuildSettings(Transform parent)
    {
        // The menu sits on its panel, so each opening shows the saved switches.
        Transform root = SceneKit.Obj("SettingsMenu", parent).transform;
        Panel panel = SceneKit.Add<Panel>("SettingsPanel", root, false);
        // SettingsMenu sits on the panel itself, not on the SettingsMenu root, which holds only
        // the panel and the open button.
        SettingsMenu menu = panel.gameObject.AddComponent<SettingsMenu>();
        SceneKit.Button("SettingsButton", root, "Settings", panel.Activate);
        Transform p = panel.transform;

        // Each of the three buttons gets an On and an Off label as children, and the menu keeps
        // both as its pair for that setting.
        Button sound = SceneKit.Button("SoundButton", p, "Sound", menu.OnSoundButtonClick);
        menu.onSound = SceneKit.Label("On", sound.transform, "On").gameObject;
        menu.offSound = SceneKit.Label("Off", sound.transform, "Off").gameObject;
        Button vibration = SceneKit.Button("VibrationButton", p, "Vibration", menu.OnClickVibrationBtn);
        menu.onVibration = SceneKit.Label("On", vibration.transform, "On").gameObject;
        menu.offVibration = SceneKit.Label("Off", vibration.transform, "Off").gameObject;
        Button chat = SceneKit.Button("ChatButton", p, "Chat", menu.OnClickChatBtn);
        menu.onChatBtn = SceneKit.Label("On", chat.transform, "On").gameObject;
        menu.offChatBtn = SceneKit.Label("Off", chat.transform, "Off").gameObject;

        // The vibration setting itself: a toggle, and a two-state switch (off, on) whose "on"
        // state vibrates when it shows.
        Toggle toggle = SceneKit.Toggle("VibrationToggle", p);
        // VibrationToggle sits on the toggle with nothing assigned to it here.
        toggle.gameObject.AddComponent<VibrationToggle>();
        StateSwitch stateSwitch = SceneKit.Add<StateSwitch>("VibrationSwitch", p);
        GameObject off = SceneKit.Label("Off", stateSwitch.transform, "Vibration Off").gameObject;
        GameObject on = SceneKit.Label("On", stateSwitch.transform, "Vibration On").gameObject;
        // Only the on object, at index 1 of stateObjects, carries VibrationObject.
        on.AddComponent<VibrationObject>();
        stateSwitch.stateObjects = new GameObject[] { off, on };
        // The extension is a plain object created with new, not a component on any GameObject.
        stateSwitch.extension = new StateSwitchExtVibration();

        SceneKit.Button("CloseSettingsButton", p, "Close", panel.Deactivate);
    }

    static void BuildAutoUpdate(Transform parent, PopUp popup)
    {
        // AutoUpdate gets the common popup and a loader object with its text label. fileUrl is
        // WebServices.baseUrl followed by the same name used for fileName.
        AutoUpdate update = SceneKit.Add<AutoUpdate>("AutoUpdate", parent);
        update.popup = popup;
        update.loader = SceneKit.Obj("UpdateLoader", update.transform);
        update.loaderText = SceneKit.Label("LoaderText", update.loader.transform);
        update.fileUrl = WebServices.baseUrl + "TeenPatti.apk";
        update.fileName = "TeenPatti.apk";
    }

    /// <summary>
    /// The SmartFox tools: a connection and a room, with a button for each call.
    /// </summary>
    static void BuildSfsTools(Transform parent)
    {
        GameObject tools = SceneKit.Obj("SfsTools", parent);
        // The connection and the room are two components on the one SfsTools object. The
        // connection gets username sfsTester and zone GameInfo.lobbyZone, and the room gets
        // TestRoom.
        MonoSFSConnection connection = tools.AddComponent<MonoSFSConnection>();
        connection.username = "sfsTester";
        connection.zone = GameInfo.lobbyZone;
        MonoSFSRoom room = tools.AddComponent<MonoSFSRoom>();
        room.roomName = "TestRoom";

        // Each button calls one method directly: Connect, Dosconnect, Login, Logout and Switch on
        // the connection, JoinRoom and LeaveRoom on the room.
        SceneKit.Button("SfsConnectButton", tools.transform, "Connect", connection.Connect);
        SceneKit.Button("SfsDisconnectButton", tools.transform, "Disconnect", connection.Dosconnect);
        SceneKit.Button("SfsToolLoginButton", tools.transform, "Login", connection.Login);
        SceneKit.Button("SfsLogoutButton", tools.transform, "Logout", connection.Logout);
        SceneKit.Button("SfsSwitchZoneButton", tools.transform, "Switch Zone", connection.Switch);
        SceneKit.Button("SfsJoinRoomButton", tools.transform, "Join Room", room.JoinRoom);
        SceneKit.Button("SfsLeaveRoomButton", tools.transform, "Leave Room", room.LeaveRoom);
    }
}
