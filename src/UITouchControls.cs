/*
 * While the mouse button is held, raycasts from rayCamera and acts on the name of the collider
 * hit. Pause shows the pause menu and sets timeScale to 0, Resume does the reverse, Restart
 * reloads the current level, and Menu loads "MainMenu".
 */
using UnityEngine;
using System;

[Serializable]
public class UITouchControls : MonoBehaviour
{
	
	private Ray ray;
	private RaycastHit hit;
	
	public Camera rayCamera;
	
	public GameObject pauseMenu = null;
	
	public virtual void Update () {
		if (Input.GetMouseButton(0))
		{
			ray = rayCamera.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit))
			{
				string hitName = hit.collider.name;
				
				if (hitName=="PauseButton") {
					pauseMenu.SetActiveRecursively(true);
					Time.timeScale = 0f;
				} else if (hitName=="ResumeButton") {
					pauseMenu.SetActiveRecursively(false);
					Time.timeScale = 1f;
				} else if (hitName=="RestartButton") {
					// timeScale carries over across level loads, so it is set back to 1 here, or
					// the reloaded scene would start frozen.
					Application.LoadLevel(Application.loadedLevel);
					Time.timeScale = 1f;
				} else if (hitName=="MenuButton") {
					Time.timeScale = 1f;
					Application.LoadLevel("MainMenu");
				}
			}
		}
	}
	
	public virtual void Main () {
		
	}
}
