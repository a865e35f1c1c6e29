using UnityEngine;

/// <summary>
/// Drops a plant each time this object has moved spawnDistance from the last drop.
/// </summary>
public class PlantTrailSpawner : MonoBehaviour
{
    public GameObject plantPrefab;      // Drag your staggered plant object here
    public float spawnDistance = 1f;   // How far they move before spawning a new one
    private Vector3 lastSpawnPosition;

    void Start()
    {
        // Initialize at current position
        lastSpawnPosition = transform.position;
        // One plant at the start position before any movement.
        SpawnPlant();
    }

    void Update()
    {
        // Check if the distance moved is greater than our threshold
        if (Vector3.Distance(transform.position, lastSpawnPosition) >= spawnDistance)
        {
            SpawnPlant();
        }
    }

    void SpawnPlant()
    {
     
        //spawn new plant
        Vector3 spawnPos = transform.position;
        // Places each plant half a unit left of this object.
        spawnPos.x = spawnPos.x-.5f;
        Instantiate(plantPrefab, spawnPos, Quaternion.identity);

        // Update the reference point for the next distance check
        lastSpawnPosition = transform.position;
    }
}
