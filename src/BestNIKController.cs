/*
 * Two components that copy values from a shared postscore component into the TextMesh on their own
 * GameObject every frame. Awake caches the TextMesh and Update rewrites it from _postScore, so
 * _postScore must be assigned before the first Update runs. AddScore and Main have empty bodies.
 */
using UnityEngine;
using System;

[Serializable]
public class BestNIKController : MonoBehaviour
{
	private TextMesh textMesh=null;
	// Use this for initialization
	public virtual void Awake () {
		textMesh = (TextMesh) gameObject.GetComponent(typeof(TextMesh));
		textMesh.text = "World Best : wait...";
	}
	
	public virtual void AddScore (int amount) {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// An empty bestNIK keeps the waiting text on screen until postscore fills it in.
		if(_postScore.bestNIK == string.Empty)
			textMesh.text = "World Best : wait...";
		else
			textMesh.text = "World Best : " + _postScore.bestNIK;
	}
	
	public postscore _postScore;
	
	public virtual void Main () {
		
	}
}

[Serializable]
public class BestScoreController : MonoBehaviour
{
	private TextMesh textMesh=null;
	
	public virtual void Awake () {
		textMesh = (TextMesh) gameObject.GetComponent(typeof(TextMesh));
	}
	
	public virtual void AddScore (int amount) {
	
	}
	
	public virtual void Update () {
		textMesh.text = _postScore.bestPoint;
	}
	
	public postscore _postScore;
	
	public virtual void Main () {
		
	}
}
