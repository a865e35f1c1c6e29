/*
 * Holds the current respawn checkpoint and resets enemies. Start finds the player through its
 * PlayerSound component and caches every DroneEnemy, ProbeEnemy and MoveEnemy present at that
 * moment. ResetEnemies later calls each one's reset method, so enemies created after Start are not
 * included.
 */
using System.Collections.Generic;
using UnityEngine;

public class RespawnManager : MonoBehaviour
{

    GameObject playerref;
    public Transform lastCheckpoint;

    List<DroneEnemy> droneEnemyList = new List<DroneEnemy>();
    List<ProbeEnemy> probeEnemyList = new List<ProbeEnemy>();
    List<MoveEnemy> moveEnemyList = new List<MoveEnemy>();


    // Start is called before the first frame update
    void Start()
    {
   
        playerref = FindAnyObjectByType<PlayerSound>().gameObject;


        droneEnemyList.AddRange(FindObjectsOfType<DroneEnemy>());
        probeEnemyList.AddRange(FindObjectsOfType<ProbeEnemy>());
        moveEnemyList.AddRange(FindObjectsOfType<MoveEnemy>());

    } 

    // Update is called once per frame
   void Update()
   {

   }

    public void RespawnPlayer()
    {
        // Only starts the vignette animation; this method does not move the player.
        VingetteFade();

        Debug.Log("Vignette");
    }
    public void ResetEnemies()
    {
        foreach (var enemy in droneEnemyList)
        {
            // Unity's null check also skips enemies destroyed since Start.
            if (enemy != null)
            {
                enemy.ResetMovingEnemy();
            }
        }
        foreach (var enemy in probeEnemyList)
        {
            if (enemy != null)
            {
                enemy.Reset();
            }
        }
        foreach (var enemy in moveEnemyList)
        {
            if (enemy != null)
            {
                enemy.ResetMovingEnemy();
            }
        }




        Debug.Log("Enemies Reset");
    }

    void VingetteFade()
    {
        GetComponent<Animator>().Play("VignetteFadeIn");
    }

    void MovePlayerToCheckpoint()
    {
        Debug.Log("Player Reset");
        // Moves the player's parent to the checkpoint's x and y, with z forced to 0.
        playerref.transform.parent.transform.position = new Vector3(lastCheckpoint.position.x, lastCheckpoint.position.y, 0);
        FindFirstObjectByType<PlayerController>().canAct = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            Debug.Log("SetNewcheckpoint");
            // This writes into the referenced Transform, so the checkpoint object itself is moved
            // to the player.
            lastCheckpoint.position = collision.transform.position;
        }
    }


}
