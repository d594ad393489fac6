/*
 * Eases the camera rig toward Target minus targetOffset each physics step; SwitchDefault hands it
 * DefaultTarget instead.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	public Transform Target;
	public Transform DefaultTarget;
	public Vector3 targetOffset;

	private Transform Self;

	public float SmoothDamp = 10f;

	// Use this for initialization
	void Start () {
		Self = transform;
	}
	
	void FixedUpdate () {
		if (Target) {
			// Each step closes SmoothDamp × deltaTime of the remaining gap, e.g. 10 × 0.02 = 20%.
			Self.position = Vector3.Lerp (Self.position, Target.position - targetOffset, Time.deltaTime * SmoothDamp);
		}
	}

	public void SwitchDefault(){

		Target = DefaultTarget;


	}

}
