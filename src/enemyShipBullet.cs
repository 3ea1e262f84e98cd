/*
 * Moves forward at 100 units per second. On touching any trigger it leaves an explosion for five
 * seconds and destroys itself.
 */
using UnityEngine;

public class enemyShipBullet : MonoBehaviour {

    public GameObject m_myExplosion;
    private Transform m_myTransform;
    private float m_speed;

    void Start() {
        m_speed = 100f;
        m_myTransform = transform;
    }

    void Update() {
        m_myTransform.Translate(Vector3.forward * m_speed * Time.deltaTime);
    }

    void OnTriggerEnter(Collider col) {

        GameObject enemyShipBLT_hit = Instantiate(
            m_myExplosion
            , m_myTransform.position
            , m_myTransform.rotation
            );

        Destroy(enemyShipBLT_hit, 5f);

        Destroy(gameObject);

    }
}
