/*
 * Play the game scene through scripted commands and check its state afterwards. Each test calls
 * StartGame, then passes Run a list of command strings: stick values with optional button names,
 * waits in seconds, messages sent to named objects, and show for the printed overlay. It then
 * asserts on objects reached through Obj and Get, on the score board, on the accounts and on
 * Time.timeScale. Commands take effect in order, so a stick value keeps acting through the waits
 * that follow it until another pad line changes it.
 */
using InControl;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : GameTest
{
    /// <summary>
    /// Both are properties, so every access looks the object up again rather than keeping a
    /// reference from an earlier scene.
    /// </summary>
    static ScoreTracker Score => ScoreTracker.scoreBoard;
    static ShootingScript Gun => Obj("Gun").GetComponent<ShootingScript>();

    [Fact]
    public void StickMovesAndTurnsThePlayerAndAJumpLands()
    {
        StartGame();
        // In these pad lines the first two numbers steer the player and the last two aim, as the
        // assertions show. A trailing a jumps and start pauses.
        Run("pad 1 0 0 0", "wait 1");
        var player = Obj("Player").transform;
        Assert.True(player.position.x > 2f);
        // z must stay exactly 0, so running moves the player only along x.
        Assert.Equal(0f, player.position.z);
        Assert.True(Obj("PlayerModel").GetComponent<Animator>().GetFloat("Running") > 0.5f);

        Run("pad -1 0 0 0", "wait 0.5");
        // Half a second after the stick is reversed, the model must face the other way: yaw 180,
        // checked to whole degrees.
        Assert.Equal(180f, Obj("PlayerModel").transform.eulerAngles.y, 0);

        Run("pad 0 0 0 0 a", "wait 0.3");
        Assert.InRange(player.position.y, 1f, 3f);
        Assert.True(Obj("PlayerModel").GetComponent<Animator>().GetBool("Jump"));
        // Once the jump input is released, 1.5 s must bring the player back to y 0 (to two
        // decimals) with the grounded flag set.
        Run("pad 0 0 0 0", "wait 1.5");
        Assert.Equal(0f, player.position.y, 2);
        Assert.True(Obj("PlayerModel").GetComponent<AnimatorStats>().grounded);

        var steps = Obj("PlayerModel").GetComponent<AudioSource>();
        // PlaySound while standing leaves the footstep volume at 0. After 0.3 s of running, the
        // same message gives 0.8.
        Run("send PlayerModel PlaySound");
        Assert.Equal(0f, steps.volume);
        Run("pad 1 0 0 0", "wait 0.3", "send PlayerModel PlaySound");
        Assert.Equal(0.8f, steps.volume, 3);
        Run("pad 0 0 0 0");

        Run("pad 0 0 0 1", "wait 0.5");
        // Holding the right stick straight up must raise the arm's local z angle past 60 degrees.
        Assert.True(Obj("Arm").transform.localEulerAngles.z > 60f);
    }

    [Fact]
    public void CameraLeadsAndGoesInsideThroughTheTrigger()
    {
        StartGame();
        var lead = Obj("MainCamera").GetComponent<CameraLead>();
        Run("pad 1 0 0 0", "wait 1");
        Assert.True(Vector3.Distance(lead.transform.localPosition, lead.rightPos) < 1f);
        // The player is moved to x -22 and walked left, so it passes the trigger that sets inside.
        Obj("Player").transform.position = new Vector3(-22, 0, 0);
        Run("pad -1 0 0 0", "wait 1");
        Assert.True(lead.inside);
    }

    [Fact]
    public void RightStickFiresBulletsThatLeaveHoles()
    {
        StartGame();
        // One second of aiming must both play a shot sound on the gun and leave at least one
        // object tagged BulletHole.
        Run("pad 0 0 1 -0.5", "wait 1");
        Assert.True(Obj("Gun").GetComponent<AudioSource>().lastOneShot != null);
        Assert.NotNull(GameObject.FindWithTag("BulletHole"));
    }

    [Fact]
    public void WeaponPickupsReplaceOrAddAmmoAndTheTextCountsDown()
    {
        StartGame();
        // Walking left from x -8 reaches a shotgun pickup, which must show 10 rounds.
        Obj("Player").transform.position = new Vector3(-8, 0, 0);
        Run("pad -1 0 0 0", "wait 1", "pad 0 0 0 0");
        Assert.True(Gun.shotgun);
        Assert.Equal("10", Get<Text>("AmmoText").text);

        Obj("Player").transform.position = Vector3.zero;
        // Back at the origin, ShotgunPickup 2 adds to the rounds held (10 + 2 = 12).
        // MachineGunPickup 3 swaps the weapon and sets 3 rounds instead of adding.
        Run("send UIManager ShotgunPickup 2");
        Assert.Equal(12, Gun.shotgunAmmo);
        Run("send UIManager MachineGunPickup 3");
        Assert.True(Gun.machinegun);
        Assert.False(Gun.shotgun);
        Assert.Equal(3, Gun.machineGunAmmo);

        // A second of firing spends all 3 machine-gun rounds, which must drop the weapon and hide
        // its ammo text and image.
        Run("pad 0 0 -1 0", "wait 1", "pad 0 0 0 0");
        Assert.False(Gun.machinegun);
        Assert.False(Obj("AmmoText").activeSelf);
        Assert.False(Obj("MachineGunImage").activeSelf);
    }

    [Fact]
    public void ArmourTakesDamageFirstAndPickupsAreCapped()
    {
        StartGame();
        Assert.Equal(50, Score.health);
        // Armour absorbs damage first. 20 armour takes 20 of the 30 damage, and the other 10 moves
        // health from 50 to 40. Then 30 armour less 10 damage leaves 20, with health untouched.
        Run("send ScoreTracker AddArmour 20", "send ScoreTracker TakeDamage 30");
        Assert.Equal(0, Score.armour);
        Assert.Equal(40, Score.health);
        Run("send ScoreTracker AddArmour 30", "send ScoreTracker TakeDamage 10");
        Assert.Equal(20, Score.armour);
        Assert.Equal(40, Score.health);

        // Pickups are capped: health stops at 50 and armour at 100, and the armour slider follows.
        Run("send ScoreTracker AddHealth 100", "send ScoreTracker AddArmour 500");
        Assert.Equal(50, Score.health);
        Assert.Equal(100, Score.armour);
        Assert.Equal(100, Get<Slider>("ArmourSlider").value);

        // By the same rule, 130 damage spends all 100 armour and takes 30 from health. The 45 and
        // 25 expected later come only after walking left for a while.
        Run("send ScoreTracker TakeDamage 130", "pad -1 0 0 0", "wait 1.5");
        Assert.Equal(45, Score.health);
        Run("wait 1");
        Assert.Equal(25, Score.armour);
    }

    [Fact]
    public void LavaAndTheKillZoneHurtAndDeathShowsTheResults()
    {
        // kurt's stored high score of 1000 lets the test check that a lower score does not replace
        // it.
        StartGame("kurt");
        Accounts.Find("kurt").HighScore = 1000;
        Obj("Player").transform.position = new Vector3(-18, 0, 0);
        // At x -18 the player takes 10 damage every 0.1 s: 50, then 40, then 30.
        Run("send ScoreTracker ScoreboardUpdate 550", "wait 0.1");
        Assert.Equal(40, Score.health);
        Run("wait 0.1");
        Assert.Equal(30, Score.health);

        // Six seconds walking left end in death. The score of 550 gives 5 credits and 5 gold, as
        // 1500 gives 15 in the next test. Time slows to 0.1 and the high score stays 1000.
        Run("pad -1 0 0 0", "wait 6");
        Assert.True(Score.dead);
        Assert.True(Obj("GameOverCanvas").activeSelf);
        Assert.Equal("550", Get<Text>("GameOverScore").text);
        Assert.Equal("5", Get<Text>("GameOverCredits").text);
        Assert.Equal(0.1f, Time.timeScale, 3);
        Assert.Equal(1000, Accounts.Find("kurt").HighScore);
        Assert.Equal(5, Accounts.Find("kurt").Gold);

        Run("send ScoreTracker ReturnToMenu", "wait 0.5");
        Assert.Equal(0, Engine.ActiveSceneIndex);
        Assert.Equal("5", Get<Text>("MenuGold").text);
    }

    [Fact]
    public void AHigherScoreIsSentAndTheAdReturnsToTheMenu()
    {
        StartGame("lena");
        // 1000 damage is more than health and armour can hold, so the player dies at once. 1500
        // beats the stored score, so it is saved along with 15 gold.
        Run("send ScoreTracker ScoreboardUpdate 1500", "send ScoreTracker TakeDamage 1000", "wait 0.5");
        Assert.Equal(1500, Accounts.Find("lena").HighScore);
        Assert.Equal(15, Accounts.Find("lena").Gold);
        // With no ad shown, the game must still return to menu scene 0, and Run's output reports
        // it.
        string said = Run("send ScoreTracker ShowRewardedAd", "wait 0.2");
        Assert.Contains("no ad shown", said);
        Assert.Equal(0, Engine.ActiveSceneIndex);
    }

    [Fact]
    public void CommandPausesAndUnpausesOncePerPress()
    {
        StartGame();
        Run("pad 0 0 0 0 start", "wait 0.5");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Obj("PauseUI").activeSelf);
        Assert.False(Obj("GameUI").activeSelf);
        // Start must be released between presses. The press still held after pausing toggles
        // nothing, and a new press after a release unpauses.
        Run("pad 0 0 0 0", "wait 0.1", "pad 0 0 0 0 start", "wait 0.1", "pad 0 0 0 0", "wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Obj("GameUI").activeSelf);
    }

    [Fact]
    public void TouchTutorialStepsThroughWithTimeFrozenBetween()
    {
        // With touch on, the tutorial freezes time. Each note advances only after its control is
        // used, and the jump press ends it by restoring time scale 1 and removing TouchTutorial.
        StartGame(touch: true);
        Run("wait 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Obj("LeftStickNote").activeInHierarchy);
        Run("pad 1 0 0 0", "wait 0.1", "pad 0 0 0 0", "wait 1.2");
        Assert.True(Obj("RightStickNote").activeInHierarchy);
        Assert.False(Obj("LeftStickNote").activeInHierarchy);
        Run("pad 0 0 1 0", "wait 0.1", "pad 0 0 0 0", "wait 1.2");
        Assert.True(Obj("JumpNote").activeInHierarchy);
        Run("pad 0 0 0 0 a", "wait 0.1", "pad 0 0 0 0");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("TouchTutorial"));
        Assert.True(Obj("TouchControls").activeInHierarchy);
    }

    [Fact]
    public void SkinAndDebugOverlayFollowTheGame()
    {
        RegisterAndLogIn("mona");
        OptionsManager.options.characterSkin = 2;
        // Touch is switched off before scene 1 loads, and the skin chosen in the options (2)
        // decides the body material.
        Run("set TouchToggle off", "send Options ChangeTouch", "send StartGameButton LoadScene 1", "wait 1.5");
        Assert.Equal("Skin2", Obj("Body").GetComponent<SkinnedMeshRenderer>().material.name);
        Run("send PlayerModel SelectSkin 3");
        Assert.Equal("Skin3", Obj("Helmet").GetComponent<SkinnedMeshRenderer>().material.name);

        // show returns the overlay text. Only prefixes such as Time - 00:0 are matched, so small
        // timing differences still pass.
        string shown = Run("show");
        Assert.Contains("Rooms Spawned - 4", shown);
        Assert.Contains("FPS - 60", shown);
        Assert.Contains("Time - 00:0", shown);
        Assert.Contains("Enemies Killed 0", shown);
        // A 999-damage hit on the enemy head kills it and moves the kill counter from 0 to 1.
        Run("send EnemyHead BulletHit 999", "wait 0.1");
        Assert.Equal("Enemies Killed 1", Get<Text>("EnemiesText").text);
    }
}
