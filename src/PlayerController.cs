/*
 * Drives a 2D platformer character. FixedUpdate reads the horizontal axis into moveHorrizontal and
 * sets horizontal velocity. Update reuses that value for facing and movement, and also handles
 * ground checks, jumping, ceiling climbing, and aiming and throwing a gear. Both loops run only
 * while canAct is true, so StopMove freezes the player until canAct is set again. Animator states
 * and Wwise sound events are fired alongside each physics change.
 */
using UnityEngine;
using System.Diagnostics;

public class PlayerController : MonoBehaviour
{
    [Header("Ob der Spieler can Sachen machen")]
    public bool canAct = true;
    public Rigidbody2D rb;
    public float moveSpeed;
    public float moveSpeedMax;
    public LayerMask climbableMask;
    public LayerMask groundLayer;
    [Range(0f, 1f)] public float slowModifier;

    private void OnValidate()
    {
        // Snaps the inspector value to one decimal place, e.g. 0.37 becomes 3.7, rounds to 4, and
        // ends as 0.4.
        slowModifier = Mathf.Round(slowModifier * 10f) / 10f;
    }
    Animator animator;
    public bool isClimbingCeiling = false;
    public bool stoppedClimbing = false;
    public bool isGrounded;
    public bool wasInAir;
    public float jumpCooldown;
    public bool canClimbAgain = true;
    public bool canVent = true;
    public GameObject throwArea;
    public Transform orbitPoint;
    public float orbitDistance = 1f;
    public bool canThrowGear;
    public GameObject gear; 
    public GameObject playerBody;
    void Start()
    {
       
        rb = GetComponent<Rigidbody2D>();
        // Keeps the inspector speed as the reference that landing restores moveSpeed to.
        moveSpeedMax = moveSpeed;
        animator = GetComponentInChildren<Animator>();
    }
    private void Update()
    {
        if (canAct)
        {
            // The cooldown counts up in seconds and is capped at 1.5. A jump needs at least 0.7,
            // then resets it to 0.
            jumpCooldown += Time.deltaTime;
            if (jumpCooldown > 1.5f)
            {
                jumpCooldown = 1.5f;
            }
            // Positive input mirrors the body with an x scale of -1. Zero input keeps the last
            // facing.
            if (moveHorrizontal > 0)
            {
                playerBody.transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            if (moveHorrizontal < 0)
            {
                playerBody.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            // The ray starts at the body centre and reaches half the first child collider's height
            // plus 0.5, so ground up to 0.5 units below the feet counts as grounded.
            RaycastHit2D hitUnder = Physics2D.Raycast(rb.transform.position, Vector2.down, rb.GetComponentInChildren<Collider2D>().bounds.extents.y + 0.5f, groundLayer);
            if (hitUnder)
            {
                canClimbAgain = true;
                isGrounded = true;
                animator.SetBool("isGrounded", true);
                if (wasInAir) animator.SetTrigger("landed");
                stoppedClimbing = false;
                moveSpeed = moveSpeedMax;

            }
            else
            {
                animator.SetBool("isGrounded", false);
                if (!isClimbingCeiling)
                {
                    if (rb.linearVelocity.y <= 0)
                    {
                        animator.Play("JumpFall");
                    }
                    if (rb.linearVelocity.y > 0)
                    {
                        animator.Play("JumpRise");
                    }
                }
                isGrounded = false;
                wasInAir = true;
            }

            // wasInAir is still set on the first grounded frame, so the landed trigger above and
            // this impact sound and animation fire once per landing.
            if (isGrounded == true && wasInAir)
            {
                wasInAir = false;
                WwiseManager.SoundManagerInstance.FallImpact?.Post(gameObject);
                UnityEngine.Debug.Log("Anim play");
                animator.Play("JumpImpact");
            }

            if (Input.GetKeyDown(KeyCode.Space) && isGrounded == true && jumpCooldown >= 0.7f)
            {
                WwiseManager.SoundManagerInstance.Jump?.Post(gameObject);
                // Uses the default Force mode. The current horizontal velocity is passed as the x
                // force, with 800 upward.
                rb.AddForce(new Vector2(rb.linearVelocity.x, 800f));
                animator.Play("JumpOff");
                jumpCooldown = 0f;
            }

            if (Input.GetKeyUp(KeyCode.Space))
            {
                // Releasing Space while rising keeps 20% of the upward speed (e.g. 10 becomes 2),
                // giving a shorter hop.
                if (rb.linearVelocity.y > 0)
                {
                    rb.linearVelocity = new Vector2(rb.linearVelocity.x, rb.linearVelocity.y * 0.2f);
                }
            }
            RaycastHit2D hitAbove = Physics2D.Raycast(rb.transform.position, Vector2.up, 1f, climbableMask);

            // A grab starts only on the frame Space is pressed with a climbable surface within 1
            // unit above. canClimbAgain is reset only on the ground, so there is one grab per
            // airborne stretch.
            if (hitAbove && Input.GetKeyDown(KeyCode.Space) && canClimbAgain)
            {
                if (Input.GetKey(KeyCode.Space))
                {
                    isClimbingCeiling = true;
                    canClimbAgain = false;
                }


                if (Input.GetKeyDown(KeyCode.Space))
                {
                    WwiseManager.SoundManagerInstance.GrabCeiling?.Post(gameObject);
                }
            }
            // Letting go of Space or losing the ceiling above ends the climb on that frame.
            if (!Input.GetKey(KeyCode.Space) || !hitAbove)
            {
                isClimbingCeiling = false;
            }

            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0f;
            // The direction runs from the player to the cursor. The throw area sits orbitDistance
            // along it around orbitPoint, rotated to match, e.g. 90 degrees with the cursor
            // straight above.
            Vector2 throwDirection = (mousePos - transform.position).normalized;
            throwArea.transform.position = new Vector2(orbitPoint.transform.position.x + throwDirection.x * orbitDistance, orbitPoint.transform.position.y + throwDirection.y * orbitDistance);
            
            float angle = Mathf.Atan2(throwDirection.y, throwDirection.x) * Mathf.Rad2Deg;
            throwArea.transform.rotation = Quaternion.Euler(0, 0, angle);

            // This class only clears canThrowGear, so each further throw needs it set true from
            // elsewhere.
            if (canThrowGear && Input.GetMouseButtonDown(0))
            {
                animator.Play("Throw");
                WwiseManager.SoundManagerInstance.ThrowGear?.Post(gameObject);
                Instantiate(gear, throwArea.transform.position, Quaternion.identity);
                canThrowGear = false;
            }

            // Exactly one branch runs each frame. Negative gravity holds the player against the
            // ceiling, and both branches rewrite horizontal velocity scaled by slowModifier,
            // overriding FixedUpdate's unscaled value.
            if (isClimbingCeiling)
            {
                rb.gravityScale = -1f;
                rb.linearVelocityX = moveHorrizontal * moveSpeed * slowModifier;
                stoppedClimbing = true;
                animator.SetBool("isClimbing", true);
            }
            else if (isClimbingCeiling == false || stoppedClimbing == true)
            {
                rb.gravityScale = 4f;
                rb.linearVelocityX = moveHorrizontal * moveSpeed * slowModifier;
                animator.SetBool("isClimbing", false);
            }
        }
    }

    float moveHorrizontal;
    void FixedUpdate()
    {
        if (canAct)
        {
            moveHorrizontal = Input.GetAxis("Horizontal");
            rb.linearVelocityX = moveHorrizontal * moveSpeed;
            if (moveHorrizontal != 0)
            {
                animator.SetBool("isRunning", true);
            }
            else
            {
                animator.SetBool("isRunning", false);
            }
        }
    }

    /// <summary>
    /// Clears the stored input as well as the velocity, so no leftover axis value drives facing or
    /// speed once canAct is false.
    /// </summary>
    public void StopMove()
    {
        rb.linearVelocity = Vector2.zero;
        moveHorrizontal = 0f;
        canAct = false;
        animator.SetBool("isRunning", false);
        animator.Play("Idle");
    }
}
