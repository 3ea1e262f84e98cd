using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

//----------------------
//主な役割　
//・フェードアウト → シーン切り替え → フェードイン
//----------------------
public class FadeManager : MonoBehaviour {

    private static FadeManager ms_instance;

    private float m_fadeAlpha = 0;
    private bool m_isFading = false;

    /// <summary>
    /// One for the whole run, made on first use and kept across scene loads.
    /// </summary>
    public static FadeManager Instance {
        get {
            if (ms_instance == null) {
                GameObject obj = new GameObject("FadeManager");
                DontDestroyOnLoad(obj);
                ms_instance = obj.AddComponent<FadeManager>();
            }
            return ms_instance;
        }
    }

    void OnGUI() {
        if (m_isFading) {
            GUI.color = new Color(0, 0, 0, m_fadeAlpha);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
        }
    }

    //----------------------
    //外部から呼び出し
    //----------------------
    public void LoadLevel(string scene, float interval) {
        // A call while a fade runs is ignored.
        if (!m_isFading) {
            StartCoroutine(TransScene(scene, interval));
        }
    }

    /// <summary>
    /// Darkens over interval seconds, loads the scene, then brightens over interval seconds.
    /// </summary>
    IEnumerator TransScene(string scene, float interval) {
        m_isFading = true;
        float time = 0;
        while (time <= interval) {
            m_fadeAlpha = time / interval;
            time += Time.deltaTime;
            yield return null;
        }

        SceneManager.LoadScene(scene);

        time = 0;
        while (time <= interval) {
            m_fadeAlpha = 1 - time / interval;
            time += Time.deltaTime;
            yield return null;
        }
        m_isFading = false;
    }
}
