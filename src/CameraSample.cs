/*
 * Keeps this camera behind target every frame: lookTarget snaps the camera onto the target's
 * position and rotation, then offsets it in that frame and aims it back at the target.
 */
using UnityEngine;

public class CameraSample : MonoBehaviour {
	
	public Transform target;
	public Transform fixedTargetReference;

	public float distance;
	public float height;
	public float speedMove = 10;

	// Update is called once per frame
	void Update () {
		lookTarget ();
	}


	Transform createEmpty(string name = "EMPTY"){
		Transform emptyGameObject 	= new GameObject (name).transform;

		emptyGameObject.parent 		= this.fixedTargetReference;
		emptyGameObject.localPosition = this.fixedTargetReference.localPosition;
		emptyGameObject.localRotation = this.fixedTargetReference.localRotation;

		return emptyGameObject;
	}

	void move(){
		float deltaX = Input.GetAxis ("L_XAxis_1");
		float deltaZ = Input.GetAxis ("L_YAxis_1");


		// Keyboard axes become a per-frame distance: with axis 1, speedMove 10 and a 0.02 s frame,
		// 1 * 0.02 * 10 * 10 = 2 units.
		float moveHorizontal = Input.GetAxisRaw ("Horizontal") * Time.deltaTime * speedMove*10;
		float moveVertical = Input.GetAxisRaw ("Vertical") * Time.deltaTime * speedMove*10;

		Vector3 direction 	= Vector3.zero;

		if (deltaX != 0 || deltaZ != 0) {
			direction = new Vector3 (deltaX * -1, 0, deltaZ);
		}

		Rotate (direction);

		target.Translate (moveHorizontal, 0, moveVertical,Space.Self);
	}

	void lookTarget(){
		// Copying the rotation before the Translate makes the offset follow the target's facing,
		// so the camera stays behind it as it turns.
		transform.position 	= target.transform.position;
		transform.rotation 	= target.transform.rotation;

		// Moves back by distance along the local Z axis and up by height, before aiming at the
		// target.
		transform.Translate (0, this.height, -this.distance);
		transform.LookAt (target);
	}


	void Rotate(Vector3 direction){
		
		Quaternion rotation = TransformUtils.smothRotation (target.rotation, target.forward, 1);
		target.GetComponent<Rigidbody> ().MoveRotation (rotation);
	}


}
