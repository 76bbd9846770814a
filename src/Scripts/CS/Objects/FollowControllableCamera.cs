/*
 * Keeps this object looking in the same direction as the followed kCameraControl's camera looks at
 * its target, and places it behind target at its current distance. This happens while that camera
 * is enabled, or every frame once AlwaysFollow turns it on. When the camera turns off after
 * following, the position and rotation recorded in Awake are restored.
 */
using System;
using UnityEngine;

[Serializable]
public class FollowControllableCamera : MonoBehaviour
{
    public GameObject target;
    public kCameraControl followedCamera;

    private bool following = false;
    private Vector3 originalPosition;
    private Quaternion originalRotation;
    private bool alwaysFollow = false;

    public virtual void Awake()
    {
        originalPosition = transform.position;
        originalRotation = transform.rotation;
    }

    public virtual void Update()
    {
        if (alwaysFollow)
        {
            transform.rotation = Quaternion.LookRotation(followedCamera.target.transform.position - followedCamera.transform.position);
            // Keeps the present distance to target and steps back along the new forward axis, so
            // only the direction around target changes.
            transform.position = target.transform.position + transform.rotation * -Vector3.forward * Vector3.Distance(target.transform.position, transform.position);
        }
        else
        {
            if (followedCamera && followedCamera.camera.enabled)
            {
                if (!following)
                {
                    following = true;
                }
                transform.rotation = Quaternion.LookRotation(followedCamera.target.transform.position - followedCamera.transform.position);
                transform.position = target.transform.position + transform.rotation * -Vector3.forward * Vector3.Distance(target.transform.position, transform.position);
            }
            // Restores only after a following phase, so a camera that starts disabled leaves this
            // object where it is.
            if (followedCamera && !followedCamera.camera.enabled && following)
            {
                following = false;
                transform.position = originalPosition;
                transform.rotation = originalRotation;
            }
        }
    }

    public virtual void AlwaysFollow(object[] _params)
    {
        // Expects a boxed bool as the first array element.
        bool param0 = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(_params[0]);
        alwaysFollow = param0;
    }

    public virtual void Main()
    {
    }

}
