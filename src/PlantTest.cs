/*
 * Spawns a burst of plants around this object when E is pressed. It first places one tree straight
 * below, then makes a number of placement attempts per ring at random points between two radii.
 * Each attempt casts down for a floor, then up for a ceiling, and snaps the hit to the ground
 * tile's edge. Spots that overlap an obstacle are skipped. It then picks a prefab by the ring's
 * size setting and grows it from zero scale with a DOTween tween.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Tilemaps;

/// <summary>
/// Per-ring tuning; spawnCount counts attempts, not plants, since missed casts and blocked spots
/// spawn nothing.
/// </summary>
[System.Serializable]
public class RingSettings
{
    [Header("Spawn")]
    public int spawnCount = 10;

    [Header("Radius")]
    public float minRadius = 1.5f;
    public float maxRadius = 3f;

    [Header("Scale")]
    public float minScale = 0.7f;
    public float maxScale = 1.2f;

    [Header("Collision")]
    public float blockRadius = 0.16f;

    [Header("Plant Size For This Ring")]
    public PlantSize plantSize = PlantSize.Random;
}

public class PlantTest : MonoBehaviour
{
    public float verticalSearchRange = 5f; // How high/low to look for ground

    [Header("Dependencies")]
    public Tilemap tilemap; // Drag your Ground Tilemap here

    [Header("Prefabs")]
    public GameObject bigPlantPrefab;
    public GameObject mediumPlantPrefab;
    public GameObject smallPlantPrefab;
    public GameObject centerTreePrefab;

    [Header("Ground & Collision")]
    public LayerMask groundLayer;
    public LayerMask obstacleLayer;

    [Header("Surface Alignment")]
    [Tooltip("Small nudge to ensure the plant is 'in front' of the tile")]
    public float surfaceOffset = 0.05f;

    [Header("Tweening")]
    public float growDuration = 0.4f;
    public Ease growEase = Ease.OutBack;

    [Header("Ring Settings")]
    public RingSettings[] rings;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            TriggerNatureBurst();
        }
    }

    public void TriggerNatureBurst()
    {
        SpawnCenterTree();

        foreach (var ring in rings)
        {
            for (int i = 0; i < ring.spawnCount; i++)
            {
                TrySpawnPlantInRing(transform.position, ring);
            }
        }
    }

    void SpawnCenterTree()
    {
        if (!centerTreePrefab) return;

        // Search for ground below
        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, verticalSearchRange, groundLayer);
        if (hit.collider == null) return;

        // Use the tile-aware snapping logic
        Vector2 spawnPos = GetSnappedTilePos(hit);

        // The tree uses a fixed 0.3 clearance radius instead of a ring's blockRadius.
        if (Physics2D.OverlapCircle(spawnPos, 0.3f, obstacleLayer)) return;

        GameObject treeGO = Instantiate(centerTreePrefab, spawnPos, Quaternion.identity);
        AnimatePlant(treeGO, Vector3.one);
    }

    void TrySpawnPlantInRing(Vector2 center, RingSettings ring)
    {
        // A unit direction times a uniform radius puts the point between minRadius and maxRadius;
        // because radius rather than area is uniform, points crowd toward the inner edge.
        Vector2 dir = Random.insideUnitCircle.normalized;
        float radius = Random.Range(ring.minRadius, ring.maxRadius);
        Vector2 rayOrigin = center + dir * radius;

        // Check Down
        RaycastHit2D downHit = Physics2D.Raycast(rayOrigin, Vector2.down, verticalSearchRange, groundLayer);
        // A floor counts only if it faces mostly up (normal y above 0.5, slopes under 60 degrees);
        // the upward cast runs only when this fails.
        if (downHit.collider != null && downHit.normal.y > 0.5f)
        {
            SpawnPlant(downHit, ring, false);
            return;
        }

        // Check Up
        RaycastHit2D upHit = Physics2D.Raycast(rayOrigin, Vector2.up, verticalSearchRange, groundLayer);
        if (upHit.collider != null && upHit.normal.y < -0.5f)
        {
            SpawnPlant(upHit, ring, true);
        }
    }

    void SpawnPlant(RaycastHit2D hit, RingSettings ring, bool isCeiling)
    {
        Vector2 spawnPos = GetSnappedTilePos(hit);

        if (Physics2D.OverlapCircle(spawnPos, ring.blockRadius, obstacleLayer)) return;

        GameObject prefab = ChoosePrefabForRing(ring);
        if (prefab == null) return;

        // Ceiling plants are turned upside down, but a surface with a noticeable sideways normal
        // overrides that with a rotation from up to the normal, which still points the plant away
        // from the surface.
        Quaternion rotation = isCeiling ? Quaternion.Euler(0, 0, 180) : Quaternion.identity;
        if (Mathf.Abs(hit.normal.x) > 0.1f)
        {
            rotation = Quaternion.FromToRotation(Vector2.up, hit.normal);
        }

        GameObject plant = Instantiate(prefab, spawnPos, rotation);

        float scale = Random.Range(ring.minScale, ring.maxScale);
        Vector3 finalScale = Vector3.one * scale;
        // About half the plants are mirrored by negating x scale.
        if (Random.value > 0.5f) finalScale.x *= -1;

        AnimatePlant(plant, finalScale);
    }

    Vector2 GetSnappedTilePos(RaycastHit2D hit)
    {
        // Without a tilemap the raw hit point is used, pushed out along the normal.
        if (tilemap == null) return hit.point + (hit.normal * surfaceOffset);

        // 1. Find which cell we hit (a point just inside the surface, as the hit lies on the cell's edge)
        Vector3Int cellPos = tilemap.WorldToCell(hit.point - hit.normal * 0.01f);

        // 2. Get the exact world center of that cell
        Vector3 cellCenter = tilemap.GetCellCenterWorld(cellPos);

        // 3. Snap to the correct edge based on the raycast normal
        // If we hit the top (normal.y = 1), the surface is cellCenter.y + half a cell
        // If we hit the bottom (normal.y = -1), the surface is cellCenter.y - half a cell
        float snappedY;
        // Example: cell size 1, floor hit at y 2.0 with normal up. The probe at 1.99 falls in the
        // cell centred at 1.5, the top edge is 2.0 and the returned y is 2.05.
        if (hit.normal.y > 0)
            snappedY = cellCenter.y + (tilemap.cellSize.y / 2f);
        else
            snappedY = cellCenter.y - (tilemap.cellSize.y / 2f);

        // 4. Return the snapped position (keeping X from the raycast so it's not all in one spot)
        return new Vector2(hit.point.x, snappedY + (hit.normal.y * surfaceOffset));
    }



    void AnimatePlant(GameObject plant, Vector3 finalScale)
    {
        // Scale starts at zero so the tween grows the plant in; the end value keeps any mirrored
        // x.
        plant.transform.localScale = Vector3.zero;
        plant.transform.DOScale(finalScale, growDuration).SetEase(growEase);
    }

    GameObject ChoosePrefabForRing(RingSettings ring)
    {
        switch (ring.plantSize)
        {
            case PlantSize.Big: return bigPlantPrefab;
            case PlantSize.Medium: return mediumPlantPrefab;
            case PlantSize.Small: return smallPlantPrefab;

            case PlantSize.Random:
                // The int overload of Random.Range excludes 3, so each prefab has a one-in-three
                // chance.
                int r = Random.Range(0, 3);
                if (r == 0) return bigPlantPrefab;
                if (r == 1) return mediumPlantPrefab;
                return smallPlantPrefab;

            default: return mediumPlantPrefab;
        }
    }
}

public enum PlantSize
{
    Random,
    Small,
    Medium,
    Big
}
