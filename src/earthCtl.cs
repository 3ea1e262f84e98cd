/*
 * Spins the earth slowly each frame and takes damage from enemy ship bullets. At zero HP it marks
 * the earth dead, sets game mode 4 and fades to the bad-ending scene.
 */
using UnityEngine;

public class earthCtl : MonoBehaviour {

    public GameObject m_myExplosion;

    private Transform m_myTransform;
    void Start() {
        m_myTransform = transform; // 自身のTransformを入れる

    }

    void Update() {
        m_myTransform.Rotate(0.2f * Time.deltaTime, -2f * Time.deltaTime, 0);
    }

    void OnTriggerEnter(Collider col) {
        //接触しているものが、敵艦の弾の場合
        if (col.tag == "enemyShipBullet") {
            // Random.Range(0, 1000) returns 0–999, so hitDamage is 1.0 to 1.0999, and each hit
            // removes 2.0 to about 2.2 HP.
            float hitDamage = 1 + float.Parse((Random.Range(0, 1000) * 0.0001).ToString());

            mainParam.m_earthHP = mainParam.m_earthHP - (hitDamage * 2);
            if (mainParam.m_earthHP <= 0) {
                mainParam.m_isEarthAlive = false;
                mainParam.m_gameMode = 4;
                FadeManager.Instance.LoadLevel("04_badEnding", 2);
            }
        }
    }

}
