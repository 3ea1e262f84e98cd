/*
 * Moves straight ahead along its own forward axis at 150 units per second; its trigger handler
 * does nothing.
 */
using UnityEngine;

class enemyBullet : MonoBehaviour {
    private Transform m_myTransform;
    private float m_speed = 150f;

    void Start() {

    }

    void Update() {
        transform.Translate(Vector3.forward * m_speed * Time.deltaTime);
    }

    //--------------------------------------
    //バレットがエネミーに衝突した場合
    //--------------------------------------
    void OnTriggerEnter(Collider col) {

        //なし
    }
}
