/*
 * Ending-scene trigger. When the player enters, it waits three seconds, starts the message
 * animation, waits three more seconds, then starts the button animation; both components are found
 * by name in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ending : MonoBehaviour {
    GameObject m_Text_Fin;
    GameObject m_Button;

    ending_TextFin m_ins_MessageCtl;
    ending_ButtonFin m_ins_ButtonCtl;

    // Use this for initialization
    void Start () {

        //静的offにした後enableになる事はない
        m_Text_Fin = GameObject.Find("Text_Fin");
        m_Button = GameObject.Find("FinButton");

        m_ins_MessageCtl = m_Text_Fin.GetComponent<ending_TextFin>();
        m_ins_ButtonCtl = m_Button.GetComponent<ending_ButtonFin>();
    }
	
	// Update is called once per frame
	void Update () {
	
	}


    void OnTriggerEnter(Collider coll) {
        //接触しているものが、playerの場合
        if (coll.tag == "Player") {
            // Each entry by the player starts another copy of the sequence.
            StartCoroutine("col_showMsg");
        }
    }

    //--------------------------------------
    //接触した時に表示
    //--------------------------------------
    IEnumerator col_showMsg() {

        yield return new WaitForSeconds(3);
        m_ins_MessageCtl.showCtl();
        yield return new WaitForSeconds(3);
        m_ins_ButtonCtl.showCtl();

        yield break;
    }
}
