using System.Collections.Generic;
using UnityEngine;

public class Plant : MonoBehaviour
{
    private SpriteRenderer sr;
    public List<Sprite> plants = new List<Sprite>();
    // Start is called before the first frame update
    void Start()
    {
        sr=GetComponent<SpriteRenderer>();
        // The integer Random.Range leaves out the upper bound, so every sprite can be picked. An
        // empty list throws here.
        sr.sprite = plants[Random.Range(0, plants.Count)];
    }

   
}
