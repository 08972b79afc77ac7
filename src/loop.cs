/*
 * Each T press registers, through GameManager.createCustomUpdate, a callback that logs "Update".
 */
using UnityEngine;

public class loop : MonoBehaviour {

	static System.Action<string> cfx;
	
	void Update () {
		if (Input.GetKeyDown (KeyCode.T)) {
			GameManager.createCustomUpdate (0.5f,(id)=>{
				Debug.Log ("Update");
			});
		}
	}

}
