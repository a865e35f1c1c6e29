/*
 * Sets the global RoomSize value on the WwiseManager to this area's configured size each time the
 * player enters its trigger.
 */
using UnityEngine;

public class RoomReverb : MonoBehaviour
{
    [SerializeField]
    private int roomSize = 0;
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            WwiseManager.SoundManagerInstance.RoomSize.SetGlobalValue(roomSize);
        }
    }
}
