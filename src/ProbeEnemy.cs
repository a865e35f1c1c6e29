/*
 * A stationary enemy that mirrors its vision cone and can be killed with Q. An endless coroutine
 * flips the detection box's X scale between -1 and 1 over three seconds every eight seconds and
 * posts a rotate sound each time. Trigger enter stores the player and arms canKill. GetKilled
 * freezes the player and hides that sprite for the clip's length, then deactivates the probe.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class ProbeEnemy : Enemy
{
    private bool canKill = false;

    private Animator animator;
    private PlayerController player;
    private SpriteRenderer sr;
    [SerializeField]
    private GameObject Particle;
    [SerializeField]
    private Transform particleSpawn;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        StartCoroutine(MoveVisionCone());
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log(canKill);
        if (Input.GetKeyDown(KeyCode.Q) && canKill)
        {
            Debug.Log("ShouldKill");
            StartCoroutine(GetKilled());
            // The kill sound is posted here, on the frame the coroutine starts, not inside
            // GetKilled.
            WwiseManager.SoundManagerInstance.KillStationary?.Post(this.gameObject);
        }
    }
    public IEnumerator GetKilled()
    {
        canKill = false;

        animator.Play("Death");
        player.canAct = false;
        sr.enabled = false;


        // One frame lets the animator enter Death before its length is read.
        yield return null;
        var clipLength = animator.GetCurrentAnimatorStateInfo(0).length;
        yield return new WaitForSeconds(0.4f);
        Instantiate(Particle, particleSpawn.position, Quaternion.identity);
        // Example: a 1.2-second clip spawns particles at 0.4 s and restores control 0.8 s later.
        yield return new WaitForSeconds(clipLength - 0.4f);
        player.canAct = true;

        sr.enabled = true;
        gameObject.SetActive(false);
    }
    IEnumerator MoveVisionCone()
    {
        bool isLeft = true;
        while (true)
        {
            yield return new WaitForSeconds(8);
            if (isLeft)
            {
                // A negative X scale mirrors the cone across the probe instead of rotating it.
                detectionBox.transform.DOScaleX(-1, 3).SetEase(Ease.InOutQuart);
                isLeft = false;
            }
            else
            {

                detectionBox.transform.DOScaleX(1, 3).SetEase(Ease.InOutQuart);
                isLeft = true;
            }
            WwiseManager.SoundManagerInstance.ProbeRotate?.Post(this.gameObject);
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
