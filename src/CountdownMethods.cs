/*
 * Helpers for a countdown display. SetTextureTo shows the countdown frame at the given index.
 * SetToDone raises the static isDone flag and then starts the shooter animation. PlayAudio plays a
 * clip once at this object's position.
 */
using UnityEngine;
using System;

[Serializable]
public class CountdownMethods : MonoBehaviour
{
	public Texture2D[] countdownTextures;
	
	public Animation shooterAnimation;
	
	[NonSerialized]
	public static bool isDone=false;
	
	public virtual void Start () {
	
	}
	
	public virtual void SetTextureTo (int val) {
		renderer.material.mainTexture = countdownTextures[val];
	}
	
	public virtual void SetToDone () {
		isDone = true;
		StartGame();
	}
	
	public virtual void StartGame () {
		shooterAnimation.Play();
	}
	
	public virtual void PlayAudio (AudioClip clip) {
		AudioSource.PlayClipAtPoint(clip,this.transform.position);
	}
	
	public virtual void Main () {
		
	}
}
