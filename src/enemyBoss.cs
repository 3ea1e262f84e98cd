/*
 * Runs the boss. On Start it faces the earth and collects its direct children tagged
 * bossFire_point as gun positions. Its coroutine copies the main camera's status each frame: 2
 * keeps the boss idle during the intro, 0 switches it to attacking, and 3 marks it broken and ends
 * the coroutine. While attacking, it fires a volley toward the player from every gun at a fixed
 * interval.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class enemyBoss : MonoBehaviour {

    public GameObject m_myExplosion;
    public GameObject m_myBullet;

    private GameObject m_earth;
    private camera_script m_ins_camera_script;
    private GameObject m_player;
    private float m_distanceToPlayer;
    private Transform m_myTransform;
    private float m_preTime;
    private float m_nowTime;

    private List<GameObject> m_firePointList;

    private float m_killBulletTime = 8f;   //バレットを削除するまでの時間
    private float m_atckInter = 0.5f;  //射撃間隔


    /// <summary>
    /// STATUS_FIRST and STATUS_BREAK equal the camera status numbers they are copied from.
    /// </summary>
    private const int STATUS_NORMAL = 1;
    public const int STATUS_FIRST = 2;
    public const int STATUS_BREAK = 3;
    /// <summary>
    /// Starts at 0, which matches no case, so the boss does nothing until a camera status of 2 or 0
    /// has been read.
    /// </summary>
    public int m_myStatus;

    void Start() {
        m_preTime = Time.time; // 時間計測
        m_earth = GameObject.Find("earth");
        m_player = GameObject.Find("Player");
        GameObject cameraObj = GameObject.Find("Main Camera");
        m_ins_camera_script = cameraObj.GetComponent<camera_script>();
        m_myTransform = transform; // 自身のTransformを入れる
        m_myTransform.LookAt(m_earth.transform);


        //------------------
        //バレットの発射場所一覧をセットする処理
        //------------------
        m_firePointList = new List<GameObject>();
        // Only immediate children are scanned; fire points nested deeper are not collected.
        foreach (Transform child in transform) {
            if (child.tag == "bossFire_point") {
                m_firePointList.Add(child.gameObject);
            }
        }

        StartCoroutine("CoRutineCtl");
    }

    #region ジョブ 一通り
    // GameMode管理
    IEnumerator CoRutineCtl() {

        while (true) {

            // A camera status of 1 matches no case, so the previous boss status stays.
            switch (m_ins_camera_script.m_myStatus) {
                case STATUS_FIRST:
                    m_myStatus = STATUS_FIRST;
                    break;

                case 0:
                    m_myStatus = STATUS_NORMAL;
                    break;

                case STATUS_BREAK:
                    m_myStatus = STATUS_BREAK;
                    // Ends the coroutine for good, so the boss never attacks again.
                    yield break;
            }
            switch (m_myStatus) {
                case STATUS_FIRST:
                    break;


                case STATUS_NORMAL:
                    attackCtl();
                    break;

                case STATUS_BREAK:
                    break;
            }

            yield return null;
        }
    }



    void attackCtl() {

        m_nowTime = Time.time;
        // At most one volley every 0.5 s; if the intro took longer, the first volley comes on the
        // first normal frame.
        if (m_atckInter <= m_nowTime - m_preTime) {

            //複数の射出口を持っているので、それぞれのポイントから発射させる
            foreach (GameObject firePoint in m_firePointList) {
                if (m_player != null) {

                    //面倒なのでポイント方向を向かせる
                    firePoint.transform.rotation = 
                        Quaternion.Slerp(firePoint.transform.rotation
                            , Quaternion.LookRotation(m_player.transform.position - firePoint.transform.position)
                            , Random.Range(0.01f,1f)
                            );

                    GameObject myBullet = Instantiate(
                        m_myBullet
                        , firePoint.transform.position
                        , firePoint.transform.rotation
                        );
                    // Bullets that hit nothing are removed after 8 seconds.
                    Destroy(myBullet, m_killBulletTime); //xx.0秒前に削除
                }
            }
            // The timer resets even when the player is gone and nothing was fired.
            m_preTime = Time.time;
        }
    }
    #endregion
}
