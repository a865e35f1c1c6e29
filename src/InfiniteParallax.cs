/*
 * Moves background sprites at a fraction of the camera's horizontal motion and keeps each one
 * tiled without end. Start records each layer's starting x and sprite width and makes one sibling
 * copy. LateUpdate then places the layer and puts the copy one width away on the camera's side.
 * When the camera has run past the layer, LateUpdate shifts the layer's base x by one width, so
 * the pair leapfrog.
 */
using UnityEngine;

public class InfiniteParallax : MonoBehaviour
{
    [System.Serializable]
    public class ParallaxLayer
    {
        public Transform layer;
        [Range(0f, 1f)]
        public float parallaxStrength = 0.5f; // 1 = moves with camera, 0 = static
        [HideInInspector] public float width;
        [HideInInspector] public float startPosX;
        [HideInInspector] public Transform clone;
    }

    [Header("References")]
    [SerializeField] private Transform cam;
    [SerializeField] private ParallaxLayer[] layers;

    void Start()
    {
        if (cam == null) cam = Camera.main.transform;

        foreach (var l in layers)
        {
            if (l.layer == null) continue;

            l.startPosX = l.layer.position.x;
            SpriteRenderer sr = l.layer.GetComponent<SpriteRenderer>();
            // Width comes from the SpriteRenderer's world bounds, so it already includes scale;
            // both the copy offset and the wrap step use it.
            l.width = sr.bounds.size.x;

            // Create the clone for infinite backgrounds
            GameObject cloneObj = Instantiate(l.layer.gameObject, l.layer.parent);
            l.clone = cloneObj.transform;
            Destroy(cloneObj.GetComponent<InfiniteParallax>()); // prevent clone from running this script
        }
    }

    void LateUpdate()
    {
        foreach (var l in layers)
        {
            if (l.layer == null) continue;

            float camX = cam.position.x;
            // Example: strength 0.5, width 20, start 0, camera x 41. The layer sits at 20.5, the
            // unfollowed part 20.5 exceeds 20, so start becomes 20 and next frame the layer is at
            // 40.5.
            float unfollowedDist = camX * (1 - l.parallaxStrength);
            float distMoved = camX * l.parallaxStrength;

            l.layer.position = new Vector3(l.startPosX + distMoved, cam.position.y, l.layer.position.z);

            // Ensure clone is positioned correctly for seamless infinite scroll
            float cloneOffset = cam.position.x > l.layer.position.x ? l.width : -l.width;
            l.clone.position = new Vector3(l.layer.position.x + cloneOffset, l.layer.position.y, l.layer.position.z);

            if (unfollowedDist > l.startPosX + l.width)
            {
                l.startPosX += l.width;
            }
            else if (unfollowedDist < l.startPosX - l.width)
            {
                l.startPosX -= l.width;
            }
        }
    }
}
