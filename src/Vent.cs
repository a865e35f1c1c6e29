/*
 * Teleports the player between paired vents. Entering the trigger arms the vent, shows the E
 * prompt and raises the highlight alpha. Pressing E then plays this vent's animation. If the
 * player may act, it also moves the player's parent to the target vent and plays that vent's
 * animation.
 */
using UnityEngine;

public class Vent : MonoBehaviour
{
    [Header("Which Vent this teleports too")]
    public Vent teleportToVent;
    bool canTeleport;

    GameObject playergameObject;
    PlayerController playerScript;

    Animator anim;

    [SerializeField] Renderer canTeleportShader;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();

        // Until a player enters, the stored object is this vent itself.
        playergameObject = gameObject;
        playerScript = GetComponent<PlayerController>();
        // sharedMaterial changes the material shared by every renderer using it, not just this
        // one.
        canTeleportShader.sharedMaterial.SetFloat("_alphaValue", 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E) && canTeleport)
        {
            playerScript = playergameObject.GetComponentInParent<PlayerController>();
            Debug.Log(playerScript.ToString());
            anim.Play("Vent");
            if (playerScript != null && playerScript.canAct == true)
            {
                WwiseManager.SoundManagerInstance.EnterVent?.Post(this.gameObject);
                // Moves the parent of the collider that entered, not the collider itself.
                playergameObject.transform.parent.position = teleportToVent.transform.position;
                teleportToVent.anim.Play("Vent");
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            canTeleport = true;
            playergameObject = collision.gameObject; 

            GameObject.FindGameObjectWithTag("E").GetComponent<Animator>().Play("EUp");
            canTeleportShader.sharedMaterial.SetFloat("_alphaValue", 1);
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        { 
            GameObject.FindGameObjectWithTag("E").GetComponent<Animator>().Play("EDown");
            canTeleport = false;
            playergameObject = collision.gameObject;
            canTeleportShader.sharedMaterial.SetFloat("_alphaValue", 0);
        } 
    }
}
