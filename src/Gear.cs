/*
 * A thrown gear that flies toward the mouse cursor, bounces off walls and deactivates the first
 * enemy it touches. Start aims the gear's right axis at the cursor's world position. Each frame
 * Update circle-casts one frame's travel ahead and either reflects off a wall or moves forward.
 * The gear is destroyed once it exceeds maxBounces.
 */
using UnityEngine;

public class Gear : MonoBehaviour
{
    public float speed = 10f;
    public float detectionRadius = 0.5f;
    public LayerMask wallLayer;
    public LayerMask enemyLayer;
    public int maxBounces = 5;
    private Vector2 currentDirection;
    public int currentBounces = 0;
    [SerializeField]
     private GameObject particles;

    void Start()
    {
        Vector3 mouseWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mouseWorld.z = 0f; 

        currentDirection = (mouseWorld - transform.position).normalized;
        transform .right = currentDirection;
        

    }
    void Update()
    {
        float moveDist = speed * Time.deltaTime;

        RaycastHit2D hit = Physics2D.CircleCast(transform.position, detectionRadius, currentDirection, moveDist, wallLayer);

        if (hit.collider != null)
        {
            HandleBounce(hit);
        }
        else
        {
            // Translate works in local space, so Vector3.right follows the transform.right that
            // was set to currentDirection.
            transform.Translate(Vector3.right * moveDist);
        }
        // The test is strict, so with maxBounces 5 the gear survives five bounces and is destroyed
        // on the sixth.
        if (currentBounces > maxBounces)
        {
            Destroy(gameObject);
        }
    }

    void HandleBounce(RaycastHit2D hit)
    {
        currentBounces+=1;
        WwiseManager.SoundManagerInstance.GearBounce?.Post(this.gameObject);
        currentDirection =Vector2.Reflect(currentDirection,hit.normal).normalized;
        transform.right = currentDirection;
        if (particles)
        {
            Instantiate(particles, hit.point, Quaternion.LookRotation(Vector3.forward, hit.normal));
        }



        // Placing the centre one radius plus 0.01 off the surface along the normal keeps the next
        // cast from starting inside the wall.
        transform.position = hit.point + hit.normal * (detectionRadius + 0.01f);

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Shifting 1 by the layer index tests that layer's bit against the enemyLayer mask.
        if((1<<collision.gameObject.layer & enemyLayer) != 0)
        {
            collision.gameObject.SetActive(false);
            WwiseManager.SoundManagerInstance.KillGear?.Post(this.gameObject);
            Destroy(gameObject);
            
        }
    }
}
