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
		
		// The random value is placed in y, not z, so falling cards sit at heights between 0 and
		// 0.5.
		float randomZ = Random.Range(0,.5f);
      
    	Vector3 x = transform.position; 
    	x.y = randomZ; 
   		transform.position = x;
	}
	
	public virtual void Start () {
		
		float randomScale = Random.Range(.3f,1f);
		// y stays 1 so only the card face is scaled, by between 0.3 and 1.
		transform.localScale = new Vector3(randomScale, 1, randomScale);
		
	}
	
	public virtual void Update () {
		
		transform.Translate(0, 0, -fallSpeed * Time.deltaTime, Space.World);
		
		transform.Rotate(0, rotationSpeed * Time.deltaTime, 0);
		
		// Cards are destroyed once they fall past z = -7, which keeps the count of spawned cards
		// bounded.
		if (this.transform.position.z < -7) Destroy(gameObject);
	}
	
	public virtual void SetCard (int a, float b, float c) {
		// Requires an object named "mainmenu" carrying mainmenu; the card index addresses its
		// cards array.
		mats[1].mainTexture = GameObject.Find("mainmenu").GetComponent<mainmenu>().cards[a];
		fallSpeed = b;
		rotationSpeed = c;
	}
	
	public virtual void Main () {
		
	}
}
