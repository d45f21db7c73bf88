/*
 * A camera that follows the object tagged Target, searching for it each frame until one exists.
 */
using UnityEngine;

public class TargetCamScript : MonoBehaviour
{
    GameObject Target;

	void Start ()
    {
		
	}

    void Update()
    {
        if (Target)
        {
            // Change Camera Position
            gameObject.transform.position = Target.transform.TransformPoint(0, 1f, 2.3f);

            // Change Camera Rotation
            Quaternion targetRotation = Quaternion.Euler(Target.transform.rotation.eulerAngles.x, Target.transform.rotation.eulerAngles.y + 180, Target.transform.rotation.eulerAngles.z);
            // The camera is placed 1 unit up and 2.3 units forward in the target's local space.
            // Adding 180 degrees of yaw turns it to look back at the target.
            gameObject.transform.rotation = targetRotation;
        }
        else
        {
            Target = GameObject.FindGameObjectWithTag("Target");
        }
    }
}
