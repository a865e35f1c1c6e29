/*
 * Decides whether a detection cone catches the player. Each frame a 5-unit ray toward the player
 * on the detection layer sets canDetectPlayer only when the first hit is tagged Player. On a
 * trigger entry with a clear line, it flags the animator, stops a moving parent and the player,
 * and starts a routine. That routine respawns the player after two seconds and restores control
 * 2.5 seconds later.
 */
using System.Collections;
using UnityEngine;

public class EnemyDetectionBox : MonoBehaviour
{
    private Transform _playerTransform;
    [SerializeField]
    private LayerMask detectionLayer;
    [SerializeField]
    private bool canDetectPlayer = false;
    bool playerInSight = false;
    private Animator animator;
    private Enemy _enemyInstance;
    bool playOnce = true;

    private void Awake()
    {
        _playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        _enemyInstance = GetComponentInParent<Enemy>();
        animator = GetComponentInParent<Animator>();

    }
    private void Update()
    {
        RaycastHit2D hit = Physics2D.Raycast(this.transform.position, _playerTransform.position - transform.position, 5f, detectionLayer);
        Debug.DrawRay(this.transform.position, _playerTransform.position - this.transform.position, Color.red);
        // If the player is more than 5 units away, or another collider on the layer is closer
        // along the ray, the hit is not the player and detection turns off.
        if (hit.collider != null && hit.collider.gameObject.tag == "Player")
        {
            canDetectPlayer = true;
        }
        else
        {
            canDetectPlayer = false;
            playOnce = true;
        }
    }
    /// <summary>
    /// Sight is checked only on entry. A player who enters while hidden and then comes into view is
    /// not caught until they leave and re-enter.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && canDetectPlayer)
        {
            Debug.Log("EnemyShouldBedetected and respawn");
            StartCoroutine(CoughtRoutine());
            animator?.SetBool("detected", true);
            transform.GetComponentInParent<EnemyThatCanMove>()?.DisableMove();
            WwiseManager.SoundManagerInstance.PlayerDetected?.Post(this.gameObject);
            collision.GetComponentInParent<PlayerController>().StopMove();
            FindAnyObjectByType<PlayerController>().StopMove();
            playOnce = false;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            animator?.SetBool("detected", false);
        }

    }
    IEnumerator CoughtRoutine()
    {
        yield return new WaitForSeconds(2);
        // The respawn is skipped without error if no RespawnManager exists, but control is still
        // restored afterwards.
        FindFirstObjectByType<RespawnManager>()?.RespawnPlayer();
        Debug.Log("WouldRespawn");
        yield return new WaitForSeconds(2.5f);
        FindFirstObjectByType<PlayerController>().canAct = true;


    }
}
