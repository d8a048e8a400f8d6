/*
 * One falling card for the menu background. Awake caches its materials and sets a random height,
 * and Start gives it a random size in X and Z. Update moves it along world -Z at fallSpeed and
 * spins it around its local Y axis. SetCard is called by mainmenu.CreateCard right after the card
 * is created, to set its face texture and motion.
 */
using UnityEngine;

[System.Serializable]
public class empty : MonoBehaviour
{
	
	[HideInInspector]
	public float fallSpeed;
	
	[HideInInspector]
	public float rotationSpeed;
	
	[HideInInspector]
	public Material[] mats;
	
	[HideInInspector]
	public Texture2D cardTex;
	
	public virtual void Awake () {
		mats = renderer.materials;
		
		// Falling cards sit at random heights between 0 and 0.5.
		float randomY = Random.Range(0,.5f);
      
    	Vector3 position = transform.position; 
    	position.y = randomY; 
   		transform.position = position;
	}
	
	public virtual void Start () {
		
		float randomScale = Random.Range(.3f,1f);
		transform.localScale = new Vector3(randomScale, 1, randomScale);
		
	}
	
	public virtual void Update () {
		
		transform.Translate(0, 0, -fallSpeed * Time.deltaTime, Space.World);
		
		transform.Rotate(0, rotationSpeed * Time.deltaTime, 0);
		
		// Cards are destroyed once they pass z -7 while falling.
		if (this.transform.position.z < -7) Destroy(gameObject);
	}
	
	public virtual void SetCard (int cardIndex, float speed, float spin) {
		// Material slot 1 holds the card face. A GameObject named "mainmenu" with a mainmenu
		// component must exist.
		mats[1].mainTexture = GameObject.Find("mainmenu").GetComponent<mainmenu>().cards[cardIndex];
		fallSpeed = speed;
		rotationSpeed = spin;
	}
	
	public virtual void Main () {
		
	}
}
