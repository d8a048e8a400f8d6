/*
 * Tracks the balls left and shows the count through a texture picked by that count. When the count
 * reaches zero it starts the game over. Start looks up the pause button and the "BBScore" score
 * controller by name.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class UIBallController : MonoBehaviour
{
	public GameObject ballsUI = null;
	
	public Texture[] ballTextures = new Texture[0];
	
	public int currentBallCount = 5
		;
	
	public GameObject gameOverMenu = null;
	
	private GameObject pauseButton = null;
	
	private ScoreController scoreControllerScript=null;

	public virtual void Start () {
		//set up the ball display
		ballsUI.renderer.material.mainTexture = ballTextures[currentBallCount];
		
		//cache the pause button
		pauseButton = GameObject.Find("PauseButton");
		
		//cache the score controller script
		scoreControllerScript=(ScoreController) GameObject.Find("BBScore").GetComponent(typeof(ScoreController));

	}
	
	public virtual void RemoveBall (int amount) {
		currentBallCount -= amount;
		// ballTextures needs one entry for each count from 0 up to the starting count. The default
		// of 5 needs 6 entries.
		ballsUI.renderer.material.mainTexture = ballTextures[currentBallCount];
		// Only an exact count of zero starts the game over.
		if (currentBallCount==0) StartCoroutine(GameOver());
	}
	
	public virtual int GetNumberOfBalls () {
		return currentBallCount;
	}
	
	public virtual IEnumerator GameOver () {
		// WaitForSeconds uses scaled time, so the wait stops while timeScale is 0.
		yield return new WaitForSeconds(2f);
		Destroy(pauseButton);
		gameOverMenu.SetActiveRecursively(true);
		// A timeScale of 0 freezes all time-based movement behind the game-over menu.
		Time.timeScale = 0f;
	}
	
	public virtual void Main () {
		
	}
}
