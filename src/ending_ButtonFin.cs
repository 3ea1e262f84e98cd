using UnityEngine;

//----------------------
//メッセージを表示する際は、この子図が静的offになっている事が前提
//----------------------
public class ending_ButtonFin : MonoBehaviour {
    Animator m_animator;

    // Use this for initialization
    void Start () {
        m_animator = GetComponent<Animator>();

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void showCtl() {
        // The Animator must define a bool "startFlg"; it drives the reveal.
        m_animator.SetBool("startFlg", true);

    }

    //--------------------------------------
    //ボタンが押された場合のイベント
    //--------------------------------------
    public void pushButtonEvt() {
        // Returns to the title with a 4-second fade.
        FadeManager.Instance.LoadLevel("01_title", 4);
    }

}
