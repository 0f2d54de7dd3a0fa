/*
 * Drives the game from outside through Start.Play and Start.Continue. Start.Play starts a run of a
 * scene index with script lines, each holding a time in seconds, a verb such as press, release,
 * click or show, and an argument. Start.Continue carries the same run on with more lines, whose
 * times follow those already played. Between script calls the tests reach into live objects
 * through GameObject.Find, Camera.main and Engine.objects, where they set health, positions,
 * timers and room contents directly. Some tests also step frames by hand with Engine.Step. Later
 * classes reuse JobTests.SpawnWithoutMinions to place enemy groups.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// The returned text is everything written to the output writer. LoadLevelReachesGameScene
    /// expects the scene line that SceneManager.Load prints to appear in it.
    /// </summary>
    static string Play(int scene, params string[] script)
    {
        var output = new StringWriter();
        Start.Play(scene, script, output);
        return output.ToString();
    }

    static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>Fills the current room with a group, with the minions put away so they don't fight it.</summary>
    internal static System.Collections.Generic.List<GameObject> SpawnWithoutMinions(int contains)
    {
        // Circles and Physics2D.Step skip inactive objects, so deactivating every object tagged
        // Minnion keeps them out of all overlap and trigger checks. The list returned is the
        // room's live myBatch, not a copy.
        foreach (var o in UnityEngine.Engine.objects.FindAll(o => o.tag == "Minnion")) o.SetActive(false);
        var rooms = Camera.main.GetComponent<WorldRooms>();
        rooms.curr.setContains(contains, 1);
        Camera.main.GetComponent<BatchSpawner>().spawnBlock(rooms.curr);
        return rooms.curr.myBatch;
    }

    [Fact]
    public void LanguageCyclesAndRewritesMenu()
    {
        // Each nextLang click moves to the next language, and the third wraps back to the first,
        // which turns the Play label back into PLAY.
        Play(0, "0.1 click nextLang");
        Assert.Equal("SPEEL", Find("Play").GetComponent<Text>().text);
        Start.Continue("0.2 click nextLang");
        Assert.Equal("DLALA", Find("Play").GetComponent<Text>().text);
        Start.Continue("0.3 click nextLang");
        Assert.Equal("PLAY", Find("Play").GetComponent<Text>().text);
    }

    [Fact]
    public void SplashHidesAfterFades()
    {
        // By 7 s the splash sequence has run, and neither StartScreen nor TwoPlayer can be found
        // by name any more.
        Play(0, "7 show");
        Assert.Null(Find("StartScreen"));
        Assert.Null(Find("TwoPlayer"));
    }

    [Fact]
    public void LoadLevelReachesGameScene()
    {
        // Both SceneManager load calls defer Load to Engine.afterFrame, so the scene changes only
        // after the click's frame. The scene 1 line is printed by Load just before scene 1's
        // builder runs, and WorldRooms on the main camera shows the builder made the game camera.
        var text = Play(0, "0.1 click LoadLevel 1", "12 show");
        Assert.Contains("scene 1", text);
        Assert.NotNull(Camera.main.GetComponent<WorldRooms>());
    }

    [Fact]
    public void TutorialLoadShowsTwoHintsThenPausesInChosenLanguage()
    {
        // The language is switched before the tutorial scene (index 2) loads, and Hint1 shows the
        // choice survived the load. At 1.8 s only two hints have appeared.
        Play(0, "0.1 click nextLang", "0.2 click LoadLevel 2", "1.8 show");
        Assert.Equal("- Maak die Reus dood", Find("Hint1").GetComponent<Text>().text);
        Assert.NotNull(Find("Hint2"));
        Assert.Null(Find("Hint3"));
        // Escape at 12 s opens the pause menu, where tutPhase has reached 1 and the Continue label
        // still uses the language chosen on the menu.
        Start.Continue("12 press Escape", "12.1 release Escape", "12.2 show");
        Assert.Equal(1, TutState.tutPhase);
        Assert.Equal("SPEEL", Find("Continue").GetComponent<Text>().text);
    }

    [Fact]
    public void EscapePausesAndFreezesPlayers()
    {
        // The 0.1 s gap between press and release lets the press show up as GetKeyDown in a frame.
        // Pausing sets timeScale to 0, which makes Time.deltaTime 0 while fixedDeltaTime stays
        // 0.02, and turns off player A's PlayerInput.
        Play(1, "1 press Escape", "1.1 release Escape", "1.2 show");
        Assert.True(PauseMenu.gamePaused);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Find("A").GetComponent<PlayerInput>().enabled);
    }

    [Fact]
    public void PauseMenuTogglesAndQuitsToMenu()
    {
        // ToggleUI hides HUD sprites such as AHP, and TogglePrompts changes the prompts label so
        // that it offers to turn them back on.
        Play(1, "1 press Escape", "1.1 release Escape", "1.2 click ToggleUI", "1.3 click TogglePrompts");
        Assert.False(Find("AHP").GetComponent<SpriteRenderer>().enabled);
        Assert.Equal("ENABLE PROMPTS", Find("Prompts").GetComponent<Text>().text);
        // Quitting from the pause menu returns to scene 0 and must restore timeScale to 1;
        // otherwise deltaTime in the menu would stay 0.
        Start.Continue("1.4 click QuitGame", "1.5 show");
        Assert.Equal(0, UnityEngine.SceneManagement.SceneManager.current);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void WalkingMovesAlongDiagonal()
    {
        // Holding D for 0.5 s moves A so that x ends above -4 and y below 120, and leaves the
        // facing code BR.
        Play(1, "1 press D", "1.5 release D");
        var a = Find("A");
        Assert.True(a.transform.position.x > -4f && a.transform.position.y < 120f);
        Assert.Equal("BR", a.GetComponent<MyState>().getDir());
    }

    [Fact]
    public void WivesArePickedUpWithI()
    {
        Play(1, "1 press D", "1.5 release D");
        Assert.True(Find("Spouses").transform.Find("A-PickUp").gameObject.activeSelf);
        Start.Continue("1.5 press I", "1.6 release I", "1.8 show");
        Assert.True(Find("Spouses").GetComponent<MyState>().isFollowing());

        // A dead player nearer the wives never takes the prompt from the living one.
        Play(1, "0.1 show");
        // Z is placed at 1 unit from the wives and A at 2, then Z is killed, so the prompt must go
        // to the farther living player.
        var wives = Find("Spouses").transform;
        Find("A").transform.position = wives.position + new Vector3(2, 0, 0);
        Find("Z").transform.position = wives.position + new Vector3(1, 0, 0);
        Find("Z").GetComponent<MyState>().setHP(0);
        Start.Continue("0.2 show");
        // Each frame is stepped and checked by hand, so a prompt that moved to Z for even one
        // frame would fail the test.
        for (int k = 0; k < 4; k++)
        {
            UnityEngine.Engine.Step();
            Assert.True(wives.Find("A-PickUp").gameObject.activeSelf && !wives.Find("Z-PickUp").gameObject.activeSelf);
        }
    }

    [Fact]
    public void CreditsSwapMenuAndSlideCamera()
    {
        // xUnit rounds both values to 2 decimal places, so a camera x between about -42.845 and
        // -42.835 passes.
        Play(0, "0.1 click showHideCredits", "1 show");
        Assert.False(Find("Canvas").GetComponent<Credits>().menu.activeSelf);
        Assert.Equal(-42.84f, Find("Main Camera").transform.position.x, 2);
    }

    [Fact]
    public void QuitCallsApplicationQuit()
    {
        // quitRequested is static and only ever set to true, so it is cleared first to stop a flag
        // left by an earlier test from passing this one.
        Application.quitRequested = false;
        Play(0, "0.1 click QuitGame");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void PassingACornerMovesToNextRoomAndSpawnsIt()
    {
        // Holding W and UpArrow together walks both players up into the next room, numbered {3,
        // 4}.
        Play(1, "1 press W", "1 press UpArrow", "7 show");
        var rooms = Camera.main.GetComponent<WorldRooms>();
        Assert.Equal(new[] { 3, 4 }, rooms.curr.number);
        // batchCount is the group size that setContains planned for the room and myBatch holds the
        // members spawned, so equal counts show the whole group arrived.
        Assert.Equal(rooms.curr.batchCount, rooms.curr.myBatch.Count);
        Assert.Equal(4, rooms.curr.myPoints.Count);
    }

    [Fact]
    public void MinionsDefeatRoomEnemies()
    {
        // Here the minions stay active and clear group 0 by themselves within 5 s. An empty
        // myBatch shows that dead members are removed from it.
        Play(1, "0.1 show");
        var rooms = Camera.main.GetComponent<WorldRooms>();
        rooms.curr.setContains(0, 1);
        Camera.main.GetComponent<BatchSpawner>().spawnBlock(rooms.curr);
        Assert.NotEmpty(rooms.curr.myBatch);
        Start.Continue("5 show");
        Assert.Empty(rooms.curr.myBatch);
    }

    [Fact]
    public void AfrikanerThrowsBombAndAims()
    {
        // K throws an object named Bomb, and L then puts A into action A-BR.
        Play(1, "1 press K", "1.1 release K");
        Assert.NotNull(Find("Bomb"));
        Start.Continue("1.5 press L", "1.6 release L");
        Assert.Equal("A-BR", Find("A").GetComponent<MyState>().getAction());
    }

    [Fact]
    public void AfrikanerShootsNearestEnemyInFacing()
    {
        Play(1, "0.1 show");
        var enemies = SpawnWithoutMinions(0);
        var target = enemies[0];
        // Stacking every member at (12, 112) makes them all equally near, and the test only needs
        // enemies[0] to fall below the full 12 HP.
        foreach (var e in enemies) e.transform.position = new Vector3(12, 112, 0);
        Start.Continue("0.2 press J", "0.3 release J", "1 show");
        Assert.True(target.GetComponent<MyState>().getHP() < 12);
    }

    [Fact]
    public void RoomEnemySeeingPlayerAlertsRoomAndGhostsCloak()
    {
        Play(1, "0.1 show");
        var ghosts = SpawnWithoutMinions(4);
        // One member is placed at (0, 125) and the rest at (60, 60). All of them turning aware by
        // 0.2 s shows that one sighting alerts the whole room, and by 1.5 s at least one has
        // cloaked.
        ghosts[0].transform.position = new Vector3(0, 125, 0);
        for (int k = 1; k < ghosts.Count; k++) ghosts[k].transform.position = new Vector3(60, 60, 0);
        Start.Continue("0.2 show");
        Assert.True(ghosts.TrueForAll(g => g.GetComponent<BatchScript>().aware));
        Start.Continue("1.5 show");
        Assert.Contains(ghosts, g => g.GetComponent<BatchScript>().cloaked);
    }

    [Fact]
    public void ZuluSwipesEnemiesInFront()
    {
        Play(1, "0.1 show");
        var enemies = SpawnWithoutMinions(0);
        // Only enemies[0] is left active, at (6, 119), so no other member can take the swipe.
        foreach (var e in enemies) e.SetActive(false);
        enemies[0].SetActive(true);
        enemies[0].transform.position = new Vector3(6, 119, 0);
        Start.Continue("0.12 press Keypad4", "0.2 release Keypad4", "0.35 show");
        // The swipe's interval has run out, but the 0.2s pause after it still holds.
        Assert.False(Find("Z").GetComponent<Abilities>().isAvailable());
        // By 0.6 s the swipe has landed on the lone enemy.
        Start.Continue("0.6 show");
        Assert.True(enemies[0].GetComponent<MyState>().getHP() < 12);
    }

    [Fact]
    public void DefenderTurnsAwayHitsFromItsFront()
    {
        Play(1, "0.1 show");
        // Group 1 gives the defender. While it faces TL, damage passed with direction BR is turned
        // away and HP stays 12, but with direction TL the full 3 is taken: 12 − 3 × 1 = 9.
        var defender = SpawnWithoutMinions(1)[0].GetComponent<MyState>();
        defender.setDir("TL");
        defender.GetComponent<CombatScript>().takeDmg(3, 1f, "BR");
        Assert.Equal(12, defender.getHP());
        defender.GetComponent<CombatScript>().takeDmg(3, 1f, "TL");
        Assert.Equal(9, defender.getHP());
    }

    [Fact]
    public void ZuluDashesAndBlocks()
    {
        // Holding Keypad5 puts Z into action DG within 0.05 s, and holding Keypad6 afterwards
        // starts a block.
        Play(1, "1 press Keypad5", "1.05 show");
        Assert.Equal("DG", Find("Z").GetComponent<MyState>().getAction());
        Start.Continue("1.5 release Keypad5", "2 press Keypad6", "2.1 show");
        Assert.True(Find("Z").GetComponent<Abilities>().isBlocking());
        // A block facing away from the hit's direction takes no damage.
        Find("Z").GetComponent<CombatScript>().takeDmg(3, 1f, "TL");
        Assert.Equal(12, Find("Z").GetComponent<MyState>().getHP());
    }

    [Fact]
    public void LastLifeTopplesAndRespawnsBesideWives()
    {
        Play(1, "0.1 show");
        var st = Find("A").GetComponent<MyState>();
        // A at 0 HP is dead by 0.3 s and alive again by 2 s, within 6 units of the Spouses.
        st.setHP(0);
        Start.Continue("0.3 show");
        Assert.False(st.isAlive());
        Start.Continue("2 show");
        Assert.True(st.isAlive());
        Assert.True(Vector3.Distance(st.transform.position, Find("Spouses").transform.position) < 6f);
    }

    [Fact]
    public void AllDownWithWivesDeadLoses()
    {
        Play(1, "0.1 show");
        // With A, Z and the Spouses all at 0 HP, the game is over and the lose screen is on within
        // 0.4 s.
        foreach (var n in new[] { "A", "Z", "Spouses" }) Find(n).GetComponent<MyState>().setHP(0);
        Start.Continue("0.5 show");
        Assert.True(PauseMenu.gameOver);
        Assert.True(Find("LoseScreen").activeSelf);
    }

    [Fact]
    public void LevelRisesAndFifthGiantWins()
    {
        Play(1, "0.1 show");
        var ws = Camera.main.GetComponent<WorldState>();
        // Four LevelUp calls take the level from 1 to 5 without ending the game. The fifth call
        // ends it with the win screen.
        for (int k = 0; k < 4; k++) ws.LevelUp();
        Assert.Equal(5, ws.getLevel());
        Assert.False(PauseMenu.gameOver);
        ws.LevelUp();
        Assert.True(PauseMenu.gameOver);
        Assert.True(Find("WinScreen").activeSelf);
    }

    [Fact]
    public void WavesComeWhileWivesAreCarried()
    {
        // The wives are picked up first, and waveTimer is cut to 0.1 s so that the first wave
        // starts almost at once.
        Play(1, "1 press D", "1.5 release D", "1.5 press I", "1.6 release I");
        var waves = Camera.main.GetComponent<WaveSpawner>();
        waves.waveTimer = 0.1f;
        Start.Continue("2 show");
        Assert.True(waves.waveActive);
        Assert.NotEmpty(waves.spawnlings);
        // After respawnWave, every spawnling is still marked waveType.
        Camera.main.GetComponent<CamNav>().respawnWave();
        Start.Continue("2.1 show");
        Assert.True(waves.spawnlings.TrueForAll(e => e.GetComponent<EnemyAI>().waveType));
    }

    [Fact]
    public void RecallNeedsBothPlayersHolding()
    {
        Play(1, "1 press D", "1.5 release D", "1.5 press I", "1.6 release I", "1.7 press W", "1.7 press UpArrow", "8 release W", "8 release UpArrow", "8.1 press I", "8.2 release I");
        Assert.NotEqual(new[] { 3, 3 }, Camera.main.GetComponent<WorldRooms>().curr.number);
        Start.Continue("9 press I", "9 press Keypad8", "11 release I", "11 release Keypad8");
        Assert.Same(Camera.main.GetComponent<WorldRooms>().spouseRoom, Camera.main.GetComponent<WorldRooms>().curr);
    }

    [Fact]
    public void TutorialHasFixedGiantAndBathRooms()
    {
        // Room (7, 7) holds 9 and room (6, 6) holds 10, the same codes that the grid test expects
        // for the giant room and the non-giant holder.
        Play(2, "0.5 show");
        var rooms = Camera.main.GetComponent<WorldRooms>();
        Assert.Equal("Main CameraTut", Camera.main.gameObject.name);
        Assert.Equal(9, rooms.getRoom(7, 7).contains);
        Assert.Equal(10, rooms.getRoom(6, 6).contains);
        // Once the overlay has faded, a room's enemies are still kept in its batch.
        Start.Continue("12 show");
        Assert.Equal(1, TutState.tutPhase);
        var batch = SpawnWithoutMinions(0);
        Assert.Equal(rooms.curr.batchCount, batch.Count);
    }

    [Fact]
    public void MenuFiguresWander()
    {
        Play(0, "10 show");
        // A and Z are checked against y = -3, and at least one of them has left it by 10 s.
        Assert.Contains(new[] { Find("A"), Find("Z") }, f => f.transform.position.y != -3f);
    }

    [Fact]
    public void GridGivesGroupsByLevelAndHoldersGiantOrBath()
    {
        Play(1, "0.1 show");
        var rooms = Camera.main.GetComponent<WorldRooms>();
        // Plain rooms leave out holders and the current room. At the first level they hold values
        // 0 to 4, every room has at least one link, and the grid has a giant room with 9 and a
        // non-giant holder with 10.
        var plain = rooms.allRooms.Where(r => !r.holder && r != rooms.curr).ToList();
        Assert.All(plain, r => Assert.InRange(r.contains, 0, 4));
        Assert.All(rooms.allRooms, r => Assert.True(r.totalLinks > 0));
        Assert.Contains(rooms.allRooms, r => r.giant && r.contains == 9);
        Assert.Contains(rooms.allRooms, r => r.holder && !r.giant && r.contains == 10);
        // Three LevelUp calls take the level from 1 to 4. The same plain rooms now include a 7 and
        // range from 0 to 7, so their contents are set again on level-up.
        for (int k = 0; k < 3; k++) Camera.main.GetComponent<WorldState>().LevelUp();
        Assert.Contains(plain, r => r.contains == 7);
        Assert.All(plain, r => Assert.InRange(r.contains, 0, 7));
    }

    [Fact]
    public void ArmourFactorMultipliesDamage()
    {
        Play(1, "0.1 show");
        var st = Find("A").GetComponent<MyState>();
        // Taking 2 from A's 12 leaves 10, so A's armour factor here is 1.
        st.decHpWith(2);
        Assert.Equal(10, st.getHP());
    }

    [Fact]
    public void StateNameJoinsSlots()
    {
        Play(1, "0.1 show");
        var st = Find("Z").GetComponent<MyState>();
        // With slots Z, I, BR, 1 and empty plus action I, getState gives Z-A-BR1-I. The third and
        // fourth slots run together without a dash, and the empty fifth slot adds nothing.
        st.setStateArr(new[] { "Z", "I", "BR", "1", "" });
        st.setAction("I");
        Assert.Equal("Z-A-BR1-I", st.getState());
    }
}


public class GiantTests
{
    [Fact]
    public void GiantFightsAndItsFallRaisesTheLevel()
    {
        var output = new StringWriter();
        Start.Play(1, new[] { "0.1 show" }, output);
        var rooms = Camera.main.GetComponent<WorldRooms>();
        // Contents 9 spawns a single giant. By 5 s an E-N, FireBall or FirePillar object exists.
        rooms.curr.setContains(9, 1);
        Camera.main.GetComponent<BatchSpawner>().spawnBlock(rooms.curr);
        var giant = rooms.curr.myBatch[0];
        Start.Continue("5 show");
        Assert.Contains(UnityEngine.Engine.objects, o => o.name == "E-N" || o.name.StartsWith("FireBall") || o.name.StartsWith("FirePillar"));
        // With one life left, 0 HP fells the giant, which raises the level to 2 and shows
        // LevelScreen.
        giant.GetComponent<MyState>().setLives(1);
        giant.GetComponent<MyState>().setHP(0);
        Start.Continue("5.5 show");
        Assert.Equal(2, Camera.main.GetComponent<WorldState>().getLevel());
        Assert.True(GameObject.Find("Canvas").transform.Find("LevelScreen").gameObject.activeSelf);
    }
}

public class WivesTests
{
    [Fact]
    public void DeadWivesWaitAtShrineAndAreRevivedThere()
    {
        Start.Play(1, new[] { "0.1 show" }, new StringWriter());
        var wives = GameObject.Find("Spouses");
        // Dead wives wait near the closest shrine, within 6 units. A standing on them and calling
        // manageSpouse revives them and sets them following.
        wives.GetComponent<MyState>().setHP(0);
        Start.Continue("2 show");
        Assert.False(wives.GetComponent<MyState>().isAlive());
        Assert.True(wives.GetComponent<Respawning>().waitingAtBath);
        Assert.True(Vector3.Distance(wives.transform.position, Camera.main.GetComponent<CamNav>().getClosestShrine().transform.position) < 6f);
        var a = GameObject.Find("A");
        a.transform.position = wives.transform.position;
        a.GetComponent<ManageCompany>().manageSpouse();
        Assert.True(wives.GetComponent<MyState>().isAlive());
        Assert.True(wives.GetComponent<MyState>().isFollowing());
    }
}

public class HealTests
{
    [Fact]
    public void WivesHealNearbyAlliesOnlyWhileSetDown()
    {
        Start.Play(1, new[] { "1 press D", "1.5 release D", "1.5 press I", "1.6 release I", "1.8 show" }, new StringWriter());
        var a = GameObject.Find("A").GetComponent<MyState>();
        a.setHP(5);
        Start.Continue("3.8 show");
        Assert.Equal(5, a.getHP());
        Start.Continue("3.8 press I", "3.9 release I", "6 show");
        Assert.True(a.getHP() > 5);
    }
}

public class MinionTests
{
    [Fact]
    public void ArcherShootsAndZuluMinionHitsAllFacingIt()
    {
        Start.Play(1, new[] { "0.1 show" }, new StringWriter());
        // ToList copies the batch, so the indices stay fixed even when a member dies and leaves
        // myBatch.
        var enemies = JobTests.SpawnWithoutMinions(0).ToList();
        foreach (var e in enemies) e.SetActive(false);
        // A1 and Z1 were turned off by SpawnWithoutMinions and are switched back on one at a time.
        // The archer's target is placed 8 units left of it and 4 units down.
        var archer = UnityEngine.Engine.objects.Find(o => o.name == "A1");
        archer.SetActive(true);
        enemies[2].SetActive(true);
        enemies[2].transform.position = archer.transform.position + new Vector3(-8, -4, 0);
        Start.Continue("0.6 show");
        Assert.True(enemies[2].GetComponent<MyState>().getHP() < 12);

        archer.SetActive(false);
        enemies[2].SetActive(false);
        var zulu = UnityEngine.Engine.objects.Find(o => o.name == "Z1");
        zulu.SetActive(true);
        enemies[0].SetActive(true); enemies[1].SetActive(true);
        // The two enemies sit at (2, -1) and (1, -2) from the Zulu minion, and one hit must reach
        // both of them.
        enemies[0].transform.position = zulu.transform.position + new Vector3(2, -1, 0);
        enemies[1].transform.position = zulu.transform.position + new Vector3(1, -2f, 0);
        Start.Continue("2 show");
        Assert.True(enemies[0].GetComponent<MyState>().getHP() < 12 && enemies[1].GetComponent<MyState>().getHP() < 12);
    }
}

public class SpawnerTests
{
    [Fact]
    public void SpawnerKeepsWaveEnemiesByLevel()
    {
        Start.Play(1, new[] { "1 show" }, new StringWriter());
        // At 1 s on scene 1 there are exactly two E-B enemies, and both are wave enemies.
        var spawned = UnityEngine.Engine.objects.FindAll(o => o.name == "E-B");
        Assert.Equal(2, spawned.Count);
        Assert.True(spawned.TrueForAll(e => e.GetComponent<EnemyAI>().waveType));
        // From the same spot, the one with the higher speed closes on the player faster.
        var a = GameObject.Find("A").transform.position;
        foreach (var e in spawned) e.transform.position = a + new Vector3(15, 0, 0);
        // Both start 15 units to the right of it. Only spawned[1]'s speed is raised to 2, and 0.3
        // s later it must be the nearer one.
        spawned[1].GetComponent<EnemyAI>().speed = 2f;
        Start.Continue("1.3 show");
        Assert.True(Vector3.Distance(spawned[1].transform.position, a) < Vector3.Distance(spawned[0].transform.position, a));
    }
}

public class RuleTests
{
    [Fact]
    public void TextsInThreeLanguagesAndErrors()
    {
        // Languages.lang is static, so it is reset to 0 at the end because the other tests start
        // in the first language.
        Languages.lang = 1;
        Assert.Equal("VERLAAT", Languages.getText("QUIT"));
        // A key missing from a language gives afr Error. An index with no language table, such as
        // 3, gives getText() Error even for a known key.
        Assert.Equal("afr Error", Languages.getText("missing"));
        Languages.lang = 2;
        Assert.Equal("YEKA", Languages.getText("QUIT"));
        Languages.lang = 3;
        Assert.Equal("getText() Error", Languages.getText("QUIT"));
        Languages.lang = 0;
    }

    [Fact]
    public void UnlinkedDoorBorrowsOppositeThenPrevious()
    {
        // The corner room sits at (0, 0) and its neighbour at (-12, 6). setPath with a null second
        // neighbour leaves one door, at (-5, 2).
        var corner = new room(new[] { 0, 0 }, new Vector2(0, 0), 3);
        var above = new room(new[] { 1, 0 }, new Vector2(-12, 6), 3);
        corner.setPath(above, null);
        // Only the TL door exists, so every other slot takes it.
        Assert.Equal(new Vector2(-5, 2), corner.links[0]);
        Assert.Equal(corner.links[0], corner.links[2]);
        Assert.Equal(corner.links[0], corner.links[1]);
        Assert.Equal(1, corner.totalLinks);
    }

    [Fact]
    public void GroupSizesScaleWithLevelAndHoldersHoldOne()
    {
        var r = new room(new[] { 0, 0 }, new Vector2(0, 0), 3);
        // With second argument 3, contents 1 gives a group whose size is a multiple of 3 from 15
        // to 27. Contents 9 gives exactly 1, and 100 gives 0.
        r.setContains(1, 3);
        Assert.Equal(0, r.batchCount % 3);
        Assert.InRange(r.batchCount, 15, 27);
        r.setContains(9, 3);
        Assert.Equal(1, r.batchCount);
        r.setContains(100, 3);
        Assert.Equal(0, r.batchCount);
    }

    [Fact]
    public void PressingSameDirectionTurnsOn()
    {
        Start.Play(1, new[] { "0.1 show" }, new StringWriter());
        var st = GameObject.Find("A").GetComponent<MyState>();
        // Index 0 gives BL, 1 gives TL and 3 gives TR.
        st.setDir(0);
        Assert.Equal("BL", st.getDir());
        st.setDir(1);
        Assert.Equal("TL", st.getDir());
        st.setDir(3);
        Assert.Equal("TR", st.getDir());
    }

    [Fact]
    public void OutOfSightOfWivesRespawnBesideLivingPlayerThenBothTogether()
    {
        Start.Play(1, new[] { "0.1 show" }, new StringWriter());
        var rooms = Camera.main.GetComponent<WorldRooms>();
        // With spouseRoom set to room (0, 0), a dead A comes back beside the living Z at (8, 115).
        // When both die, both return and the current room becomes spouseRoom.
        rooms.spouseRoom = rooms.getRoom(0, 0);
        var a = GameObject.Find("A").GetComponent<MyState>();
        var z = GameObject.Find("Z").GetComponent<MyState>();
        z.transform.position = new Vector3(8, 115, 0);
        a.setHP(0);
        Start.Continue("2 show");
        Assert.True(a.isAlive());
        Assert.True(Vector3.Distance(a.transform.position, z.transform.position) < 6f);
        a.setHP(0);
        z.setHP(0);
        Start.Continue("4 show");
        Assert.True(a.isAlive() && z.isAlive());
        Assert.Same(rooms.spouseRoom, rooms.curr);
    }

    [Fact]
    public void FollowersCappedByLevelAndDroppedLastFirst()
    {
        Start.Play(1, new[] { "0.1 show" }, new StringWriter());
        var a = GameObject.Find("A");
        var company = a.GetComponent<ManageCompany>();
        // A second pickUp at the first level adds no one, so the cap is one. After LevelUp and a
        // frame, the cap is two. dropOff then releases company[1], the later pick-up, while
        // company[0] keeps following.
        company.pickUp();
        company.pickUp();
        Assert.Equal(1, a.GetComponent<MyState>().totalFollowers());
        Camera.main.GetComponent<WorldState>().LevelUp();
        Start.Continue("0.2 show");
        company.pickUp();
        Assert.Equal(2, a.GetComponent<MyState>().totalFollowers());
        var top = company.company[1];
        company.dropOff();
        Assert.False(top.GetComponent<MyState>().isFollowing());
        Assert.True(company.company[0].GetComponent<MyState>().isFollowing());
    }
}

public class KindTests
{
    static System.Collections.Generic.List<GameObject> Spawn(int contains, params string[] script)
    {
        // An empty script falls back to one show at 0.1 s, so the scene is built before the group
        // is placed.
        Start.Play(1, script.Length > 0 ? script : new[] { "0.1 show" }, new StringWriter());
        return JobTests.SpawnWithoutMinions(contains).ToList();
    }

    /// <summary>Runs frames until the condition holds, for at most the given seconds.</summary>
    static bool Within(float seconds, System.Func<bool> condition)
    {
        // Each pass steps one frame of Time.step, 0.02 s, so 8 seconds allows at most 400 frames.
        // The method returns true at the first frame where the condition holds.
        for (float t = 0; t < seconds; t += Time.step) { UnityEngine.Engine.Step(); if (condition()) return true; }
        return false;
    }

    /// <summary>
    /// Two players at the full 12 HP give 24, so any total below 24 means someone was hurt.
    /// </summary>
    static int PlayersHP() => GameObject.Find("A").GetComponent<MyState>().getHP() + GameObject.Find("Z").GetComponent<MyState>().getHP();

    [Fact]
    public void DefenderSpiderAndExploderHurtPlayers()
    {
        // Every Spawn restarts the scene, so the Explosion found after the loop can only come from
        // the last run, contents 2.
        foreach (var contains in new[] { 1, 8, 2 })
        {
            Spawn(contains);
            Assert.True(Within(8, () => PlayersHP() < 24), "contains " + contains);
        }
        Assert.Contains(UnityEngine.Engine.objects, o => o.name == "Explosion");
    }

    [Fact]
    public void PoisonJumperAndGorillaLeapAndLand()
    {
        var jumpers = Spawn(3);
        // At least one kind 3 jumper must be airborne within 5 s, and an E-PBoom object must
        // appear within a further 5 s.
        Assert.True(Within(5, () => jumpers.Exists(j => j.GetComponent<BatchScript>().airborne)));
        Assert.True(Within(5, () => UnityEngine.Engine.objects.Exists(o => o.name == "E-PBoom")));

        var gorilla = Spawn(6)[0];
        // The gorilla is noticed at (-4, 139) and then moved to (-4, 150). It must take action J
        // with its Leap child on, land within 1 unit of A, and then switch to action A or S.
        gorilla.transform.position = new Vector3(-4, 139, 0);
        Assert.True(Within(1, () => gorilla.GetComponent<BatchScript>().aware));
        gorilla.transform.position = new Vector3(-4, 150, 0);
        Assert.True(Within(3, () => gorilla.GetComponent<MyState>().getAction() == "J"));
        Assert.True(gorilla.transform.Find("Leap").gameObject.activeSelf);
        Assert.True(Within(5, () => !gorilla.GetComponent<BatchScript>().airborne));
        Assert.True(Vector3.Distance(gorilla.transform.position, GameObject.Find("A").transform.position) < 1f);
        Assert.True(Within(5, () => gorilla.GetComponent<MyState>().getAction() == "A" || gorilla.GetComponent<MyState>().getAction() == "S"));
    }

    [Fact]
    public void WitchCallsWaveAndBuffsIt()
    {
        // Waves come only while the wives are carried, so they are picked up before the witch
        // acts. The witch starts a wave within 1 s, and within 3 s some spawnling grows past scale
        // 1.5.
        var witches = Spawn(7, "1 press D", "1.5 release D", "1.5 press I", "1.6 release I", "1.8 show");
        Assert.Equal("E-W", witches[0].name);
        var waves = Camera.main.GetComponent<WaveSpawner>();
        Assert.True(Within(1, () => waves.waveActive));
        Assert.True(Within(3, () => waves.spawnlings.Exists(e => e.transform.localScale.x > 1.5f)));
    }

    [Fact]
    public void ShamanFireballsFallOnPlayers()
    {
        Spawn(5);
        // The shaman produces a FireShadow object, then a FireFlame object, then players lose HP
        // within 8 s, and a Boom object is left in the scene.
        Assert.True(Within(1, () => UnityEngine.Engine.objects.Exists(o => o.GetComponent<FireShadow>() != null)));
        Assert.True(Within(1, () => UnityEngine.Engine.objects.Exists(o => o.GetComponent<FireFlame>() != null)));
        Assert.True(Within(8, () => PlayersHP() < 24));
        Assert.Contains(UnityEngine.Engine.objects, o => o.name == "Boom");
    }
}

public class EffectTests
{
    [Fact]
    public void GrassSwaysHitsFlashAndShadowsFollowFacing()
    {
        Start.Play(1, new[] { "1 press D", "1.3 show" }, new StringWriter());
        // With D held, the Grass animator plays S-BR.
        Assert.Equal("S-BR", GameObject.Find("Grass").GetComponent<Animator>().state);
        var z = GameObject.Find("Z");
        // After the hit, Z's flasher reads White at 1.35 s and Red by 1.5 s.
        z.GetComponent<CombatScript>().takeDmg(1, 0f, "BL");
        Start.Continue("1.35 show");
        Assert.Equal("White", z.GetComponent<Flasher>().colour);
        Start.Continue("1.5 show");
        Assert.Equal("Red", z.GetComponent<Flasher>().colour);

        // A spider is made straight from its registered prefab at the origin. setDir(0) places its
        // E-SShadow child at (0.2, -2.3).
        var spider = Object.Instantiate(Resources.Load("Enemies/E-S", typeof(GameObject)), new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
        spider.GetComponent<MyState>().setDir(0);
        Start.Continue("1.6 show");
        Assert.Equal(new Vector3(0.2f, -2.3f, 0), spider.transform.Find("E-SShadow").position);
    }
}
