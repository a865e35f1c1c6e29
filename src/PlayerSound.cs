/*
 * Public hooks that post player sound events on this object through the WwiseManager singleton.
 * The null-conditional calls skip any event left unassigned.
 */
using UnityEngine;

public class PlayerSound : MonoBehaviour
{
    public void PlayFootStepSound()
    {
        WwiseManager.SoundManagerInstance.Footstep?.Post(this.gameObject);
    }
    public void PlayJump()
    {
        WwiseManager.SoundManagerInstance.Jump?.Post(this.gameObject);
    }
    public void PlayFallImpact()
    {
        WwiseManager.SoundManagerInstance.FallImpact?.Post(this.gameObject);  
    }
    public void PlayThrow()
    {
        
    }
    public void PlayClimb()
    {
        WwiseManager.SoundManagerInstance.ClimbCeiling?.Post(this.gameObject);
    }
}
