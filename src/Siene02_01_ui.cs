/*
 * Retry handler: marks game mode -2, then fades back to the title scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class Siene02_01_ui : MonoBehaviour {

    //リトライボタンが押された
    public void reTryCtl() {
        mainParam.m_gameMode = -2;
        FadeManager.Instance.LoadLevel("01_title", mainParam.FADE_TIME);
    }
}
