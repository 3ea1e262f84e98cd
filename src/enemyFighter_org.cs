/*
 * Runs one enemy fighter, but only while mainParam.m_gameMode is 1. For the first three seconds
 * after Start it flies straight ahead. After that it closes on the player until 100 units away,
 * keeps turning toward them, and fires every three seconds from its enemy_bullet_point child. A
 * myBullet hit spawns an explosion, destroys the fighter and counts it as lost in mainParam.
 */
using UnityEngine;
using System.Collections;

public class enemyFighter_org : MonoBehaviour {

    public GameObject m_myExplosion;
    public GameObject m_myBullet;

    private float m_myExplosionLifeTime = 10f;

    private GameObject m_bullet_point;
    private GameObject m_player;
    private Transform m_myTransform;
    private float m_preTime;
    private float m_nowTime;

    private float m_attackRange = 100f;
    private float m_moveSpeed = 80f;
    private float m_atckInter = 3f;    //射撃間隔
    private float m_killBulletTime = 5f;   //バレットを削除するまでの時間

    /// <summary>
    /// Cleared permanently once the opening straight flight ends.
    /// </summary>
    private bool m_isLiftOff = true;    //向いている方向に飛ぶフラグ
    private float m_distanceToPlayer;

    void Start() {
        m_myTransform = transform; // オブジェクトのTransform
        m_player = GameObject.Find("Player");
        m_bullet_point = gameObject.transform.FindChild("enemy_bullet_point").gameObject;

        m_preTime = Time.time; // 時間計測
        StartCoroutine("CoRutineCtl");
    }

    #region ジョブ 一通り
    

    // GameMode管理
    IEnumerator CoRutineCtl() {

        while (true) {

            // In other modes the loop idles, but m_preTime keeps aging, so the fighter may fire as
            // soon as mode 1 returns.
            if (mainParam.m_gameMode == 1) {
            //ゲーム中

                m_nowTime = Time.time;

                // moveCtl and attackCtl run on alternate frames, and attackCtl uses the time read
                // before the yield.
                moveCtl();
                yield return null;

                attackCtl();
            }

            yield return null;
        }
    }

    void moveCtl() {
        // For example, a fighter spawned at t = 10 flies straight until t = 13 and then switches
        // to pursuit; the shot fired then resets m_preTime, but the cleared flag stops it flying
        // straight again.
        if (m_isLiftOff && m_nowTime - m_preTime <= m_atckInter) {
            m_myTransform.Translate(Vector3.forward * m_moveSpeed * Time.deltaTime);
        }
        else {
            m_isLiftOff = false;

            m_distanceToPlayer = Vector3.Distance(m_player.transform.position, m_myTransform.position);
            // It only moves while farther than m_attackRange, so it holds at about 100 units from
            // the player.
            if (m_attackRange < m_distanceToPlayer) {
                m_myTransform.position = Vector3.MoveTowards(m_myTransform.position, m_player.transform.position, m_moveSpeed * Time.deltaTime);
            }

            m_myTransform.rotation = Quaternion.Slerp(
                    m_myTransform.rotation
                    , Quaternion.LookRotation(m_player.transform.position - m_myTransform.position)
                    , 0.1f
                    );
        }
    }


    void attackCtl() {
        if (m_atckInter <= m_nowTime - m_preTime) {
            GameObject myBullet = Instantiate(
                m_myBullet
                , m_bullet_point.transform.position
                , m_myTransform.rotation);
            // Shots that hit nothing vanish after 5 seconds.
            Destroy(myBullet, m_killBulletTime); //xx.0秒前に削除

            m_preTime = Time.time;
        }
    }


    //--------------------------------------
    //当たった時
    //--------------------------------------
    void OnTriggerEnter(Collider col) {
        if (col.tag == "myBullet") {
            //爆発オブジェクト生成
            GameObject myExp = Instantiate(m_myExplosion, m_myTransform.position, m_myTransform.rotation);
            Destroy(myExp, m_myExplosionLifeTime);

            Destroy(gameObject);// 接触したら消える。
            // Raises the lost count, which the main UI subtracts from the created count.
            mainParam.m_nowLostEnemyShipNum++;
        }
    }
    #endregion
}
