using UnityEngine;

public class ending_TextFin : MonoBehaviour {
    Animator m_animator;

    // Use this for initialization
    void Start () {
        m_animator = GetComponent<Animator>();

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void showCtl() {
        // Needs a bool parameter "startFlg" in the Animator.
        m_animator.SetBool("startFlg", true);

    }

}
