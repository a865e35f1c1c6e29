/*
 * Grows a respawn site around this object. When spawnRespawnPoint is set, the next Update spawns
 * plants in rings on both sides, smaller at each step. It then spawns a tree, makes it
 * RespawnManager's checkpoint and clears the flag. Start first points the checkpoint at
 * originSpawnPoint and needs a RespawnManager in the scene.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class RespawnPointManager : MonoBehaviour
{
    public bool spawnRespawnPoint;
    RespawnManager respawnManager;

    public Transform originSpawnPoint;

    [Header("Ground")]
    public LayerMask groundLayer;

    [Header("Scale Settings")]
    public float maxScale = 1f;
    public float minScale = 0.5f;
    Vector2 currentScale;
    Vector2 scaleReduce;

    [Range(0f, 1f)]
    public float variationpercent = 0.1f;

    [Header("Prefabs")]
    public GameObject treePrefab;

    [Header("Tween Settings")]
    public float growDuration = 0.6f;
    public Ease growEase = Ease.OutBack;

    [Header("Rings")]
    public List<RingSetting> rings;



    // Start is called before the first frame update
    void Start()
    {
        Reset();

        respawnManager = FindAnyObjectByType<RespawnManager>();
        respawnManager.lastCheckpoint = originSpawnPoint;
    }

    public void Reset()
    {
        //reset scale
        currentScale = new Vector2(maxScale, maxScale);

        float totalSteps = 0;
        //reset scale reduce
        foreach (var r in rings)
        {
            totalSteps += r.steps;
        }
        // Spreads the shrink evenly over all steps of all rings. Example: scale 1 to 0.5 with
        // rings of 3 and 2 steps gives 0.1 per step, so plants are sized 1, 0.9, 0.8, 0.7 and 0.6.
        scaleReduce = new Vector2((maxScale - minScale) / totalSteps, (maxScale - minScale) / totalSteps);
    }

    // Update is called once per frame
    void Update()
    {
        if (spawnRespawnPoint)
        {
            Reset();
            for(int i = 0; i < rings.Count;i++)
            {
                for (int j = 0; j < rings[i].steps; j++)
                {
                    // j stays below steps, so the farthest plant stops one interval short of
                    // maxRange. For example, min 2, max 6 and 4 steps give distances 2, 3, 4 and
                    // 5.
                    float offset = ((rings[i].maxRange - rings[i].minRange) / rings[i].steps) * j;
                    SpawnRings(offset, 1,rings[i].minRange, rings[i].plant);
                    SpawnRings(offset, -1, rings[i].minRange, rings[i].plant);
                    // Both mirrored plants of a step share one scale before it shrinks.
                    currentScale -= scaleReduce;

                }

            }   
           
                
            SpawnTree();

            spawnRespawnPoint = false;
        }
    }

    public void SpawnTree()
    {
        // Casts 10 units down from 2 above this object, so ground more than 8 below is missed and
        // no tree or checkpoint is set.
        RaycastHit2D hit = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y + 2), Vector2.down, 10, groundLayer);

        if (hit.collider != null)
        {
            GameObject tree = Instantiate(treePrefab, hit.point, Quaternion.identity);
            respawnManager.lastCheckpoint = tree.transform;
        }
    }

    public void SpawnRings(float offset,int mult,float minRange, GameObject plantPrefab)
    {
        // Same cast, shifted sideways by offset plus minRange, to the right for mult 1 and to the
        // left for -1.
        RaycastHit2D hit = Physics2D.Raycast(new Vector2(transform.position.x + ((offset + minRange) * mult), transform.position.y + 2), Vector2.down, 10, groundLayer);

        if (hit.collider != null)
        {
            Transform plant = Instantiate(plantPrefab, hit.point, Quaternion.identity).transform;

            //Variations
            float randMult = 1 + Random.Range(-variationpercent, variationpercent);
            Vector3 finalScale = new Vector3(currentScale.x * randMult, currentScale.y * randMult, 1);

            //Animation
            plant.localScale = Vector3.zero;
            plant.DOScale(finalScale, growDuration).SetEase(growEase);
        }
    }
}

[System.Serializable]
public class RingSetting
{
    public float minRange;
    public float maxRange;
    public int steps;
    public GameObject plant;
}
