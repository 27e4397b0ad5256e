/*
 * Switches a separate camera on for the partner active-skill shot and raises its animator's
 * "ActiveSkill" flag. Awake fills any unassigned references from child objects.
 */
using UnityEngine;

public class FF_InGame_PartnerActiveSkillCam : MonoBehaviour {


	public Animator camAnimator;
	public Camera ActiveSkillCam;

	// Use this for initialization
	void Awake () {
		CameraControllerInit ();
		if (camAnimator == null){
			camAnimator = gameObject.GetComponentInChildren<Animator> ();
		}
		if (ActiveSkillCam == null){
			ActiveSkillCam=gameObject.GetComponentInChildren<Camera>();
		}
	}

	void Start() {

	}

	void Update () {

	}

	void CameraControllerInit() {
	}

	public void SetPartnerActiveSkillCam() {
		ActiveSkillCam.enabled = true;
		// Only the camera is turned off at the end; the flag is cleared every frame in LateUpdate.
		camAnimator.SetBool ("ActiveSkill", true);
	}

	public void EndPartnerActiveSkillCam() {
		ActiveSkillCam.enabled = false;

	}

	void LateUpdate(){
		// Clearing the bool each frame makes SetPartnerActiveSkillCam work as a one-frame pulse.
		camAnimator.SetBool ("ActiveSkill", false);
	}
}
