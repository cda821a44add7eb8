/*
 * Each physics step, eases the camera toward the object tagged figure-shadow. It matches the
 * target's z so that only x and y drive the chase, then moves a quarter of the way toward the
 * stepped position plus offset.
 */
using UnityEngine;

public class SimpleCameraFollow : MonoBehaviour {

	public float interpVelocity;
	private GameObject target;
	public Vector3 offset;
	Vector3 targetPos;


	// Use this for initialization
	void Start () {
		target = GameObject.FindGameObjectWithTag ("figure-shadow");
        targetPos = transform.position;
	}


	private void FixedUpdate() 

	{
		if (target) 
		{
			Vector3 posNoZ = transform.position;
			posNoZ.z = target.transform.position.z;

			Vector3 targetDirection = (target.transform.position - posNoZ);

			// Speed is four times the gap, so each step shrinks as the camera closes in.
			interpVelocity = targetDirection.magnitude * 4;

			targetPos = transform.position + (targetDirection.normalized * interpVelocity * Time.deltaTime); 

            transform.position = Vector3.Lerp(transform.position, targetPos + offset, 0.25f);
		}
	}
}
