/*
 * Runs the main menu. Each frame, while the mouse button is held, it raycasts from the UI camera
 * and acts on the name of the object hit. Play loads GameScene, Options turns on the options menu,
 * and "Gloves" is dragged up and down inside a clamped range. A multi-tap skips the intro. The
 * Animate methods and StartMusic each run at most once because of their own flags, while PulseLogo
 * can be replayed.
 */
using UnityEngine;
using System;

[Serializable]
public class Mainmenu : MonoBehaviour
{
	public Camera UICamera;
	public GameObject logo;
	public GameObject playButton;
	public GameObject optionsButton;
	public GameObject gameCenterButton;
	public GameObject optionsMenu;
	public AudioSource music;
	
	public GameObject gameCenterOBJ;
	
	private bool logoPlayed = false;
	
	private bool playPlayed = false;
	
	private bool optionsPlayed = false;
	
	private bool gameCenterPlayed = false;
	
	private bool musicStarted = false;
	
	private GameObject fadeInPlane = null;
	
	private bool isAnimationSkipped = false;
	
	private float offsetLastPosition = 0;
	
	public virtual void Start () {
		fadeInPlane = transform.Find("FadeIn").gameObject;
	}
	
	public virtual void Update () {
		UpdateMouseBehaviour();
		if (Input.touchCount>0) {
			// A tapCount above 1 on the first touch means a double tap or more.
			if (Input.GetTouch(0).tapCount>1) {
				SkipAnimation();
			}
		}
	}
	
	public virtual void UpdateMouseBehaviour () {
		if (Input.GetMouseButton(0))
		{
			RaycastHit hit = new RaycastHit();
			Ray ray = UICamera.ScreenPointToRay(Input.mousePosition);
			// Hits count only within 10 units of the UI camera.
			if (Physics.Raycast(ray, out hit, 10))
			{
				string hitName = hit.transform.name;
				
				if (hitName=="buttonPlay") {
						Application.LoadLevel("GameScene");
					
					return;
				}
				if (hitName=="buttonOptions") {
						optionsMenu.SetActiveRecursively(true);
					return;
				}
				if (hitName=="buttonGameCenter")
				{
						Debug.Log("game center");
						
					return;
				}
				// These names stop the checks without any action here, so they cannot fall through
				// to the Gloves drag.
				if (hitName=="buttonVibrationOn") return;
				if (hitName=="buttonVibrationOff") return;
				if (hitName=="buttonCountdownOn") return;
				if (hitName=="buttonCountdownOff") return;
				if (hitName=="buttonOK") return;
				if (hitName=="Gloves")
				{
					// Only the pointer's world Y is used. The object's X and Z stay where they
					// are.
					float fingerPosY = UICamera.ScreenToWorldPoint(Input.mousePosition).y;
					Vector3 fingerPos = hit.transform.position;
					fingerPos.y = fingerPosY;
					hit.transform.position = fingerPos;
					// This value is recorded before the clamp below, so it can lie outside the
					// allowed range.
					offsetLastPosition = hit.transform.localPosition.y;
                	// The local Y is held between -1.27 and -0.85. For example, a drag to -1.4 is
                	// set back to -1.27, and -0.5 becomes -0.85.
                	if(hit.transform.localPosition.y<=-1.27f)
                	{
                		Vector3 ts=hit.transform.localPosition;
                		ts.y=-1.27f;
						hit.transform.localPosition=ts;
                	}
                	else if(hit.transform.localPosition.y>=-.85f)
                	{
                		Vector3 ts=hit.transform.localPosition;
                		ts.y=-.85f;
						hit.transform.localPosition=ts;
                	}
				
				return;
				}
			}
		}
	}
	
	public virtual void StartMusic () {
		if (!musicStarted) {
			music.Play();
			musicStarted = true;
		}
	}
	
	public virtual void AnimateLogo () {
		if (!logoPlayed) {
			// This shake is capped at CameraShake.maximumMagnitude.
			CameraShake.IncreaseMagnitude(100);
			logo.animation.Play("animMenuLogo");
			logo.audio.Play();
			logoPlayed = true;
		}
	}
	
	public virtual void PulseLogo () {
		logo.animation.Play("animLogoPulse");
	}
	
	public virtual void AnimatePlayButton () {
		if (!playPlayed) {
			playButton.animation.Play("animPlayButton");
			playPlayed = true;
		}
	}
	
	public virtual void AnimateOptionsButton () {
		if (!optionsPlayed) {
			optionsButton.animation.Play("animOptionsButton");
			optionsPlayed = true;
		}
	}
	
	public virtual void AnimateGameCenterButton () {
		if (!gameCenterPlayed) {
			gameCenterButton.animation.Play("animGameCenterButton");
			gameCenterPlayed = true;
		}
	}
	
	
	
	public virtual void DestroyFadeInPlane () {
		Destroy(fadeInPlane);
	}
	
	 
	public virtual void SkipAnimation () {
		if (!isAnimationSkipped)
		{ 
		
		// The skip works only while the music is below 160*3250 = 520000 samples and the camera
		// animation is before 12 s. Both are then moved to those same points, so sound and picture
		// stay in step.
		if( music.timeSamples<160*3250 && animation["animMainMenuCamera"].time < 12f)
		{
				DestroyFadeInPlane();
				
				animation["animMainMenuCamera"].time = 12f;
				// Sample applies the new animation time at once, so the camera takes the 12 s pose
				// on this frame.
				animation.Sample();
				music.timeSamples = 520000;
				isAnimationSkipped = true;
		}
		}
	}
	
	public virtual void Main () {
		
	}
}
