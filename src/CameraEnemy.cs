/*
 * Sweeps a stationary enemy's detection box back and forth. Start launches an endless coroutine
 * that waits eight seconds and then rotates the box to +16 or -16 degrees on Z over three seconds,
 * switching sides each cycle.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraEnemy : Enemy
{
   
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(MoveVisionCone());
    }
     IEnumerator MoveVisionCone()
    {
        bool isLeft = true;
        while (true)
        {
            // The tween does not block the loop, so each three-second turn starts the next
            // eight-second wait, which leaves five idle seconds between sweeps.
            yield return new WaitForSeconds(8);
            if (isLeft)
            {
                detectionBox.transform.DORotate(new Vector3(0, 0, 16), 3, RotateMode.Fast).SetEase(Ease.InOutQuart);
                isLeft = false;
            }
            else
            {
                detectionBox.transform.DORotate(new Vector3(0, 0, -16), 3, RotateMode.Fast).SetEase(Ease.InOutQuart);

                isLeft=true;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
