/*
 * When it starts, puts tex onto the second material that Awake cached.
 */
using UnityEngine;
using System;

[Serializable]
public class emptycard : MonoBehaviour
{
	
	public Material[] mats;
	
	public Texture2D tex;
	
	public virtual void Awake () {
		mats = renderer.materials;
	}
	
	public virtual void Start () {
		mats[1].mainTexture = tex;
	}
	
	public virtual void Main () {
		
	}
}
