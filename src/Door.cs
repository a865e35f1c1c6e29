/*
 * Opens a door once every enemy in requiredEnemies has been deactivated. Each frame Update asks
 * RoomCleared. On the first clear it fires a one-shot delegate that tells the RespawnPointManager
 * to spawn a respawn point. It then sets the animator's roomCleared flag and disables the door
 * collider so the player can pass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Door : MonoBehaviour
{
    public List<Enemy> requiredEnemies = new List<Enemy>();
    private Animator animator;
    private Collider2D doorColl;

    private Action spawnTreeDelegate;

    void OnEnable()
    {
        spawnTreeDelegate += Spawntree;
    }
    void OnDisable()
    {
        spawnTreeDelegate -= Spawntree;
    }
    void Start()
    {
        animator = GetComponentInChildren<Animator>();
        doorColl = GetComponent<Collider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (RoomCleared())
        {
            // RoomCleared keeps returning true after the clear, because its list is then empty and
            // 0 >= 0. Nulling the delegate after one call keeps the respawn point from being
            // requested every frame.
            if (spawnTreeDelegate != null)
            {
                spawnTreeDelegate();
                spawnTreeDelegate -= Spawntree;
                spawnTreeDelegate = null;

            }
            animator.SetBool("roomCleared", true);
            doorColl.enabled = false;
        }
    }
    void Spawntree()
    {
        FindAnyObjectByType<RespawnPointManager>().spawnRespawnPoint = true;
    }
    bool RoomCleared()
    {
        int inactiveCount = 0;
        for (int i = 0; i < requiredEnemies.Count; i++)
        {
            if (!requiredEnemies[i].gameObject.activeSelf)
            {
                inactiveCount += 1;
            }
        }
        // When every listed enemy is inactive, their objects are destroyed and the list is
        // cleared. A door with an empty list counts as cleared on its first frame.
        if (inactiveCount >= requiredEnemies.Count)
        {
            foreach (Enemy enemy in requiredEnemies)
            {
                Destroy(enemy.gameObject);
                
            }
            requiredEnemies.Clear();
            return true;
        }

        return false;
    }
}
