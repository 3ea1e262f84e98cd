// One test a job, then the branches those jobs rest on. Each loads a scene of example/
// as the program does, runs frames, and acts only as the engine, the user or the missing parts would.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Engine and SceneManager state is static, hence no parallel runs; Reset empties the engine but
/// leaves mainParam's statics, which one test spoils on purpose.
/// </summary>
public class JobTests {
    /// <summary>
    /// Run rounds seconds times 60, so 2/60 is two frames: the first ends with Finish building the
    /// scene, and the new scripts get Start and Update in the second.
    /// </summary>
    static void Load(string scene) {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Engine.Run(2f / 60);
    }

    static GameObject Find(string name) => GameObject.Find(name);
    static int Tagged(string tag) => Object.FindObjectsOfType<GameObject>().Count(o => o.tag == tag);
    static bool Playing(string name) => Find(name).GetComponent<AudioSource>().isPlaying;
    static void Click(string name) => Find(name).GetComponent<Button>().onClick.Invoke();
    static string Text(string name) => Find(name).GetComponent<Text>().text;
    static Transform Camera => Find("Main Camera").transform;
    static Vector3 Forward(Transform t) => t.rotation * Vector3.forward;

    /// <summary>
    /// This is the cosine between the forward axis and the way to the target: forward (0, 0, 1)
    /// with the target 10 ahead gives 10 / 10 = 1, 10 to the side gives 0, behind gives -1; a
    /// target at the same point divides by 0.
    /// </summary>
    static float Facing(Transform from, Vector3 to) {
        Vector3 way = to - from.position;
        Vector3 forward = Forward(from);
        return (way.x * forward.x + way.y * forward.y + way.z * forward.z) / Vector3.Distance(to, from.position);
    }

    /// <summary>A collider tagged so, as a shot or another thing of the larger program.</summary>
    static GameObject Place(string tag, Vector3 at) {
        GameObject placed = new GameObject(tag) { tag = tag };
        placed.AddComponent<SphereCollider>();
        placed.transform.position = at;
        return placed;
    }

    /// <summary>
    /// This brackets the removal within 0.1 s either way: for 10 it runs 594 frames expecting the
    /// object alive, then 12 more expecting it gone.
    /// </summary>
    static void AssertRemovedAfter(GameObject removed, float seconds) {
        Engine.Run(seconds - 0.1f);
        Assert.True(removed != null);
        Engine.Run(0.2f);
        Assert.True(removed == null);
    }

    /// <summary>Runs the stage past its lead-in and the enemy intro, into the fleet's fight.</summary>
    static void LoadStageAfterIntro() {
        Load("02_main");
        Engine.Run(13.5f);
    }

    [Fact]
    public void TitleOpensWithItsMusic() {
        Load("01_title");
        Assert.True(Playing("titleBgm"));
        Assert.False(Playing("se_pushButton"));
    }

    [Fact]
    public void StartKeepsTheChoiceTurnsTheTitleAwayAndLoadsTheStage() {
        // The dropdown choice of 1 must still be read back after the title's objects are gone; the
        // panels are checked at about 50° after 1 s and 90° at 1.9 s, and the stage loads between
        // 1.9 and 2.1 s.
        Load("01_title");
        Find("Dropdown").GetComponent<Dropdown>().value = 1;
        Click("StartButton");
        Assert.True(Playing("se_pushButton") && Playing("se_player") && !Playing("titleBgm"));
        Engine.Run(1);
        Assert.InRange(Find("Panel_Title").transform.eulerAngles.x, 49, 51);
        Engine.Run(0.9f);
        foreach (string name in new[] { "Panel_Title", "StartButton", "Panel_config" }) Assert.Equal(90, Find(name).transform.eulerAngles.x, 0.1);
        Assert.Equal(-1, mainParam.m_gameMode);
        Assert.Equal("01_title", SceneManager.activeScene);
        Engine.Run(0.2f);
        Assert.Equal("02_main", SceneManager.activeScene);
        Assert.Equal(1, Siene01_01_ui.getControlerValue());
    }

    [Fact]
    public void FadeLoadsBetweenItsTwoHalvesIgnoresCallsMeanwhileAndOutlivesTheLoad() {
        // The first call comes at about 0.03 s with 1 s halves, and the load lands between 0.98
        // and 1.08 s, so the 0.1 s call at 0.53 s was ignored. The call at 1.58 s, inside the
        // second half, is ignored too, or it would have loaded before 2.18 s; a call after that
        // loads within 0.2 s.
        Load("01_title");
        FadeManager fade = FadeManager.Instance;
        fade.LoadLevel("04_badEnding", 1);
        Engine.Run(0.5f);
        FadeManager.Instance.LoadLevel("02_main", 0.1f);
        Engine.Run(0.45f);
        Assert.Equal("01_title", SceneManager.activeScene);
        Engine.Run(0.1f);
        Assert.Equal("04_badEnding", SceneManager.activeScene);
        Engine.Run(0.5f);
        FadeManager.Instance.LoadLevel("02_main", 0.1f);
        Engine.Run(0.6f);
        Assert.Equal("04_badEnding", SceneManager.activeScene);
        Assert.Same(fade, FadeManager.Instance);
        FadeManager.Instance.LoadLevel("02_main", 0.1f);
        Engine.Run(0.2f);
        Assert.Equal("02_main", SceneManager.activeScene);
    }

    [Fact]
    public void StageOpensResetAndTheCameraClosesOnThePlayer() {
        // Each static is first set away from its expected value, so the tuple check proves the
        // stage resets them instead of inheriting leftovers.
        mainParam.m_earthHP = 3;
        mainParam.m_isEarthAlive = false;
        mainParam.m_nowCreateEnemyShipNum = mainParam.m_nowLostEnemyShipNum = 7;
        mainParam.FADE_TIME = 9;
        Load("02_main");
        Assert.Equal((0, -2, 100f, true, 20f, 2f, 0, 0), (mainParam.m_gameMode, mainParam.m_pre_gameMode, mainParam.m_earthHP,
            mainParam.m_isEarthAlive, mainParam.m_playerSpeedNow, mainParam.FADE_TIME, mainParam.m_nowCreateEnemyShipNum, mainParam.m_nowLostEnemyShipNum));
        Assert.Equal("", Text("enemyShipRemainCnt"));
        Assert.True(Playing("mainStageBgm"));
        Engine.Run(4.8f);
        // By 4.8 s the camera must be 6.6 to 7 from the player and looking at it, and the mode
        // turns from 0 to 1 before 5 s.
        Assert.InRange(Vector3.Distance(Camera.position, Find("Player").transform.position), 6.6, 7);
        Assert.True(Facing(Camera, Find("Player").transform.position) > 0.999);
        Assert.Equal(0, mainParam.m_gameMode);
        Engine.Run(0.2f);
        Assert.Equal(1, mainParam.m_gameMode);
    }

    [Fact]
    public void FleetFillsFreeSlotsOnceEachFacingEarthUpToTheMaximum() {
        Load("02_main");
        Engine.Run(4.9f);
        var spawned = new Dictionary<GameObject, Vector3>();
        for (int frame = 0; frame < 60 * 30; frame++) {
            Engine.Frame(1f / 60);
            foreach (GameObject ship in Object.FindObjectsOfType<GameObject>().Where(o => o.tag == "enemy_ship" && !spawned.ContainsKey(o))) {
                // MoveTowards gives the point 1 unit from the ship toward the origin (or the
                // origin itself when nearer), so Facing above 0.999 means a new ship points at
                // Earth on the frame it first appears.
                Assert.True(Facing(ship.transform, Vector3.MoveTowards(ship.transform.position, new Vector3(0, 0, 0), 1)) > 0.999);
                spawned[ship] = ship.transform.position;
            }
        }
        Vector3 first = spawned.Values.First();
        Assert.Equal(mainParam.m_enemyStart_point, first.y);
        Assert.Equal(0, first.z);
        Assert.Equal(mainParam.MAX_ENEMYSHIP_NUM, spawned.Count);
        Assert.Equal(mainParam.MAX_ENEMYSHIP_NUM, mainParam.m_nowCreateEnemyShipNum);
        Assert.Equal(spawned.Count, spawned.Values.Distinct().Count());
    }

    [Fact]
    public void HudShowsEarthsHpAndTheShipsLeft() {
        Load("02_main");
        Engine.Run(5.5f);
        Assert.Equal(("100", ".00 %"), (Text("loe_score1"), Text("loe_score2")));
        Assert.Equal((500f, 20f), (Find("loe_bar").GetComponent<Image>().rectTransform.sizeDelta.x, Find("loe_bar").GetComponent<Image>().rectTransform.sizeDelta.y));
        Assert.Equal("× " + mainParam.m_nowCreateEnemyShipNum.ToString("000"), Text("enemyShipRemainCnt"));
        // HP shows as its whole part plus two truncated decimals, and the bar is 5 wide per point:
        // 73.456 gives 73 and .45, not .46, and 73.456 × 5 = 367.28, against 500 at 100.
        mainParam.m_earthHP = 73.456f;
        mainParam.m_nowLostEnemyShipNum = 1;
        Engine.Run(1f / 60);
        Assert.Equal(("73", ".45 %"), (Text("loe_score1"), Text("loe_score2")));
        Assert.Equal(367.28, Find("loe_bar").GetComponent<Image>().rectTransform.sizeDelta.x, 0.01);
        Assert.Equal("× " + (mainParam.m_nowCreateEnemyShipNum - 1).ToString("000"), Text("enemyShipRemainCnt"));
    }

    [Fact]
    public void EnemyIntroShowsTheFirstShipThenEarthThenChasesThePlayer() {
        Load("02_main");
        Engine.Run(5.1f);
        GameObject ship = GameObject.FindWithTag("enemy_ship");
        // At 5.1 s the camera shows the first ship from about 300 away with the player's shooting
        // off; by 13.2 s shooting is on and the camera is 7 from the player.
        Assert.InRange(Vector3.Distance(Camera.position, ship.transform.position), 297, 303);
        Assert.True(Facing(Camera, ship.transform.position) > 0.99);
        Assert.False(mainParam.isEnabledMyShoot);
        Engine.Run(8.1f);
        Assert.True(mainParam.isEnabledMyShoot);
        Assert.Equal(7, Vector3.Distance(Camera.position, Find("Player").transform.position), 0.01);
    }

    [Fact]
    public void FighterFliesStraightThenClosesOnThePlayerFiringEveryThreeSecondsInModeOneOnly() {
        Load("02_main");
        Engine.Run(5.05f);
        Transform ship = GameObject.FindWithTag("enemy_ship").transform;
        Vector3 start = ship.position, heading = Forward(ship);
        Engine.Run(2.9f);
        // For 2.9 s the ship must stay within 0.01 of the line along its first heading; its first
        // shot must appear between 7.95 and 8.15 s; and in mode 4 only its height is checked for
        // staying put.
        Assert.Equal(0, Vector3.Distance(start + heading * Vector3.Distance(start, ship.position), ship.position), 0.01);
        Assert.InRange(Vector3.Distance(start, ship.position), 100, 240);
        Assert.Equal(0, Object.FindObjectsOfType<GameObject>().Count(o => o.tag == "enemyShipBullet" && Vector3.Distance(o.transform.position, ship.position) < 30));
        Engine.Run(0.2f);
        Assert.Equal(1, Object.FindObjectsOfType<GameObject>().Count(o => o.tag == "enemyShipBullet" && Vector3.Distance(o.transform.position, ship.position) < 30));
        Vector3 player = Find("Player").transform.position;
        Engine.Run(10);
        Assert.InRange(Vector3.Distance(ship.position, player), 99, 101);
        Assert.True(Facing(ship, player) > 0.99);
        mainParam.m_gameMode = 4;
        ship.position = start;
        Engine.Run(1);
        Assert.Equal(start.y, ship.position.y);
    }

    [Fact]
    public void FighterFallsToAPlayersShotOnly() {
        Load("02_main");
        Engine.Run(5.5f);
        GameObject ship = GameObject.FindWithTag("enemy_ship");
        // A plain collider on the ship changes nothing, while a myBullet one removes it within the
        // same frame; the HUD catches up a frame later, and Substring(2) drops the × and the
        // space.
        Place("Untagged", ship.transform.position);
        Engine.Run(1f / 60);
        Assert.True(ship != null);
        GameObject shot = Place("myBullet", ship.transform.position);
        Engine.Run(1f / 60);
        Assert.True(ship == null);
        Assert.Equal(1, mainParam.m_nowLostEnemyShipNum);
        Engine.Run(1f / 60);
        Assert.Equal(mainParam.m_nowCreateEnemyShipNum - 1, int.Parse(Text("enemyShipRemainCnt").Substring(2)));
        GameObject explosion = Find("explosion");
        Assert.Equal(0, Vector3.Distance(explosion.transform.position, shot.transform.position), 0.1);
        AssertRemovedAfter(explosion, 10);
    }

    [Fact]
    public void FightersShotFliesAtOneHundredAndBurstsOnContact() {
        Load("02_main");
        Engine.Run(8.2f);
        GameObject shot = GameObject.FindWithTag("enemyShipBullet");
        Vector3 start = shot.transform.position;
        Engine.Run(0.5f);
        // 50 units in 0.5 s is a speed of 100, and Facing below -0.999 toward its start means the
        // shot flies along its own forward.
        Assert.Equal(50, Vector3.Distance(start, shot.transform.position), 0.1);
        Assert.True(Facing(shot.transform, start) < -0.999);
        GameObject rock = Place("Untagged", shot.transform.position);
        Engine.Run(1f / 60);
        Assert.True(shot == null);
        GameObject explosion = Find("explosion");
        // One frame at 100 a second is about 1.67 units, so the explosion may sit that far from
        // the rock, within the 2 allowed.
        Assert.Equal(0, Vector3.Distance(explosion.transform.position, rock.transform.position), 2.0);
        AssertRemovedAfter(explosion, 5);
    }

    [Fact]
    public void EarthSpinsAndLosesTwoToTwoPointTwoAnEnemyShotThenLoadsTheBadEndingOnce() {
        Load("02_main");
        Transform earth = Find("earth").transform;
        Quaternion turned = earth.rotation;
        // An untagged collider leaves HP at 100 while Earth still turns. A trigger fires only on
        // the frame a pair starts touching, so the shot is moved to z 1000 and back to hit again.
        GameObject hit = Place("Untagged", new Vector3(0, 0, 0));
        Engine.Run(1f / 60);
        Assert.Equal(100, mainParam.m_earthHP);
        Assert.NotEqual(turned, earth.rotation);
        hit.tag = "enemyShipBullet";
        hit.transform.position = new Vector3(0, 0, 1000);
        Engine.Run(1f / 60);
        hit.transform.position = new Vector3(0, 0, 0);
        Engine.Run(1f / 60);
        Assert.InRange(mainParam.m_earthHP, 97.8f, 98);
        mainParam.m_earthHP = 1;
        // Even i puts the shot away and odd i at the origin, so 60 frames give 30 hits, any one of
        // which takes the 1 HP left.
        for (int i = 0; i < 60; i++) {
            hit.transform.position = new Vector3(0, 0, 1000 - 1000 * (i % 2));
            Engine.Run(1f / 60);
        }
        Assert.False(mainParam.m_isEarthAlive);
        Assert.Equal(4, mainParam.m_gameMode);
        Engine.Run(1.1f);
        Assert.Equal("04_badEnding", SceneManager.activeScene);
        // Text_Fin must still be the same object a second later, so the bad ending is not built
        // twice.
        GameObject fin = Find("Text_Fin");
        Engine.Run(1);
        Assert.Same(fin, Find("Text_Fin"));
    }

    [Fact]
    public void BossComesOnceAndFiresAtThePlayerOnlyAfterItsIntro() {
        LoadStageAfterIntro();
        // With mode 2 forced, the boss appears at (10, 180, 920) facing Earth and must stay the
        // only one with no shots for 7.9 s; by 8.7 s six shots each point within 90° of the
        // player, and the first is gone 8 s later.
        mainParam.m_gameMode = 2;
        Engine.Run(0.1f);
        Assert.Equal(0, Vector3.Distance(Camera.position, new Vector3(0, 44, 578)), 1.0);
        GameObject boss = GameObject.FindWithTag("boss_ship");
        Assert.Equal(0, Vector3.Distance(boss.transform.position, new Vector3(10, 180, 920)), 0.01);
        Assert.True(Facing(boss.transform, new Vector3(0, 0, 0)) > 0.999);
        Engine.Run(4);
        Assert.Equal(0, Vector3.Distance(Camera.position, new Vector3(1, 190, 865)), 1.0);
        Engine.Run(3.8f);
        Assert.Equal(1, Tagged("boss_ship"));
        Assert.Equal(0, Tagged("enemyBullet"));
        Engine.Run(0.2f);
        Assert.Equal(7, Vector3.Distance(Camera.position, Find("Player").transform.position), 0.01);
        Engine.Run(0.6f);
        GameObject[] shots = Object.FindObjectsOfType<GameObject>().Where(o => o.tag == "enemyBullet").ToArray();
        Assert.Equal(6, shots.Length);
        Assert.All(shots, shot => Assert.True(Facing(shot.transform, Find("Player").transform.position) > 0));
        Engine.Run(8);
        Assert.True(shots[0] == null);
    }

    [Fact]
    public void GameOverTurnsInTheTitleAndRetryButtonAndStopsTheMusic() {
        Load("02_main");
        Engine.Run(5.1f);
        mainParam.m_gameMode = 9;
        Engine.Run(1);
        Assert.InRange(Find("youHaveFailed").transform.eulerAngles.x, 40, 42);
        Assert.False(Playing("mainStageBgm"));
        Engine.Run(1);
        // Quaternion.x is the sine of half the angle for a turn about x alone: 90° gives about
        // 0.71 and 0° gives 0, so this means both texts have turned flat.
        foreach (string name in new[] { "youHaveFailed", "retry_button" }) Assert.Equal(0, Find(name).transform.rotation.x, 0.01);
    }

    [Fact]
    public void RetryGoesBackToTheTitle() {
        Load("02_main");
        // Retry sets mode -2 at once, and the title loads between 1.9 and 2.1 s, as after Start.
        Click("retry_button");
        Assert.Equal(-2, mainParam.m_gameMode);
        Engine.Run(1.9f);
        Assert.Equal("02_main", SceneManager.activeScene);
        Engine.Run(0.2f);
        Assert.Equal("01_title", SceneManager.activeScene);
    }

    [Fact]
    public void EndingShowsTheTextThenTheButtonWhichReturnsToTheTitle() {
        Load("04_badEnding");
        // The text's startFlg must flip between 2.9 and 3.1 s and the button's by 6.1 s; after the
        // click the title loads between 3.9 and 4.1 s.
        Engine.Run(2.9f);
        Assert.False(Find("Text_Fin").GetComponent<Animator>().GetBool("startFlg"));
        Engine.Run(0.2f);
        Assert.True(Find("Text_Fin").GetComponent<Animator>().GetBool("startFlg"));
        Assert.False(Find("FinButton").GetComponent<Animator>().GetBool("startFlg"));
        Engine.Run(3);
        Assert.True(Find("FinButton").GetComponent<Animator>().GetBool("startFlg"));
        Click("FinButton");
        Engine.Run(3.9f);
        Assert.Equal("04_badEnding", SceneManager.activeScene);
        Engine.Run(0.2f);
        Assert.Equal("01_title", SceneManager.activeScene);
    }
}
