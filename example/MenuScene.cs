/*
 * Builds the Menu scene, which Host registers as scene 0, out of SceneKit helpers. It first
 * creates the objects for settings, music, events, camera and the black fade. Then come the start
 * canvas with its login and registration forms, the hidden main menu with shop, profile and
 * leaderboard, the options panel and the scene-loading helpers. Each widget is kept in a local and
 * handed to the components that need it through the setup lambda passed to Add, so one widget
 * often feeds several components. SkinCosts is the shared price list for the five skins.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Scene 0, "Menu": what its scene file would hold. Canvases start as the game shows them: the
/// start canvas (begin button, login and registration), the main menu after login.
/// </summary>
public static class MenuScene
{
    /// <summary>
    /// Indexed by skin number 0 to 4, matching the five purchase flags, skin materials and shop
    /// buttons. Skin 3, for example, is labelled "Skin 3 - 300 gold".
    /// </summary>
    public static readonly int[] SkinCosts = { 0, 100, 200, 300, 500 };

    public static void Build()
    {
        // The starting settings are difficulty 2, music and sound at 80, graphics quality 1 and no
        // skins bought. There is one material per skin, named Skin0 to Skin4.
        Obj("OptionsManager").Add<OptionsManager>(o =>
        {
            o.difficulty = 2;
            o.musicVolume = 80;
            o.soundVolume = 80;
            o.graphicsQuality = 1;
            o.purchases = new bool[5];
            o.skinSelections = Enumerable.Range(0, 5).Select(i => new Material("Skin" + i)).ToArray();
        });
        // The MusicManager shares its object with the AudioSource added just before it. It gets
        // one menu clip and three game tracks.
        var music = Obj("MusicManager");
        music.Add<AudioSource>();
        music.Add<MusicManager>(m =>
        {
            m.menuMusic = Clip("MenuTheme", 10);
            m.gameMusic = new[] { Clip("GameTrack1", 90), Clip("GameTrack2", 100), Clip("GameTrack3", 80) };
        });
        Obj("EventSystem").Add<EventSystem>();
        Obj("MenuCamera", position: new Vector3(0, 1, -10), tag: "MainCamera").Add<CameraRotator>(c => c.speed = 100);
        var fade = Ui("BlackscreenFade", null);
        // The black Image is kept in a local so that BlackscreenFade can be given that same
        // component.
        var black = fade.Add<Image>(i => i.color = Color.black);
        fade.Add<BlackscreenFade>(b => b.blackScreen = black);

        // Start canvas: begin button, login and registration.
        var startCanvas = Ui("StartCanvas", null);
        // The begin button, the login canvas and the registration canvas all start inactive, so
        // the start canvas at first shows none of its children.
        var begin = Button("BeginButton", startCanvas, "Begin", active: false);
        var login = Ui("LoginCanvas", startCanvas, active: false);
        var loginName = Field("LoginName", login);
        var loginPassword = Field("LoginPassword", login);
        var remember = Toggle("RememberMe", login, false);
        var loginButton = Button("LoginButton", login, "Log in");
        // The login feedback labels and progress slider start hidden.
        var loginText = Label("LoginText", login, "", active: false);
        var incorrect = Label("IncorrectPass", login, "", active: false);
        var loginSlider = Slider("LoginSlider", login, 100, active: false);

        // The registration canvas starts hidden, and so does its terms panel below it.
        var registration = Ui("RegistrationCanvas", startCanvas, active: false);
        var registerPanel = Ui("RegisterPanel", registration);
        var regName = Field("RegName", registerPanel);
        var regEmail = Field("RegEmail", registerPanel);
        var regPassword = Field("RegPassword", registerPanel);
        var regRepeat = Field("RegPasswordRepeat", registerPanel);
        var mailing = Toggle("MailingToggle", registerPanel, true);
        var nameTaken = Label("NameTaken", registerPanel, "Username already taken", active: false);
        var emailTaken = Label("EmailTaken", registerPanel, "Email already registered", active: false);
        var emailInvalid = Label("EmailInvalid", registerPanel, "Please enter a valid email", active: false);
        var passwordWarning = Label("PasswordWarning", registerPanel, "Passwords do not match", active: false);
        var regSlider = Slider("RegSlider", registerPanel, 100, active: false);
        var terms = Ui("TermsPanel", registration, active: false);
        Label("TermsText", terms, "Terms and conditions");
        // ClientRegistration receives the form fields and the three error labels, passed as
        // GameObjects through .gameObject to fit its fields. It also gets its own slider, both
        // canvases, and the login text and button it shares with the login side.
        registration.Add<ClientRegistration>(c =>
        {
            c.username = regName; c.emailAddress = regEmail; c.password = regPassword;
            c.emailCheck = emailTaken.gameObject; c.emailValid = emailInvalid.gameObject; c.usernameCheck = nameTaken.gameObject;
            c.loginSlider = regSlider; c.registrationCanvas = registration; c.loginCanvas = login;
            c.loginText = loginText; c.loginButton = loginButton.gameObject;
            c.registerPanel = registerPanel; c.termsPanel = terms; c.mailingToggle = mailing;
        });
        // PasswordCheck gets the same password field that ClientRegistration holds, plus the
        // repeat field and the mismatch warning.
        registration.Add<PasswordCheck>(p => { p.password = regPassword; p.verifyPassword = regRepeat; p.warning = passwordWarning.gameObject; });

        // Main menu, shown after login.
        var menu = Ui("MainMenuCanvas", null, active: false);
        var startGame = Button("StartGameButton", menu, "Play");
        startGame.gameObject.Add<LoadSceneOnClick>();
        var menuName = Label("MenuUsername", menu);
        var menuGold = Label("MenuGold", menu);

        var shop = Ui("Shop", menu);
        var shopGold = Label("ShopGold", shop);
        // There are five buttons, one per skin, labelled from SkinCosts. The same array goes to
        // PurchaseCheck.
        var shopButtons = Enumerable.Range(0, 5).Select(i => Button("ShopSkin" + i, shop, "Skin " + i + " - " + SkinCosts[i] + " gold")).ToArray();
        shop.Add<PurchaseCheck>(p => p.purchaseButtons = shopButtons);
        shop.Add<MakePurchase>(m => m.purchaseText = new string[5]);
        shop.Add<ScoreUpdater>();
        // The menu and shop gold labels are passed together, the same pair that LoginScripts gets
        // as goldField.
        shop.Add<MainMenuUpdate>(m => { m.usernames = new[] { menuName }; m.goldTexts = new[] { menuGold, shopGold }; });

        // ColorBlock is a struct, so this yellow-highlight variant of the default is copied into
        // every button and component it is assigned to. Changing it afterwards would affect none
        // of them.
        var highlight = ColorBlock.defaultColorBlock;
        highlight.highlightedColor = Color.yellow;
        var profile = Ui("Profile", menu);
        var profileName = Label("ProfileUsername", profile);
        var skinButtons = Enumerable.Range(0, 5).Select(i => Button("ProfileSkin" + i, profile, "Skin " + i)).ToArray();
        foreach (var b in skinButtons) b.colors = highlight;
        // OnOpenProfile gets the five skin buttons and the same ColorBlock as its standardColor.
        profile.Add<OnOpenProfile>(p => { p.skinChoices = skinButtons; p.standardColor = highlight; });

        var board = Ui("Leaderboard", menu);
        var content = Ui("LeaderboardContent", board).GetComponent<RectTransform>();
        var boardSlider = Slider("LeaderboardSlider", board, 100, active: false);
        // The leaderboard card prefab's transform serves as the item template. The RectTransform
        // of LeaderboardContent is the page, and the slider starts hidden.
        board.Add<LeaderboardFill>(l => { l.leaderboardItem = LeaderCard().transform; l.contentPage = content; l.loginSlider = boardSlider; });

        login.Add<LoginScripts>(l =>
        {
            l.username = loginName; l.password = loginPassword; l.rememberMeToggle = remember;
            // Usernames go to both the menu and profile labels, and gold goes to both the menu and
            // shop labels.
            l.usernameField = new[] { menuName, profileName }; l.goldField = new[] { menuGold, shopGold };
        });
        login.Add<LoginAuthenitcation>(a =>
        {
            // mainMenu is the main menu canvas, created hidden. loginPanel is the whole start
            // canvas, not just the login canvas.
            a.mainMenu = menu; a.loginPanel = startCanvas; a.startGame = startGame; a.loginSlider = loginSlider;
            a.incorrectPass = incorrect.gameObject; a.username = loginName; a.password = loginPassword;
        });

        // Options, reachable from the start.
        var options = Ui("Options", null);
        var musicSlider = Slider("MusicSlider", options, 100);
        var soundSlider = Slider("SoundSlider", options, 100);
        var touch = Toggle("TouchToggle", options, true);
        var credits = Label("CreditsText", options, "Credits");
        // The six buttons are created in this order, and the indices 0 to 5 below rely on it.
        // Reordering the names would wire the wrong button to each setting.
        var buttons = new[] { "Easy", "Medium", "Hard", "HighGraphics", "MediumGraphics", "LowGraphics" }
            .Select(n => Button(n + "Button", options, n)).ToArray();
        foreach (var b in buttons) b.colors = highlight;
        options.Add<OptionsMenu>(o =>
        {
            o.musicSlider = musicSlider; o.soundSlider = soundSlider; o.touchToggle = touch;
            o.easyButton = buttons[0]; o.mediumButton = buttons[1]; o.hardButton = buttons[2];
            o.highGraphics = buttons[3]; o.mediumGraphics = buttons[4]; o.lowGraphics = buttons[5];
            o.standardColor = highlight; o.credits = new[] { credits };
        });

        // ReturnToMenu receives the three canvases, the play button and the begin button's
        // GameObject.
        Obj("ReturnToMenu").Add<ReturnToMenu>(r =>
        {
            r.startCanvas = startCanvas; r.loginCanvas = login; r.menuCanvas = menu;
            r.startButton = startGame; r.beginButton = begin.gameObject;
        });
        var loader = Obj("SceneLoader");
        // The pause menu is a UI child of the SceneLoader object, which also carries
        // SceneAndURLLoader.
        Ui("PauseMenu", loader).Add<PauseMenu>();
        loader.Add<SceneAndURLLoader>();
        Obj("SocialNetworks").Add<SocialNetworks>();
        // The MenuUI prefab, with its title label, is handed to MenuSceneLoader as menuUI.
        var menuCopy = Prefab("MenuUI");
        Label("MenuTitle", menuCopy, "Main menu");
        Obj("MenuSceneLoader").Add<MenuSceneLoader>(m => m.menuUI = menuCopy);
    }

    /// <summary>The leaderboard card prefab: rank, name and high score, tagged Respawn.</summary>
    static GameObject LeaderCard()
    {
        // The card is tagged Respawn and given its own RectTransform. LeaderBar points at its
        // number, name and score labels.
        var card = Prefab("LeaderCard", tag: "Respawn");
        card.AddComponent<RectTransform>();
        var number = Label("CardNumber", card);
        var name = Label("CardName", card);
        var score = Label("CardScore", card);
        card.Add<LeaderBar>(b => { b.number = number; b.username = name; b.highScore = score; });
        return card;
    }
}
