/*
 * Adds horizontal patrolling to Enemy. Subclasses call Move from their physics step and start
 * ChangeDirection when they sense a wall. canMove gates the velocity and sets how fast the tilt
 * turns. ResetMovingEnemy restores the starting state: heading left, moving and unflipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyThatCanMove : Enemy
{
    public bool canMove = true;

    public Vector2  rayDirection;
    public float moveDirection = -1;
    private void Start()
    {
        transform.position = _respawnPoint;
    }

    protected void Update()
    {
        // The body leans 6 degrees against its heading, so moveDirection -1 gives +6 on Z. It
        // turns at 20 degrees per second while moving and 4 while stopped.
        Quaternion targetTilt = Quaternion.Euler(0, 0, 6 * (-moveDirection));
        
        if (canMove)
        {
            transform.localRotation = Quaternion.RotateTowards(transform.localRotation,targetTilt,20*Time.deltaTime);

        }
        else if (!canMove)
        {           
                transform.localRotation= Quaternion.RotateTowards(transform.localRotation, targetTilt, 4 * Time.deltaTime);
           
        }
    }
    public void Move(float direction,float moveSpeed)
    {
        if(canMove)
        {
            rb.linearVelocity = new Vector2(direction * moveSpeed, rb.linearVelocity.y);

        }
    }

    /// <summary>
    /// A turn takes 1.5 seconds. Direction and ray flip and velocity zeroes at once, the sprite
    /// flips at 0.75 s, and movement resumes at the end. Scale y and z are forced to 1.
    /// </summary>
    public IEnumerator ChangeDirection()
    {
        canMove = false;
        moveDirection *= -1;
        rayDirection = Vector2.right * moveDirection;
        rb.linearVelocity = Vector3.zero;
        yield return new WaitForSeconds(.75f);
        transform.localScale = new Vector3(transform.localScale.x * -1, 1, 1);
        yield return new WaitForSeconds(.75f);

        canMove = true;
    }
    public void ResetMovingEnemy()
    {
        transform.position = _respawnPoint;

        moveDirection = -1;
        rayDirection = -Vector2.right;
        canMove = true;
        transform.localScale = new Vector3(1, 1, 1);
    }
    public void DisableMove()
    {
        canMove = false;
        rb.linearVelocity = Vector3.zero;
    }
}
