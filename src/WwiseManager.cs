/*
 * Keeps one scene-wide set of Wwise events and an RTPC, assigned in the Inspector and reached
 * through the static SoundManagerInstance, as Vent does for EnterVent.
 */
using UnityEngine;

public class WwiseManager : MonoBehaviour
{
    public static WwiseManager SoundManagerInstance;

    [Header("Player Sounds")]
    public AK.Wwise.Event Footstep;
    public AK.Wwise.Event Jump;
    public AK.Wwise.Event FallImpact;
    public AK.Wwise.Event GrabCeiling;
    public AK.Wwise.Event ClimbCeiling;
    public AK.Wwise.Event EnterVent;
    public AK.Wwise.Event ExitVent;
    public AK.Wwise.Event ThrowGear;

    [Header("Enemy Sounds")]
    public AK.Wwise.Event Drive;
    public AK.Wwise.Event DriveChangeDirection;
    public AK.Wwise.Event CameraRotate;
    public AK.Wwise.Event ProbeRotate;
    public AK.Wwise.Event DroneProp;
    
    
    [Header("Feedback Sounds")]
    public AK.Wwise.Event PlayerDetected;
    public AK.Wwise.Event KillDriver;
    public AK.Wwise.Event KillDroneTop;
    public AK.Wwise.Event KillDroneBot;
    public AK.Wwise.Event KillStationary;
    public AK.Wwise.Event KillGear;

    [Header("Environment Sounds")]
    public AK.Wwise.Event GearBounce;
    public AK.Wwise.Event RopeSnap;
    public AK.Wwise.Event BoxFallImpact;

    [Header("Music")]
    public AK.Wwise.Event PlayMusic;
        
    [Header("RTPCs")]
    public AK.Wwise.RTPC RoomSize;
    private void Awake()
    {
        if(SoundManagerInstance == null)
        {
            // The first instance to wake becomes the shared one and is kept.
            SoundManagerInstance = this;

            return;
        }

        // Any later instance destroys its whole GameObject, including other components on it.
        Destroy(this.gameObject);
    }
}
