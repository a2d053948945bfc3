/*
 * Run the menu scene through the same command script as the game tests. The flows covered are
 * registration and login against the account store (Accounts), remembering the name and saving
 * options in info.dat under DataPath, the leaderboard, shop and profile skin choices, scene
 * loading, and music. Tests set up accounts directly, send messages and typed text to named
 * objects, and then check the account store, OptionsManager.options, widget state and the text
 * printed by show. ServiceDownTests builds the base with serverUp false, so login meets an
 * unreachable service.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void RegistrationStoresTheAccountAndShowsSuccess()
    {
        // Each field is typed in turn, and password match and email format are checked before
        // GetDetails submits and the reply gets 0.1 s to arrive.
        string shown = Run("send RegistrationCanvas SetActive true",
            "type RegName alice", "type RegEmail alice@mail.example", "type RegPassword pw1", "type RegPasswordRepeat pw1",
            "send RegistrationCanvas PasswordCheckAction", "send RegistrationCanvas ValidEmail",
            "send RegistrationCanvas GetDetails", "wait 0.1", "show");
        Assert.Equal("alice@mail.example", Accounts.Find("alice").Email);
        Assert.Contains("text   LoginText: Registration Successful", shown);
        Assert.False(Obj("RegistrationCanvas").activeSelf);
        // The request URL must not contain the password text.
        Assert.DoesNotContain("pw1", Get<ClientRegistration>("RegistrationCanvas").postURL);
    }

    [Fact]
    public void RegistrationWarnsAndSendsNothingOnBadInput()
    {
        // bob already exists, so reusing his name must raise NameTaken but not EmailTaken, and no
        // account may be created.
        RegisterAndLogIn("bob");
        Host.Start();
        Run("send RegistrationCanvas SetActive true", "type RegName bob", "type RegEmail other@mail.example",
            "type RegPassword pw", "send RegistrationCanvas GetDetails", "wait 0.1");
        Assert.True(Obj("NameTaken").activeSelf);
        Assert.False(Obj("EmailTaken").activeSelf);

        // A new name with bob's email switches the warning to EmailTaken, and carl must still not
        // exist.
        Run("type RegName carl", "type RegEmail bob@mail.example", "send RegistrationCanvas GetDetails", "wait 0.1");
        Assert.True(Obj("EmailTaken").activeSelf);
        Assert.Null(Accounts.Find("carl"));

        // An email without @ fails ValidEmail, and a repeat that differs from the password fails
        // PasswordCheckAction.
        Run("type RegEmail carl.mail.example", "send RegistrationCanvas ValidEmail",
            "type RegPasswordRepeat other", "send RegistrationCanvas PasswordCheckAction");
        Assert.True(Obj("EmailInvalid").activeSelf);
        Assert.True(Obj("PasswordWarning").activeSelf);

        // With a valid email but the password typed empty, GetDetails must still store nothing,
        // and loggingIn stays false.
        Run("type RegEmail carl@mail.example", "type RegPassword", "send RegistrationCanvas GetDetails", "wait 0.1");
        Assert.Null(Accounts.Find("carl"));
        Assert.False(Get<ClientRegistration>("RegistrationCanvas").loggingIn);
    }

    [Fact]
    public void LoginFillsTheMenuFromTheService()
    {
        Run("send RegistrationCanvas SetActive true", "type RegName dora", "type RegEmail dora@mail.example",
            "type RegPassword pw", "send RegistrationCanvas GetDetails", "wait 0.1");
        // dora's gold and high score are changed in the store after registering, so the menu can
        // only show them if login reads them back.
        Accounts.Find("dora").Gold = 250;
        Accounts.Find("dora").HighScore = 1200;
        string shown = Run("type LoginName dora", "type LoginPassword pw", "send LoginCanvas CheckAuthority", "wait 0.2", "show");
        Assert.True(Obj("MainMenuCanvas").activeInHierarchy);
        Assert.Contains("text   MenuUsername: dora", shown);
        Assert.Contains("text   MenuGold: 250", shown);
        // Login copies the service values into OptionsManager.options, marks the player logged in
        // and stamps LastPlay on the account.
        Assert.Equal(1200, OptionsManager.options.highScore);
        Assert.Equal(250, OptionsManager.options.gold);
        Assert.True(OptionsManager.options.loggedIn);
        Assert.NotNull(Accounts.Find("dora").LastPlay);
    }

    [Fact]
    public void WrongPasswordIsRefused()
    {
        RegisterAndLogIn("erin");
        Host.Start();
        string shown = Run("send LoginCanvas SetActive true", "type LoginName erin", "type LoginPassword nope",
            "send LoginCanvas CheckAuthority", "wait 0.2", "show");
        // A wrong password gets the same message as an unknown name.
        Assert.Contains("text   IncorrectPass: Incorrect Username or Password", shown);
        Assert.False(Obj("MainMenuCanvas").activeInHierarchy);
    }

    [Fact]
    public void RememberMeKeepsTheNameForTheNextStart()
    {
        RegisterAndLogIn("fay");
        // RememberMe on plus saving writes the name, in quotes, into info.dat. After Host.Start,
        // CheckRemember must fill the login field from that file.
        Run("set RememberMe on", "send LoginCanvas OptionsManagerUpdate");
        Assert.Contains("\"fay\"", File.ReadAllText(Path.Combine(DataPath, "info.dat")));
        Host.Start();
        Run("wait 0.1", "send LoginCanvas SetActive true", "send LoginCanvas CheckRemember");
        Assert.Equal("fay", Get<InputField>("LoginName").text);

        // RememberMe off plus saving must remove the name from the file again.
        Run("set RememberMe off", "send LoginCanvas OptionsManagerUpdate");
        Assert.DoesNotContain("fay", File.ReadAllText(Path.Combine(DataPath, "info.dat")));
    }

    [Fact]
    public void OptionsAreSetSavedAndReadBack()
    {
        // Music slider 50 must give the music source volume 0.25. Hard maps to difficulty 3, and
        // low graphics sets one pixel light and a 1024 screen width.
        Run("wait 0.1", "send Options SelectOptions", "set MusicSlider 50", "send Options UpdateOptions",
            "send Options HardDifficulty", "send Options LowGraphics", "set TouchToggle off", "send Options ChangeTouch");
        Assert.Equal(0.25f, Obj("MusicManager").GetComponent<AudioSource>().volume, 3);
        Assert.Equal(3, OptionsManager.options.difficulty);
        // The chosen difficulty button is highlighted yellow and the others lose that colour.
        Assert.Equal(Color.yellow, Get<Button>("HardButton").colors.normalColor);
        Assert.NotEqual(Color.yellow, Get<Button>("EasyButton").colors.normalColor);
        Assert.Equal(1, QualitySettings.pixelLightCount);
        Assert.Equal(1024, Screen.width);
        Run("send Options SaveOptions");

        // The options held in memory are overwritten after saving, so SelectOptions can only show
        // 3, 50 and touch off if it reloads them from the saved data.
        OptionsManager.options.difficulty = 1;
        OptionsManager.options.musicVolume = 10;
        OptionsManager.options.touch = true;
        Run("send Options SelectOptions");
        Assert.Equal(3, OptionsManager.options.difficulty);
        Assert.Equal(50, Get<Slider>("MusicSlider").value);
        Assert.False(Get<Toggle>("TouchToggle").isOn);
        Assert.Equal(3f, OptionsManager.options.graphicsQuality);
    }

    [Fact]
    public void LeaderboardListsPlayersBestFirstAndClears()
    {
        // Two accounts are added directly and mid is given 500, so the ranking by high score is
        // 900, 500, 10.
        Accounts.Add(new Account { Name = "low", Email = "l@x", Password = "p", HighScore = 10 });
        Accounts.Add(new Account { Name = "top", Email = "t@x", Password = "p", HighScore = 900 });
        RegisterAndLogIn("mid");
        Accounts.Find("mid").HighScore = 500;
        Run("send Leaderboard OnStart", "wait 0.3");
        // Leaderboard cards carry the Respawn tag, which is how they are found here.
        var cards = GameObject.FindGameObjectsWithTag("Respawn").Select(c => c.GetComponent<LeaderBar>()).ToList();
        Assert.Equal(new[] { "top", "mid", "low" }, cards.Select(c => c.username.text));
        Assert.Equal(new[] { "1", "2", "3" }, cards.Select(c => c.number.text));
        Assert.Equal("900", cards[0].highScore.text);

        // OnClose must destroy every card.
        Run("send Leaderboard OnClose", "wait 0.1");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Respawn"));
    }

    [Fact]
    public void ShopBuysASkinOnlyWithEnoughGold()
    {
        RegisterAndLogIn("gus");
        // With 300 gold, skin 2 at 200 leaves 100 on both the client and the account. It marks
        // purchase 2 and disables that shop button, while skin 4 stays buyable.
        Accounts.Find("gus").Gold = 300;
        Host.Start();
        Run("send LoginCanvas SetActive true", "type LoginName gus", "type LoginPassword secret1", "send LoginCanvas CheckAuthority", "wait 0.3",
            "send Shop GetName 2", "send Shop Checkout 200", "wait 0.2");
        Assert.Equal(100, OptionsManager.options.gold);
        Assert.Equal(100, Accounts.Find("gus").Gold);
        Assert.True(Accounts.Find("gus").Purchases[2]);
        Assert.False(Get<Button>("ShopSkin2").interactable);
        Assert.True(Get<Button>("ShopSkin4").interactable);
        Assert.Equal("100", Get<Text>("MenuGold").text);

        // Skin 4 at 500 costs more than the 100 left, so the gold, the account and the local
        // purchase list all stay unchanged.
        Run("send Shop GetName 4", "send Shop Checkout 500", "wait 0.2");
        Assert.Equal(100, Accounts.Find("gus").Gold);
        Assert.False(Accounts.Find("gus").Purchases[4]);
        Assert.False(OptionsManager.options.purchases[4]);
    }

    [Fact]
    public void ProfileOffersOwnedSkinsAndSavesTheChoice()
    {
        RegisterAndLogIn("hal");
        // Skin 1 is owned only on the account. After Shop GetName its profile button must be
        // enabled, while skin 2, which is not owned, stays disabled.
        Accounts.Find("hal").Purchases[1] = true;
        Run("send Shop GetName", "wait 0.1", "send Profile OnOpen");
        Assert.True(Get<Button>("ProfileSkin1").interactable);
        Assert.False(Get<Button>("ProfileSkin2").interactable);
        // The current skin 0 is highlighted, and accepting without a new pick keeps it.
        Assert.Equal(Color.yellow, Get<Button>("ProfileSkin0").colors.normalColor);
        Run("send Profile AcceptChoices");
        Assert.Equal(0, OptionsManager.options.characterSkin);

        // Picking skin 1 moves the highlight and saves characterSkin 1 as JSON in info.dat.
        Run("send Profile SelectSkin 1", "send Profile AcceptChoices");
        Assert.Equal(Color.yellow, Get<Button>("ProfileSkin1").colors.normalColor);
        Assert.NotEqual(Color.yellow, Get<Button>("ProfileSkin0").colors.normalColor);
        Assert.Equal(1, OptionsManager.options.characterSkin);
        Assert.Contains("\"characterSkin\":1", File.ReadAllText(Path.Combine(DataPath, "info.dat")));
    }

    [Fact]
    public void MenuFlowShowsBeginThenLoadsScenes()
    {
        // Both links show up in Run's output as OpenURL lines, and the menu UI is spawned as a
        // clone.
        string shown = Run("wait 0.1", "send SceneLoader LoadURL https://example.com/news", "send SocialNetworks Twitter");
        Assert.True(Obj("BeginButton").activeInHierarchy);
        Assert.Contains("OpenURL: https://example.com/news", shown);
        Assert.Contains("OpenURL: https://twitter.com/examplestudio", shown);
        Assert.NotNull(GameObject.Find("MenuUI(Clone)"));
        // The camera's yaw is taken now and must have grown after 2 s, by which time the black
        // fade is inactive with alpha under 0.5.
        float turn = Obj("MenuCamera").transform.eulerAngles.y;
        Run("wait 2");
        Assert.False(Obj("BlackscreenFade").activeSelf);
        Assert.True(Get<Image>("BlackscreenFade").color.a < 0.5f);
        Assert.True(Obj("MenuCamera").transform.eulerAngles.y > turn);

        // Time is frozen first, to check that SceneLoad Menu hides the pause menu at once and
        // restores time scale 1 within 0.1 s.
        Time.timeScale = 0;
        Run("send SceneLoader SceneLoad Menu");
        Assert.False(Obj("PauseMenu").activeSelf);
        Run("wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, Engine.ActiveSceneIndex);

        // Returning from game scene 1 must land on the main menu, not the start canvas, with the
        // logged-in name shown.
        RegisterAndLogIn("ivy");
        Run("send StartGameButton LoadScene 1", "wait 0.5");
        Assert.Equal(1, Engine.ActiveSceneIndex);
        Run("send ScoreTracker ReturnToMenu", "wait 0.5");
        Assert.Equal(0, Engine.ActiveSceneIndex);
        Assert.True(Obj("MainMenuCanvas").activeInHierarchy);
        Assert.False(Obj("StartCanvas").activeSelf);
        Assert.Equal("ivy", Get<Text>("MenuUsername").text);
    }

    [Fact]
    public void MenuMusicLoopsThenGameTracksFollow()
    {
        Run("wait 0.1");
        var source = Obj("MusicManager").GetComponent<AudioSource>();
        Assert.Equal("MenuTheme", source.clip.name);
        Assert.True(source.loop && source.isPlaying);
        // The menu theme plays on a loop at volume 0.4.
        Assert.Equal(0.4f, source.volume, 3);

        RegisterAndLogIn("jo");
        Run("send StartGameButton LoadScene 1", "wait 0.5");
        // Entering the game turns looping off on the same theme, so once its length plus a second
        // has passed a GameTrack clip has taken over and is playing.
        Assert.False(source.loop);
        Assert.Equal("MenuTheme", source.clip.name);
        Run("wait " + (source.clip.length + 1));
        Assert.StartsWith("GameTrack", source.clip.name);
        Assert.True(source.isPlaying);
    }
}

public class ServiceDownTests : GameTest
{
    /// <summary>
    /// serverUp false makes the base start with the account service unreachable.
    /// </summary>
    public ServiceDownTests() : base(serverUp: false) { }

    [Fact]
    public void LoginWithTheServiceDownSaysSo()
    {
        string shown = Run("send LoginCanvas SetActive true", "type LoginName kim", "type LoginPassword pw",
            "send LoginCanvas CheckAuthority", "wait 0.2", "show");
        // The login must report the service as unavailable rather than as a wrong password.
        Assert.Contains("text   IncorrectPass: Online Service Unavaliable - Please Try Again Later", shown);
    }
}
