/*
 * Runs the title screen. Start looks up the title panel, the start button and the config panel by
 * name, then starts the title music. Pressing start stores the dropdown's selected index in a
 * static field, which other scenes can read through getControlerValue. It also swaps the music for
 * sound effects and starts a coroutine that tips the three UI objects back around the x axis while
 * the fade to the main scene runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Siene01_01_ui : MonoBehaviour {

    /// <summary>
    /// Degrees per second; an upright panel reaches the 90-degree limit in 90 / 50 = 1.8 seconds.
    /// </summary>
    private const float UI_ROTATE_VALUE_PER_SEC = 50;
    public static int ms_controlValue = 0;

    public AudioSource m_titleBgm;

    public AudioSource m_se_pushButton;
    public AudioSource m_se_player;

    public Canvas m_canvas;

    GameObject m_titlePanel;
    GameObject m_startButton;
    GameObject m_ConfigPanel;
    Dropdown m_configDropDown;
    float m_nowUiRotateValue = 0;



    public static int getControlerValue() {
        return ms_controlValue;
    }

    void Start() {
        m_titlePanel = GameObject.Find("Panel_Title");
        m_startButton = GameObject.Find("StartButton");
        m_ConfigPanel = GameObject.Find("Panel_config");
        m_configDropDown = m_ConfigPanel.GetComponentInChildren<Dropdown>();

        m_titleBgm.Play();
    }

    //----------------------
    //外部から呼び出し
    //----------------------
    public void pushStartButton() {
        // The field is static, so the chosen index outlives this scene.
        ms_controlValue = m_configDropDown.value;

        m_se_pushButton.Play();
        m_titleBgm.Stop();
        m_se_player.Play();


        StartCoroutine("direct_startTitle");
        // The title turns away while the screen fades out, then the stage loads.
        FadeManager.Instance.LoadLevel("02_main", mainParam.FADE_TIME);
    }

    IEnumerator direct_startTitle() {
        while (true) {
            // The current angle is read back from the title panel each frame and this frame's step
            // is added, so the button and config panel follow the panel's angle.
            m_nowUiRotateValue = m_titlePanel.transform.eulerAngles.x + UI_ROTATE_VALUE_PER_SEC * Time.deltaTime;
            if (90 <= m_nowUiRotateValue) {
                m_nowUiRotateValue = 90;
            }
            m_titlePanel.transform.rotation = Quaternion.Euler(m_nowUiRotateValue, 0, 0);
            m_startButton.transform.rotation = Quaternion.Euler(m_nowUiRotateValue, 0, 0);
            m_ConfigPanel.transform.rotation = Quaternion.Euler(m_nowUiRotateValue, 0, 0);
            // Once the angle is clamped at 90 this branch repeats every frame, so from the second
            // such frame m_pre_gameMode also becomes -1.
            if (90 <= m_nowUiRotateValue) {
                //特に意味はないが、復帰の時にナンバーを合わせ易い為リセット
                mainParam.m_pre_gameMode = mainParam.m_gameMode;
                mainParam.m_gameMode = -1;
            }
            yield return null;
        }
    }
}
