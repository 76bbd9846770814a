using UnityEngine;

/**
* Tap-to-walk settings of the first-person camera: what a tap is (distance, delay), where one may walk (floor and wall layers),
* how far from them the walk stops, how fast it turns and walks, and when it counts as stuck or arrived.
*/
[System.Serializable]
public class FpsClickSettings
{
	public bool enabled = true;
	public bool running = false;
	public bool velocityLog = false;
	public bool triggerCheckY = false;

	public LayerMask floorLayer;
	public LayerMask wallLayer;

	public float clickDistance = 10;
	public float clickDelay = 0.3f;
	public float floorDistance = 0;
	public float wallDistance = 0.5f;
	public float turnSpeed = 5;
	public float walkSpeed = 5;
	public float velocityTimeout = 0.5f;
	public float triggerDistance = 0.2f;
	public Vector3 velocityThreshold = new Vector3(0.1f, 0.1f, 0.1f);
}
