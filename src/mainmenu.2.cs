/*
 * Spawns falling menu cards at random intervals and draws two title labels. counter adds up
 * elapsed time until it reaches tLimit, a value drawn between minTime and maxTime. CreateCard then
 * makes a card, sets it up through empty.SetCard, draws a new limit and resets counter.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[Serializable]
public class mainmenu : MonoBehaviour
{
	public Texture2D[] cards;
	
	public GUISkin cardsSkin;
	
	public GameObject cardPrefab;
	
	public float minTime = 0
		;
	
	public float maxTime = 0
		;
	
	[HideInInspector]
	public float counter = 0
		;
	
	[HideInInspector]
	public float tLimit = 0
		;
	
	public virtual void Start () {
		tLimit = Random.Range(minTime, maxTime);
	}
	
	public virtual void Update () {
		if (counter<tLimit) counter += 1 * Time.deltaTime;
		else CreateCard();
	}
	
	public virtual void OnGUI () {
		GUI.skin = cardsSkin;
		// The GUI is laid out for 1024x768 and scaled to the real screen size.
		GUI.matrix = Matrix4x4.Scale(new Vector3(Screen.width/1024f,Screen.height/768f,1));
		
		GUI.Label(new Rect(213, 80, 595, 140), "", "tripeaks");
		GUI.Label(new Rect(213, 520, 595, 140), "", "newgame");
		
	}
	
	public virtual void CreateCard () {
		float x = Random.Range(-4.8f,4.8f);
		GameObject item = (GameObject) Instantiate(cardPrefab, new Vector3( x , .4f , 3 ), Quaternion.identity);
        
		// The integer Range leaves out its upper bound, so num runs from 1 to 52.
		int num = Random.Range(1,53);
		// The integer overload is used here, so speed is always 1 or 2.
		float speed = Random.Range(1,3);
		float spin =  Random.Range(20f,80f);
		item.GetComponent<empty>().SetCard(num, speed, spin);
		
		tLimit = Random.Range(minTime, maxTime);
		counter = 0;
	}
	
	public virtual void Main () {
		
	}
}
