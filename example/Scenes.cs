// Part of the start: stands in for the engine's scene files. Each scene holds just the objects that the
// scripts find, are wired to or copy; art (models, explosions) is a plain empty object.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Each builder runs from SceneManager.Finish at the end of a frame, after the old scene's unkept
/// roots are removed; scripts added here get Start only on the next frame, by which time every
/// field assigned below is set.
/// </summary>
public static class Scenes {
    public static void Register() {
        SceneManager.Register("01_title", Title);
        SceneManager.Register("02_main", Stage);
        SceneManager.Register("04_badEnding", BadEnding);
    }

    /// <summary>
    /// The new object joins the live list at once, so Find and the frame loop see it; the parent is
    /// set after creation and the world position is kept, so a child made at the origin under the
    /// camera at (0, 10, -100) gets local position (0, -10, 100).
    /// </summary>
    static GameObject Make(string name, Transform parent = null, string tag = "Untagged") {
        GameObject made = new GameObject(name) { tag = tag };
        made.transform.parent = parent;
        return made;
    }

    /// <summary>
    /// AddComponent on a live object runs a script's Awake at once, before the caller assigns any
    /// field on the returned component, so wired fields are visible from Start on but not in Awake.
    /// </summary>
    static T Add<T>(string name, Transform parent) where T : Component => Make(name, parent).AddComponent<T>();

    static void Title() {
        Canvas canvas = Add<Canvas>("Canvas", null);
        Add<Text>("Panel_Title", canvas.transform).text = "Title";
        Text start = Add<Text>("StartButton", canvas.transform);
        start.text = "Start";
        Text config = Add<Text>("Panel_config", canvas.transform);
        config.text = "Controls";
        Add<Dropdown>("Dropdown", config.transform).options.AddRange(new[] { "Type A", "Type B" });

        Siene01_01_ui title = Make("Siene01_01_ui").AddComponent<Siene01_01_ui>();
        title.m_canvas = canvas;
        title.m_titleBgm = Add<AudioSource>("titleBgm", title.transform);
        title.m_se_pushButton = Add<AudioSource>("se_pushButton", title.transform);
        title.m_se_player = Add<AudioSource>("se_player", title.transform);
        start.gameObject.AddComponent<Button>().onClick.AddListener(title.pushStartButton);
    }

    static void Stage() {
        Canvas canvas = Add<Canvas>("Canvas", null);
        Add<Text>("loe_score1", canvas.transform);
        Add<Text>("loe_score2", canvas.transform);
        Add<Image>("loe_bar", canvas.transform);
        Add<Text>("enemyShipRemainCnt", canvas.transform);
        Text failed = Add<Text>("youHaveFailed", canvas.transform);
        failed.text = "You have failed";
        failed.transform.rotation = Quaternion.Euler(90, 0, 0);
        Text retry = Add<Text>("retry_button", canvas.transform);
        retry.text = "Retry";
        retry.transform.rotation = Quaternion.Euler(90, 0, 0);
        // The receiver is evaluated before the argument, so the Button goes on first and the retry
        // script second, both on retry_button, whose click then calls reTryCtl.
        retry.gameObject.AddComponent<Button>().onClick.AddListener(retry.gameObject.AddComponent<Siene02_01_ui>().reTryCtl);

        GameObject earth = Make("earth");
        earth.AddComponent<SphereCollider>().radius = 50;
        earth.AddComponent<earthCtl>();
        // Inside Earth's collider, so shots aimed at the player hit Earth.
        GameObject player = Make("Player", null, "Player");
        player.AddComponent<SphereCollider>();
        player.transform.position = new Vector3(0, 0, -40);

        // Prefabs never enter the live list, so they are not found, updated or collided; this one
        // explosion is handed to the fighter, its shot and the boss, and each Instantiate copy
        // keeps the name the tests Find.
        GameObject explosion = GameObject.Prefab("explosion");
        GameObject shot = Prefab("enemyShipBullet", "enemyShipBullet", 0.5f);
        shot.AddComponent<enemyShipBullet>().m_myExplosion = explosion;
        GameObject fighter = Prefab("enemy_ship", "enemy_ship", 3);
        enemyFighter_org fighterCtl = fighter.AddComponent<enemyFighter_org>();
        fighterCtl.m_myBullet = shot;
        fighterCtl.m_myExplosion = explosion;
        // The position is set while the fighter prefab still sits at the origin unturned, so after
        // parenting the point lies 5 ahead on the fighter's local z, and every fighter copy gets
        // its own copy of it.
        GameObject bulletPoint = GameObject.Prefab("enemy_bullet_point");
        bulletPoint.transform.position = new Vector3(0, 0, 5);
        bulletPoint.transform.parent = fighter.transform;

        GameObject bossShot = Prefab("enemyBullet", "enemyBullet", 0.5f);
        bossShot.AddComponent<enemyBullet>();
        GameObject boss = GameObject.Prefab("boss_ship");
        boss.tag = "boss_ship";
        enemyBoss bossCtl = boss.AddComponent<enemyBoss>();
        bossCtl.m_myBullet = bossShot;
        bossCtl.m_myExplosion = explosion;
        // The x values for i = 0, 1, 2 are -20, 0 and 20; with the boss prefab at the origin these
        // world positions become the points' local ones.
        for (int i = 0; i < 3; i++) {
            GameObject firePoint = GameObject.Prefab("bossFire_point");
            firePoint.tag = "bossFire_point";
            firePoint.transform.position = new Vector3(i * 20 - 20, 0, 30);
            firePoint.transform.parent = boss.transform;
        }

        GameObject camera = Make("Main Camera");
        camera.transform.position = new Vector3(0, 10, -100);
        // The stage script gets the two enemy prefabs, not live ships, so any ship or boss the
        // tests reach through FindWithTag is a copy.
        Siene02_00_mainCtl stage = camera.AddComponent<Siene02_00_mainCtl>();
        stage.m_canvas = canvas;
        stage.m_enemy_ship_01 = fighter;
        stage.m_enemy_boss = boss;
        camera.AddComponent<camera_script>().audioSource_mainStage = Add<AudioSource>("mainStageBgm", camera.transform);
    }

    static GameObject Prefab(string name, string tag, float radius) {
        GameObject prefab = GameObject.Prefab(name);
        prefab.tag = tag;
        prefab.AddComponent<SphereCollider>().radius = radius;
        return prefab;
    }

    static void BadEnding() {
        // The ending collider (radius 5) and the Player made last (radius 0.5) both sit at the
        // origin, 0 apart and so within 5.5, so the first frame after the build calls the ending
        // script's OnTriggerEnter.
        Make("ending").AddComponent<SphereCollider>().radius = 5;
        GameObject.Find("ending").AddComponent<ending>();
        GameObject text = Make("Text_Fin");
        text.AddComponent<Animator>();
        text.AddComponent<ending_TextFin>();
        GameObject button = Make("FinButton");
        button.AddComponent<Animator>();
        button.AddComponent<Button>().onClick.AddListener(button.AddComponent<ending_ButtonFin>().pushButtonEvt);
        // Meets the trigger as the scene opens.
        Make("Player", null, "Player").AddComponent<SphereCollider>();
    }
}
