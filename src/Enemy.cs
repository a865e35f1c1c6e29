/*
 * Base for all enemies. Awake records the spawn position and caches the detection collider on the
 * first child and the light on that child's first child, so every enemy object needs that
 * hierarchy.
 */
using System.Collections;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public Collider2D detectionBox;

    public GameObject detectionLight;

    public Vector2 _respawnPoint;

    public Rigidbody2D rb;
    private void Awake()
    {
        _respawnPoint = transform.position;
        detectionBox = transform.GetChild(0).GetComponent<Collider2D>();
        detectionLight = transform.GetChild(0).GetChild(0).gameObject;
    }
    public void Reset()
    {
        StartCoroutine(ResetStationaryEnemy());
    }
    IEnumerator ResetStationaryEnemy()
    {
        // Returns the enemy to the position recorded in Awake.
        transform.position = _respawnPoint;
        yield return null;
    }
}
