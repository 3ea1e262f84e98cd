/*
 * Drives the main stage. Start builds six tables of enemy spawn slots from mainParam distances,
 * caches canvas widgets by name, resets the shared mainParam state and starts CoRutineCtl. That
 * coroutine reads mainParam.m_gameMode each frame: mode 0 waits five seconds and moves to 1, mode
 * 1 spawns fighters on an interval, mode 2 spawns the boss once, and mode 9 flips in the game-over
 * widgets. Every iteration also refreshes the HP readout, the HP bar and the remaining-ship
 * counter. Other scripts write the HP and lost-ship counts in mainParam that this UI reads back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;

//----------------------
//主な役割　
//・メイン制御コルーチンの実行
//・メイン画面UI全般の制御
//----------------------

public class Siene02_00_mainCtl : MonoBehaviour {

    public GameObject m_enemy_ship_01;
    public GameObject m_enemy_boss;

    private float m_nowTime;
    private float m_preTime;

    private bool isExistBossShipFlg;
    private int m_ShowGameOverStatus;

    public float m_earthHP = 100;
    private GameObject m_earth;

    //----------------------
    //UI関連 依存度高
    //----------------------
    public Canvas m_canvas;

    /// <summary>
    /// Six tables, one per spawn formation; each row holds x, y, z and a used flag in column 3 (0
    /// free, 1 taken).
    /// </summary>
    private List<float[,]> m_enemyApplyPoint = new List<float[,]>();
    /// <summary>
    /// Starts at 3, so the first getApperPoint call advances it to 4 and uses applyPoint04.
    /// </summary>
    private int m_pre_enemyApplyPoint = 3;
    /// <summary>
    /// Degrees per second for the game-over flip.
    /// </summary>
    private float m_uiRotateValue = 50f;
    private float m_nowUiRotateValue = 90f;
    /// <summary>
    /// Bar width in pixels at 100 HP.
    /// </summary>
    private float m_LOE_barWidth = 500;

    private Text m_LOE_score1_UI_Text;
    private Text m_LOE_score2_UI_Text;

    private Image m_LOE_bar;
    private Text m_enemyShipRemainCnt_UI_Text;
    private Text m_GameOver_UI_Text;
    private Button m_reTry_UI_Button;

    private GUIStyle m_fontStyle;

    private float[] m_damageRGBAry = new float[3];

    private StringBuilder m_testSb = new StringBuilder();

    void Awake() {
        m_testSb.Append("■AWAKE/");
    }

    void Start() {
        m_testSb.Append("■START/");

        m_fontStyle = new GUIStyle();

        //------------------
        //敵艦の出現位置の設定　依存度高
        //------------------
        float[,] applyPoint00 = new float[,] { { mainParam.m_enemyStart_distance * -4, 0, mainParam.m_enemyStart_point, 0}, { mainParam.m_enemyStart_distance * -2f, 0, mainParam.m_enemyStart_point, 0}, { mainParam.m_enemyStart_distance * 0, 0, mainParam.m_enemyStart_point, 0}, { mainParam.m_enemyStart_distance * 2, 0, mainParam.m_enemyStart_point, 0}, { mainParam.m_enemyStart_distance * 4, 0, mainParam.m_enemyStart_point, 0} };
        // In every table the five rows step across the formation at -4, -2, 0, 2 and 4 times
        // m_enemyStart_distance. The other axis sits at m_enemyStart_point, at -2 times it in
        // tables 02 and 03, or at 2 times it in table 05. Tables 04 and 05 lie in the x–y plane
        // rather than x–z.
        float[,] applyPoint01 = new float[,] { { mainParam.m_enemyStart_point, 0, mainParam.m_enemyStart_distance * 4, 0}, { mainParam.m_enemyStart_point, 0, mainParam.m_enemyStart_distance * 2f, 0}, { mainParam.m_enemyStart_point, 0, mainParam.m_enemyStart_distance * 0, 0}, { mainParam.m_enemyStart_point, 0, mainParam.m_enemyStart_distance * -2f, 0}, { mainParam.m_enemyStart_point, 0, mainParam.m_enemyStart_distance * -4, 0} };
        float[,] applyPoint02 = new float[,] { { mainParam.m_enemyStart_distance * -4, 0, mainParam.m_enemyStart_point * -2, 0}, { mainParam.m_enemyStart_distance * -2f, 0, mainParam.m_enemyStart_point * -2, 0}, { mainParam.m_enemyStart_distance * 0, 0, mainParam.m_enemyStart_point * -2, 0}, { mainParam.m_enemyStart_distance * 2, 0, mainParam.m_enemyStart_point * -2, 0}, { mainParam.m_enemyStart_distance * 4, 0, mainParam.m_enemyStart_point * -2, 0} };
        float[,] applyPoint03 = new float[,] { { mainParam.m_enemyStart_point * -2, 0, mainParam.m_enemyStart_distance * 4, 0}, { mainParam.m_enemyStart_point * -2, 0, mainParam.m_enemyStart_distance * 2f, 0}, { mainParam.m_enemyStart_point * -2, 0, mainParam.m_enemyStart_distance * 0, 0}, { mainParam.m_enemyStart_point * -2, 0, mainParam.m_enemyStart_distance * -2f, 0}, { mainParam.m_enemyStart_point * -2, 0, mainParam.m_enemyStart_distance * -4, 0} };

        float[,] applyPoint04 = new float[,] { { mainParam.m_enemyStart_distance * -4, mainParam.m_enemyStart_point, 0, 0}, { mainParam.m_enemyStart_distance * -2f, mainParam.m_enemyStart_point, 0, 0}, { mainParam.m_enemyStart_distance * 0, mainParam.m_enemyStart_point, 0, 0}, { mainParam.m_enemyStart_distance * 2, mainParam.m_enemyStart_point, 0, 0}, { mainParam.m_enemyStart_distance * 4, mainParam.m_enemyStart_point, 0, 0} };
        float[,] applyPoint05 = new float[,] { { mainParam.m_enemyStart_distance * -4, mainParam.m_enemyStart_point * 2, 0, 0},{ mainParam.m_enemyStart_distance * -2f, mainParam.m_enemyStart_point * 2, 0, 0},{ mainParam.m_enemyStart_distance * 0, mainParam.m_enemyStart_point * 2, 0, 0},{ mainParam.m_enemyStart_distance * 2, mainParam.m_enemyStart_point * 2, 0, 0},{ mainParam.m_enemyStart_distance * 4, mainParam.m_enemyStart_point * 2, 0, 0}};

        // Clearing before adding keeps the list at exactly these six tables.
        m_enemyApplyPoint.Clear();
        m_enemyApplyPoint.Add(applyPoint00);
        m_enemyApplyPoint.Add(applyPoint01);
        m_enemyApplyPoint.Add(applyPoint02);
        m_enemyApplyPoint.Add(applyPoint03);
        m_enemyApplyPoint.Add(applyPoint04);
        m_enemyApplyPoint.Add(applyPoint05);
        //------------------
        //define
        //------------------

        m_earth = GameObject.Find("earth");

        // Only direct children of the canvas are searched, and names must match exactly; a widget
        // that isn't found leaves its field null, and ui_ctl uses these fields every frame.
        foreach (Transform ui_element in m_canvas.transform) {
            if (ui_element.name == "loe_score1") {
                m_LOE_score1_UI_Text = ui_element.gameObject.GetComponent<Text>();

            } else if (ui_element.name == "loe_score2") {
                m_LOE_score2_UI_Text = ui_element.gameObject.GetComponent<Text>();

            } else if (ui_element.name == "loe_bar") {
                m_LOE_bar = ui_element.gameObject.GetComponent<Image>();

            } else if (ui_element.name == "enemyShipRemainCnt") {
                m_enemyShipRemainCnt_UI_Text = ui_element.gameObject.GetComponent<Text>();

            } else if (ui_element.name == "youHaveFailed") {
                m_GameOver_UI_Text = ui_element.gameObject.GetComponent<Text>();

            } else if (ui_element.name == "retry_button") {
                m_reTry_UI_Button = ui_element.gameObject.GetComponent<Button>();
            }
        }

        //------------------
        //mainParam setteing 依存度高
        //------------------
        mainParam.m_gameMode = 0;
        m_enemyShipRemainCnt_UI_Text.text = string.Empty;
        // mainParam fields are static, so without these resets values such as HP and ship counts
        // would carry over from the previous run after a retry.
        mainParam.m_pre_gameMode = -2;
        mainParam.m_earthHP = 100;
        mainParam.m_isEarthAlive = true;
        mainParam.m_playerSpeedNow = 20;
        mainParam.FADE_TIME = 2;
        mainParam.m_nowCreateEnemyShipNum = 0;
        mainParam.m_nowLostEnemyShipNum = 0;

        //------------------
        //コルーチン起動
        //------------------
        StartCoroutine("CoRutineCtl");
    }


    /// <summary>
    /// メイン制御用CoRutine
    /// </summary>
    IEnumerator CoRutineCtl() {
        while (true) {
            // Modes without a case here, such as -1 or 4, only refresh the UI.
            switch (mainParam.m_gameMode) {
                case 0:     //1:stage------------------
                    // This suspends the whole loop for five seconds, so ui_ctl does not run during
                    // the opening wait.
                    yield return new WaitForSeconds(5);
                    mainParam.m_gameMode = 1;
                    break;

                case 1:     //2:stage------------------
                    // Called every frame; createEnemyShip itself enforces the ship cap and the
                    // spawn interval.
                    createEnemyShip();
                    break;


                case 2:     //3:stage------------------
                    createBossShip();
                    break;

                case 5:     //4:stage------------------
                    break;

                case 9:
                    showGameOverTitle();

                    break;
            }
            ui_ctl();
            yield return null;
        }
    }
    #region ジョブ 一通り
    private void showGameOverTitle() {
        // State 0 only advances, so the flip starts on the next frame. State 1 rotates until done.
        // State 2 and later do nothing, leaving the widgets where they stopped.
        switch (m_ShowGameOverStatus) {
            case 0:
                m_ShowGameOverStatus++;
                break;

            case 1:
                // A negative step: 50 degrees per second backwards around x, scaled by frame time.
                m_nowUiRotateValue = m_uiRotateValue * Time.deltaTime * -1f;
                m_GameOver_UI_Text.transform.Rotate(m_nowUiRotateValue, 0, 0);
                m_reTry_UI_Button.transform.Rotate(m_nowUiRotateValue, 0, 0);
                // This compares the quaternion's x component, not an Euler angle, so the flip ends
                // once that component reaches zero or below.
                if (m_GameOver_UI_Text.transform.rotation.x <= 0f) {
                    m_ShowGameOverStatus++;
                }
                break;
        }

    }


    /// <summary>
    /// Spawns at most one fighter per call, and only while fewer than MAX_ENEMYSHIP_NUM have been
    /// created and at least ENEMYSHIP_WARP_INTER seconds have passed since the last spawn.
    /// m_preTime starts at 0, so the first spawn waits until Time.time reaches that interval.
    /// </summary>
    private void createEnemyShip() {

        //敵艦隊出現
        if (mainParam.m_nowCreateEnemyShipNum < mainParam.MAX_ENEMYSHIP_NUM) {

            m_nowTime = Time.time;
            if (mainParam.ENEMYSHIP_WARP_INTER <= m_nowTime - m_preTime) {
                Vector3 nextEnemyShipApperPoint = getApperPoint();

                //敵艦の位置が取れない場合は作成しない
                if ((nextEnemyShipApperPoint.x != 0) || (nextEnemyShipApperPoint.y != 0) || (nextEnemyShipApperPoint.z != 0)) {
                    GameObject enemyShipObj = Instantiate(m_enemy_ship_01, nextEnemyShipApperPoint, Quaternion.identity);
                    // Slerp with t = 1 returns the target rotation, so the fighter simply faces
                    // the earth.
                    enemyShipObj.transform.rotation = Quaternion.Slerp(enemyShipObj.transform.rotation, Quaternion.LookRotation(m_earth.transform.position - enemyShipObj.transform.position), 1);
                    mainParam.m_nowCreateEnemyShipNum++;
                    m_preTime = Time.time;
                }
            }
        }
    }

    //----------------------
    //ボス艦をだす
    //----------------------
    private void createBossShip() {
        // The flag limits this component to one boss however many frames mode 2 lasts.
        if (!isExistBossShipFlg) {
            //空白地帯に出現 
            Instantiate(m_enemy_boss, new Vector3(10, 180, 920), Quaternion.identity);
            isExistBossShipFlg = true;
        }
    }




    //------------------
    //(private)敵艦の出現位置
    //------------------
    private Vector3 getApperPoint() {
        Vector3 nextApperPoint = new Vector3(0, 0, 0);
        m_pre_enemyApplyPoint++;
        if (m_enemyApplyPoint.Count <= m_pre_enemyApplyPoint) {
            m_pre_enemyApplyPoint = 0;
        }

        int applyNum1 = m_pre_enemyApplyPoint;
        // Integer Random.Range excludes its maximum, so with six tables this yields rows 0 to 4,
        // matching the five rows in each table.
        int applyPoint = Random.Range(0, m_enemyApplyPoint.Count - 1);
        if (m_enemyApplyPoint[applyNum1][(applyPoint), 3] == 0) {
            float apperPoint_x = m_enemyApplyPoint[applyNum1][(applyPoint), 0];
            float apperPoint_y = m_enemyApplyPoint[applyNum1][(applyPoint), 1];
            float apperPoint_z = m_enemyApplyPoint[applyNum1][(applyPoint), 2];
            m_enemyApplyPoint[applyNum1][(applyPoint), 3] = 1;

            nextApperPoint = new Vector3(apperPoint_x, apperPoint_y, apperPoint_z);
        }
        return nextApperPoint;
    }
    #endregion


    //-------------------------------
    //(private) UI制御
    //-------------------------------
    private void ui_ctl() {
        // The integer part; for example, 87.5 HP shows "87".
        m_LOE_score1_UI_Text.text = System.Math.Truncate(mainParam.m_earthHP).ToString();
        // A fraction of 0.5 becomes "0.5" and is padded to "0.50", and a fraction of 0 becomes
        // "0000". Padding keeps Substring(2, 2) from running past the end of a one-digit fraction.
        string score2Str = (mainParam.m_earthHP % 1d).ToString().PadRight(4, '0');
        // With 87.5 HP, Substring(2, 2) gives "50", so this label reads ".50 %".
        m_LOE_score2_UI_Text.text = "." + score2Str.Substring(2, 2) + " %";

        // Width scales linearly with HP: 87.5 HP gives 500 × 0.875 = 437.5 pixels, with the height
        // fixed at 20.
        m_LOE_bar.rectTransform.sizeDelta = new Vector2(m_LOE_barWidth * (mainParam.m_earthHP / 100), 20);

        // Ships still alive are those created minus those lost, zero-padded to three digits; for
        // example, 12 − 5 shows "× 007".
        m_enemyShipRemainCnt_UI_Text.text = "× " + (mainParam.m_nowCreateEnemyShipNum - mainParam.m_nowLostEnemyShipNum).ToString().PadLeft(3, '0');

    }
}
