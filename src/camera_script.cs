/*
 * Runs the main-stage camera from one coroutine that turns mainParam.m_gameMode into a camera
 * status each frame. Status 0 follows the player. Statuses 1 and 2 each launch a one-off intro
 * coroutine, a fly-by of the first enemy fighter or of the boss, which drives the camera until it
 * sets the status back to 0. Player shooting stays disabled from Start until the fighter intro
 * ends. The public status is also read by enemyBoss, which holds fire while it is 2 and attacks
 * while it is 0.
 */
using UnityEngine;
using System.Collections;

public class camera_script : MonoBehaviour {
    private Siene02_00_mainCtl m_ins_Siene02_00_mainCtl;

    private GameObject m_player;
    private GameObject m_earth;

    private Transform m_myTransform;
    private float m_moveSpeed;
    /// <summary>
    /// Follow distance: chasePlayer stops closing in inside it, and both intros end this far behind
    /// the player.
    /// </summary>
    private float m_distanceToPlayer = 7.0f;
    /// <summary>
    /// How far the fighter intro backs the camera away from the first enemy.
    /// </summary>
    private float m_distansToEnemyShip = 300f;

    /// <summary>
    /// 0 follow, 1 fighter intro, 2 boss intro.
    /// </summary>
    public int m_myStatus;
    private GameObject m_firstEnemyShipObj;

    public AudioSource audioSource_mainStage;

    void Start() {
        m_ins_Siene02_00_mainCtl = GetComponent<Siene02_00_mainCtl>();
        m_myTransform = transform; // カメラの位置を入れる
        m_player = GameObject.Find("Player");
        m_earth = GameObject.Find("earth");

        m_myStatus = 0;
        // Stays false until showEnemyShip finishes.
        mainParam.isEnabledMyShoot = false;

        StartCoroutine("getModeToStatus");

        audioSource_mainStage.Play();
    }


    #region ジョブ 一通り
    /// <summary>
    /// ゲームモードに応じたカメラ状態の制御
    /// </summary>
    IEnumerator getModeToStatus() {

        //1回だけ呼ぶ為のフラグ
        bool isShowEnemyShip = false;
        // Each flag is set when its intro starts. A mode 1 or 2 that lasts many frames therefore
        // starts its intro only once, and does not pull the status back after the intro resets it
        // to 0.
        bool isShowBossShip = false;


        while (true) {

            // Modes other than 0, 1, 2 and 9 leave m_myStatus as it was.
            switch (mainParam.m_gameMode) {
                case 0:
                    m_myStatus = 0;
                    break;

                case 1:
                    //生成と同時に、flgを閉じる
                    if (!isShowEnemyShip) {
                        m_myStatus = 1;
                    }
                    break;

                case 2:
                    if (!isShowBossShip) {
                        m_myStatus = 2;
                    }
                    break;

                case 9:
                    // Called on every frame that mode 9 lasts.
                    audioSource_mainStage.Stop();
                    break;
            }


            // While the status is 1 or 2, nothing here moves the camera; the running intro
            // coroutine does.
            switch (m_myStatus) {
                case 0: //通常
                    chasePlayer();
                    break;

                case 1:
                    //生成と同時に、flgを閉じる
                    if (!isShowEnemyShip) {
                        isShowEnemyShip = true;
                        StartCoroutine("showEnemyShip");
                    }
                    break;

                case 2:
                    if (!isShowBossShip) {
                        isShowBossShip = true;
                        StartCoroutine("showBoss");
                    }
                    break;
            }
            yield return null;
        }
    }

    //--------------------------------------
    //プレーヤー追跡
    //--------------------------------------
    private void chasePlayer() {
        // Does nothing once the player object is gone, since destroyed Unity objects compare equal
        // to null.
        if (m_player != null) {
            // Matches the player's current speed from mainParam, so the gap stays roughly
            // constant.
            m_moveSpeed = mainParam.m_playerSpeedNow;

            float distance = Vector3.Distance(m_player.transform.position, m_myTransform.position);
            if (distance > m_distanceToPlayer) {
                m_myTransform.position = Vector3.MoveTowards(
                    m_myTransform.position
                    , m_player.transform.position
                    , m_moveSpeed * Time.deltaTime);
            }
            // A fixed 0.1 step per frame, so the turn rate depends on frame rate; it also runs
            // while the camera is already within range.
            transform.rotation = Quaternion.Slerp(
                    transform.rotation
                    , Quaternion.LookRotation(m_player.transform.position - transform.position)
                    , 0.1f);
        }
    }


    //--------------------------------------
    //ステージ開始時 敵機紹介
    //--------------------------------------
    IEnumerator showEnemyShip() {
        float startCameraActionTime = 0f;

        // Polls each frame until a fighter tagged enemy_ship exists, because mode 1 begins before
        // the first spawn interval has passed.
        while (true) {
            if (m_firstEnemyShipObj == null) {
                m_firstEnemyShipObj = GameObject.FindWithTag("enemy_ship");
            } else {
                break;
            }
            yield return null;
        }

        //カメラを指定位置に飛ばす
        m_myTransform.position = new Vector3(m_firstEnemyShipObj.transform.position.x, m_firstEnemyShipObj.transform.position.y, m_firstEnemyShipObj.transform.position.z);
        // The camera is placed on the ship and turned to face it; the translate then backs it 300
        // units along that view, leaving the ship straight ahead.
        m_myTransform.LookAt(m_firstEnemyShipObj.transform);
        m_myTransform.Translate(Vector3.back * m_distansToEnemyShip);


        // One frame passes before the timed part starts.
        yield return null;

        //アクションスタート
        startCameraActionTime = Time.time;
        // For 4 seconds the camera turns toward the ship by deltaTime of the remaining angle per
        // frame (about 1/60 at 60 fps), keeping it in view as it moves.
        while (true) {
            //相手の目前に張り付く
            m_myTransform.rotation = Quaternion.Slerp(
                m_myTransform.rotation
                , Quaternion.LookRotation(m_firstEnemyShipObj.transform.position - m_myTransform.position)
                , 1 * Time.deltaTime);

            //次のカメラ演出に切り替え
            if (4f < Time.time - startCameraActionTime) {
                break;
            }
            yield return null;
        }

        startCameraActionTime = Time.time;
        // Another 4 seconds, turning toward the earth at half that rate.
        while (true) {
            //地球の方向を向く
            m_myTransform.rotation = Quaternion.Slerp(
                m_myTransform.rotation
                , Quaternion.LookRotation(m_earth.transform.position - m_myTransform.position)
                , 0.5f * Time.deltaTime);

            //次のカメラ演出に切り替え
            if (4f < Time.time - startCameraActionTime) {
                break;
            }
            yield return null;
        }

        //カメラを指定位置に飛ばす
        m_myTransform.position = new Vector3(m_player.transform.position.x, m_player.transform.position.y, m_player.transform.position.z);
        // Snaps back to 7 units behind the player, the distance chasePlayer keeps.
        m_myTransform.LookAt(m_player.transform);
        m_myTransform.Translate(Vector3.back * m_distanceToPlayer);

        // Hands control back to chasePlayer, and only now lets the player shoot.
        m_myStatus = 0;
        mainParam.isEnabledMyShoot = true;

        yield break;
    }


    //--------------------------------------
    //ボス出現時 ボス紹介
    //--------------------------------------
    IEnumerator showBoss() {
        float startCameraActionTime = 0f;

        //ボスShip探索
        GameObject bossShipObj = null;
        // Waits for an object tagged boss_ship to appear.
        while (true) {
            if (bossShipObj == null) {
                bossShipObj = GameObject.FindWithTag("boss_ship");
            } else {
                break;
            }
            yield return null;
        }

        startCameraActionTime = Time.time;
        //カメラを指定位置に飛ばす
        m_myTransform.position = new Vector3(0, 44, 578);

        // First shot: from a fixed point, drift left at 5 units per second for 4 seconds while
        // tracking the boss.
        while (true) {
            //自分の左に移動しながらカメラを回転させる
            m_myTransform.Translate(Vector3.left * 5 * Time.deltaTime);
            m_myTransform.LookAt(bossShipObj.transform);

            //次のカメラ演出に切り替え
            if (4f < Time.time - startCameraActionTime) {
                break;
            }
            yield return null;
        }

        startCameraActionTime = Time.time;
        //カメラを指定位置に飛ばす
        m_myTransform.position = new Vector3(1, 190, 865);

        // Second shot: from a point close to the boss spawn, drifting twice as fast.
        while (true) {
            //自分の左に移動しながらカメラを回転させる
            m_myTransform.Translate(Vector3.left * 10 * Time.deltaTime);
            m_myTransform.LookAt(bossShipObj.transform);

            //次のカメラ演出に切り替え
            if (4f < Time.time - startCameraActionTime) {
                break;
            }
            yield return null;
        }

        //カメラを指定位置に飛ばす
        m_myTransform.position = new Vector3(m_player.transform.position.x, m_player.transform.position.y, m_player.transform.position.z);
        m_myTransform.LookAt(m_player.transform);
        m_myTransform.Translate(Vector3.back * m_distanceToPlayer);

        // Status 0 also tells enemyBoss to start attacking.
        m_myStatus = 0;

        yield break;
    }
    #endregion
}
