/*
 * Gives the player gear at a pickup point. While a Player-tagged collider is inside the trigger,
 * each E press enables gear throwing on the PlayerController found at Start. It also spawns one of
 * every prefab in dropList here. Leaving hides the prompt and the highlight.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponSpawner : MonoBehaviour
{
    public List<GameObject> dropList = new List<GameObject> ();
    public bool canSpawn;

    GameObject playergameobject;
    PlayerController playerController;
    Renderer ren;

    void Start()
    {
        ren = GetComponent<Renderer>();
        playergameobject = gameObject;
        playerController = FindAnyObjectByType<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && canSpawn)
        {
            playerController.canThrowGear = true;
            // Repeated presses spawn the whole list again each time.
            for(int x = 0; x < dropList.Count; x++)
            {
                Instantiate(dropList[x], transform.position, Quaternion.identity);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // Shared material, so the highlight changes on every renderer using it.
            ren.sharedMaterial.SetFloat("_alphaValue", 1);
            canSpawn = true;
            GameObject.FindGameObjectWithTag("E").GetComponent<Animator>().Play("EUp");
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            ren.sharedMaterial.SetFloat("_alphaValue", 0);
            GameObject.FindGameObjectWithTag("E").GetComponent<Animator>().Play("EDown");
            canSpawn = false;
        }
    }
}
