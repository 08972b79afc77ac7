/*
 * Moves this object around the orbit transform under horizontal input. Start fixes radius as the
 * XZ distance to orbit. While the axis is held, Update turns orbit about Y, places this object
 * through TransformUtils.positionAround3D at the negated yaw, and faces orbit; debug lines are
 * drawn every frame.
 */
using UnityEngine;

public  class Radius : MonoBehaviour {
	public float speed  = 5;
	private float radius = 1;
	private float currentAngle = 0;
	private Vector3 mainPosition;
	public Transform orbit;
	// Use this for initialization
	void Start () {

		float modulusX= Mathf.Abs(orbit.transform.position.x- transform.position.x);
		float modulusZ= Mathf.Abs(orbit.transform.position.z - transform.position.z);

		// Height is ignored: offsets of 3 on X and 4 on Z give a radius of 5.
		radius = Mathf.Sqrt (Mathf.Pow (modulusX, 2) + Mathf.Pow (modulusZ, 2)) ;
		mainPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		DrawCircle (radius);
		float hAxis = Input.GetAxisRaw ("Horizontal");
		if(hAxis != 0){

			orbit.Rotate(0,Input.GetAxis ("Horizontal"),0);




			float angle = orbit.eulerAngles.y;

				setAngle (-angle);

			

			transform.LookAt (orbit);
		}


		if (currentAngle >= 360) {
			currentAngle = 0;
		}

		if(currentAngle < 0){
			currentAngle = 359;
		}

		Debug.DrawLine (transform.position,orbit.position, Color.green);



	}

	public void DrawCircle(float r) {
		Vector3 before = new Vector3(0,0,0);
		Vector3 center = new Vector3 (0, 0, 0);
		Vector3 right = new Vector3 (0, 0, 0);
		Vector3 left = new Vector3 (0, 0, 0);
		Vector3 top = new Vector3 (0, 0, 0);
		Vector3 bottom = new Vector3 (0, 0, 0);
		int aux = 0;

		// Steps 0.1 radians to just past 2π so the last segment closes the circle; points are
		// centred on the world origin, and the zero check skips a first segment from the origin.
		for(float i = 0; i < (Mathf.PI * 2) + 0.1f; i += 0.1f) {
			var x = (r * Mathf.Cos(i));
			var z = (r * Mathf.Sin(i));

			Vector3 after = new Vector3 (x, 0, z);

			if (before != new Vector3(0,0,0)) {
				Debug.DrawLine (before,after, Color.blue);
			}

			before = after;
			aux++;
		}

		right.x += radius;
		left.x -= radius;

		top.z += radius;
		bottom.z -= radius;

		Debug.DrawLine (right, left, Color.yellow);
		Debug.DrawLine (top, bottom, Color.red);

	}

	public void setAngle(float angle){
	
		// Degrees become radians before positionAround3D, so -90 turns into about -1.571.
		angle  *= Mathf.Deg2Rad;

		transform.position = TransformUtils.positionAround3D (orbit.position,mainPosition,this.radius, angle);
	}

	public float getAngle(){
		float cosine = 0;
	
		float sine= (orbit.position.y -transform.position.y) / radius;

		Debug.Log (sine);
	
		return cosine;
	}
}
