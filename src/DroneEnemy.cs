/*
 * A patrolling enemy that turns around when a ray from its pivot hits the detection layer. The
 * player can kill it by pressing Q while inside its trigger. Trigger enter stores the player and
 * the sprite renderer of the colliding object and arms canKill, and trigger exit disarms it.
 * GetKilled picks a death animation by whether the player stands above or below the pivot. It
 * freezes the player and hides that sprite until the clip ends, then deactivates the drone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A patrolling drone that the player can take down with Q while inside its trigger.
/// </summary>
public class DroneEnemy : EnemyThatCanMove
{
    private bool canKill = false;
    [SerializeField]
    private LayerMask detectionLayer;
    [SerializeField]
    private float moveSpeed;
    [SerializeField]
    private float rayDistance = 1f;
    [SerializeField]
    private GameObject pivot;
    private Animator animator;
    private PlayerController player;
    private SpriteRenderer sr;
    [SerializeField]
    private Transform particleSpawn;
    [SerializeField]
    private GameObject particle;
    [SerializeField]
    private GameObject particle2;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        WwiseManager.SoundManagerInstance.DroneProp?.Post(this.gameObject);
        rb = GetComponent<Rigidbody2D>();
        rayDirection = -transform.right;
    }

    // Update is called once per frame
    void Update()
    {
        // Unity calls only this Update, so the tilt from EnemyThatCanMove runs only through this
        // explicit call.
        base.Update();
        Debug.Log(canKill);
        if (Input.GetKeyDown(KeyCode.Q) && canKill)
        {
            Debug.Log("ShouldKill");
            StartCoroutine(GetKilled());
        }
    }
    public IEnumerator GetKilled()
    {
        // Clearing canKill first stops a second Q press from starting another kill while this one
        // plays.
        canKill = false;

        if (player.gameObject.transform.position.y > pivot.transform.position.y)
        {
            animator.Play("DeathUp");
            WwiseManager.SoundManagerInstance.KillDroneTop?.Post(this.gameObject);
        }
        else
        {
            animator.Play("DeathDown");
            WwiseManager.SoundManagerInstance.KillDroneBot?.Post(this.gameObject);
        }
        player.canAct = false;
        sr.enabled = false;


        // Waiting one frame lets the animator enter the state started by Play, so the reported
        // length is the death clip's and not the previous state's.
        yield return null;
        var clipLength = animator.GetCurrentAnimatorStateInfo(0).length;
        yield return new WaitForSeconds(0.4f);
        Instantiate(particle, particleSpawn.position, Quaternion.identity);
        // Example: a 1.2-second clip spawns particles at 0.4 s and waits 0.8 s more, so control
        // returns as the clip ends.
        yield return new WaitForSeconds(clipLength - 0.4f);
        player.canAct = true;

        sr.enabled = true;
        gameObject.SetActive(false);
    }

    private void FixedUpdate()
    {
        if (canMove)
        {
            RaycastHit2D wallHitInfo = Physics2D.Raycast(pivot.transform.position, rayDirection, rayDistance, detectionLayer);
            Debug.DrawRay(pivot.transform.position, rayDirection * rayDistance, Color.red);
            if (wallHitInfo.collider != null)
            {
                Debug.Log("Changing direction");
                // ChangeDirection sets canMove false at once. That stops both this ray check and
                // Move on later steps until the turn completes.
                StartCoroutine(ChangeDirection());
                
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
