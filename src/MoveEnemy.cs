/*
 * A ground patrol enemy that casts its wall ray from its own position and posts a sound on each
 * turn. Entering its trigger stores the player and arms the Q kill. GetKilled stops the enemy and
 * plays one death animation. It hides the player's sprite and freezes the player until the clip
 * ends, then deactivates the enemy.
 */
using System.Collections;
using UnityEngine;

public class MoveEnemy : EnemyThatCanMove
{

    private bool canKill = false;
    [SerializeField]
    private LayerMask detectionLayer;
    [SerializeField]
    private float moveSpeed;
    [SerializeField]
    private float rayDistance = 1f;
    private Animator animator;
    private PlayerController player;
    private SpriteRenderer sr;
    [SerializeField]
    private GameObject particles;
    [SerializeField]
    private Transform particleSpawn;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        rayDirection = -transform.right;
        WwiseManager.SoundManagerInstance.Drive?.Post(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // Only this Update runs, so the tilt from EnemyThatCanMove needs this call.
        base.Update();
        Debug.Log(canKill);
        if (Input.GetKeyDown(KeyCode.Q) && canKill)
        {
            StartCoroutine(GetKilled());


        }
    }
    public IEnumerator GetKilled()
    {
        canKill = false;
        // canMove may still be true, so zeroing the speed makes Move in FixedUpdate hold
        // horizontal velocity at zero during the death.
        moveSpeed = 0;
        WwiseManager.SoundManagerInstance.KillDriver?.Post(this.gameObject);
        animator.Play("Death2");
        player.canAct = false;
        sr.enabled = false;


        // One frame lets the animator switch to Death2 before its length is read.
        yield return null;
        var clipLength = animator.GetCurrentAnimatorStateInfo(0).length;
        yield return new WaitForSeconds(0.3f);
        Instantiate(particles, particleSpawn.position, Quaternion.identity);
        // Example: a 1.0-second clip spawns particles at 0.3 s and returns control at 1.0 s.
        yield return new WaitForSeconds(clipLength - 0.3f);
        player.canAct = true;

        sr.enabled = true;
        gameObject.SetActive(false);
    }

    private void FixedUpdate()
    {
        if (canMove)
        {
            RaycastHit2D wallHitInfo = Physics2D.Raycast(transform.position, rayDirection, rayDistance, detectionLayer);
            Debug.DrawRay(transform.position, rayDirection * rayDistance, Color.red);
            if (wallHitInfo.collider != null)
            {
                Debug.Log("Changin direction");
                StartCoroutine(ChangeDirection());
                // The turn sound plays on the step the wall is hit. ChangeDirection's canMove
                // reset prevents repeats until the turn finishes.
                WwiseManager.SoundManagerInstance.DriveChangeDirection?.Post(this.gameObject);
            }

            Move(moveDirection, moveSpeed);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Debug.Log("Player can Assasinate");
            this.player = collision.GetComponentInParent<PlayerController>();
            this.sr = collision.GetComponent<SpriteRenderer>();
            canKill = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            canKill = false;
        }
    }
}
