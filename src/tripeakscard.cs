/*
 * One card on the tri peaks board. Start records the names of the cards lying on top of it. Each
 * Update counts how many of those still exist to decide whether the card is free and which texture
 * it shows. Clicking a free card whose value is one above or below the spare card scores points
 * through BBPointController and slides the card to the spare. On arrival, SetSpare passes the
 * value to the spare and destroys the card. extraScript.click blocks other clicks while a card is
 * moving.
 */
using UnityEngine;

[System.Serializable]
public class tripeakscard : MonoBehaviour
{
	[HideInInspector]
	public bool free = false;

	public int level = 0
		;
		
	[HideInInspector]
	public int cardValue = 0
		;
		
	public UnityScript.Lang.Array names;
	
	public Material[] mats;
	
	public bool hidden = false;
	
	[HideInInspector]
	public Texture2D cardTex;
	
	[HideInInspector]
	public Texture2D hiddenTex;

	public GameObject[] rays;
	
	[HideInInspector]
	public tripeaksspare spareScript = null;
	
	[HideInInspector]
	public tripeaksextra extraScript = null;
	
	[HideInInspector]
	public bool moving = false;
	
	[HideInInspector]
	public Vector3 startPosition = new Vector3();
	
	[HideInInspector]
	public Vector3 endPosition = new Vector3();
	
	[HideInInspector]
	public float counter = 0
		;
		
	public float moveSpeed = 0
		;

	public BBPointController _pointController = null;

	public AudioSource cardSound = null;
	
	public virtual void Awake () {
    	Vector3 position = transform.position; 
    	// Each level raises the card by 0.05. For example, level 2 sits at y 0.1, so the upward
    	// rays from lower cards can hit higher ones.
    	position.y = 0.0f + 0.05f * level; 
   		transform.position = position;
		
		mats = renderer.materials;
		
		// A random name is used because GetTop stores covering cards by name and IsFree finds them
		// again by that name.
		string objName = "card" + Random.Range(0,100000000);
		
		gameObject.name = objName;
		
		gameObject.tag = "card"; 
			
		spareScript = GameObject.Find("tspare").GetComponent<tripeaksspare>();
		
		extraScript = GameObject.Find("textra").GetComponent<tripeaksextra>();
		
		_pointController = GameObject.Find("Scene").GetComponent<BBPointController>();
		
		cardSound = GameObject.Find("soundCartaMove").GetComponent<AudioSource>();
	}
	
	public virtual void Start () {
		GetTop();
	}
	
	public virtual void Update () {
	
		IsFree();
		
		if (free) {
			mats[1].color = Color.white;
			mats[1].mainTexture = cardTex;
		} else if (hidden) {
			mats[1].mainTexture = hiddenTex;
			mats[1].color = Color.white;
		} else {
			mats[1].mainTexture = cardTex;
			mats[1].color = Color.white;
		}
		
		if (moving) MoveCard(startPosition, endPosition);
	}
	
	public virtual void OnMouseDown () {
		
		// A move needs the card to be free, not already moving, and no other move in progress.
		if (free && !moving && extraScript.click) {
			
			int sCard = spareScript.cardValue;
			
			Debug.Log("tripeakscard -> OnMouseDown spare.svalue = " + sCard + " cardValue : " + cardValue);
			// The switch handles every spare value except 1 and 13. For example, a spare of 7
			// accepts 6 or 8.
			switch (sCard) {
			case 1:
			case 13:
				break;
			default:
				if ((cardValue==(sCard+1))||(cardValue==(sCard-1))) MoveSetup();
				break;
			}
			
			// The values wrap around: on an ace a 2 or a king is accepted, and on a king an ace or
			// a queen.
			if (sCard == 1) {
					if ((cardValue==2)||(cardValue==13)) MoveSetup();
				}
				else if (sCard==13){
					
					if ((cardValue==1)||(cardValue==12)) MoveSetup();
				}
				
			}
				
	}
	
	public virtual void MoveSetup () {
		
		if(cardSound) cardSound.Play();
		
		Debug.Log("MoveCard....");
		
		tripeakscard[] cartaTotali = FindObjectsOfType(typeof(tripeakscard)) as tripeakscard[];
		
		Debug.Log("tripeakscard -> MoveSetup carte = " + cartaTotali.Length);
		
		// If the multiplier is not yet active, a move adds pointValue plus levelCoefficent with no
		// scaling. Later moves scale pointValue by moltiplicatore. For example, pointValue 10,
		// levelCoefficent 5 and moltiplicatore 3 add 35. In both cases the multiplier then goes up
		// by one, up to 10.
		if(!_pointController.staMoltiplicando) {		
			Debug.Log("[tripeakscardJS][MoveCars]staMoltiplicando = FALSE moltiplicatore = " + _pointController.moltiplicatore);
			
			_pointController.staMoltiplicando = true;

			_pointController.TotalPoints += (_pointController.pointValue + _pointController.levelCoefficent);
			
			if(_pointController.moltiplicatore < 10)
				_pointController.moltiplicatore += 1;
			_pointController.SetMultiplier(_pointController.moltiplicatore);
			
		} else {
			Debug.Log("[tripeakscardJS][MoveCars]staMoltiplicando = TRUE moltiplicatore = " + _pointController.moltiplicatore);
		
			_pointController.staMoltiplicando = true;

				_pointController.TotalPoints += ((_pointController.pointValue * _pointController.moltiplicatore) + _pointController.levelCoefficent);
			
			
			if(_pointController.moltiplicatore < 10)
				_pointController.moltiplicatore += 1;
				_pointController.SetMultiplier(_pointController.moltiplicatore);
				
			}
		
		
		moving = true;
		
		//create a move between current position and spare position
		startPosition = this.transform.position;
		// Both ends are lifted to y 5 so the card travels above the board.
		startPosition.y= 5;
		endPosition = GameObject.Find("tspare").transform.position;
		endPosition.y = 5;
		
		//set the click bool to false, to load new cards before accepting a new move
		extraScript.click = false;

		// The count includes this card, so a length of 1 means it was the last card on the board
		// and the win is reported.
		if (cartaTotali.Length == 1)
		    extraScript.vinto();
	}
	
	public virtual void MoveCard (Vector3 from, Vector3 to) {
		if (counter < 1) {
			// counter goes from 0 to 1 at moveSpeed per second. With moveSpeed 2, the trip takes
			// about half a second.
			counter +=moveSpeed * Time.deltaTime;
			transform.position = Vector3.Lerp(startPosition, endPosition, counter);
			
		}
		else {
			counter =1;
			transform.position = endPosition;
			SetSpare();
		}
			
	}
	
	public virtual void SetSpare () {
		
		// Click is turned back on only here, after the spare has taken the new value.
		spareScript.SetCard(cardValue);
		
		//set the click bool to true, to accept a new move
		extraScript.click = true;
		
		//destroy the obj
		Destroy(this.gameObject);
	}

	public virtual void GetTop () {
		names = new UnityScript.Lang.Array();
		bool namesPassed = false;
		RaycastHit localHit = new RaycastHit();
		
		// Four upward rays of length 1 are cast, so rays must have at least four entries. Each
		// name is kept once, even when several rays hit the same card.
		for (int i = 0; i<4; i ++) {
			if (Physics.Raycast(rays[i].transform.position, Vector3.up, out localHit, 1)) {
				if (names.length==0) names.Push(localHit.collider.gameObject.name);
				else {
					namesPassed = true;
					for (int j = 0; j<names.length; j ++) if (Equals(names[j], localHit.collider.gameObject.name)) namesPassed = false;
					if (namesPassed) names.Push(localHit.collider.gameObject.name);
				}
			}
		}
	}
	
	public virtual void SetCard (int cardIndex) {
	
		// The face texture comes from the tripeaksgame object tagged for the chosen CARDS_TYPE.
		// Any other value leaves cardTex as it was.
		if(PlayerPrefs.GetString("CARDS_TYPE")=="BELLE") 
			cardTex = GameObject.FindGameObjectWithTag("cardTypeBELLE").GetComponent<tripeaksgame>().cards[cardIndex];
		else if(PlayerPrefs.GetString("CARDS_TYPE")=="DEFAULT") 
			cardTex = GameObject.FindGameObjectWithTag("cardTypeDEFAULT").GetComponent<tripeaksgame>().cards[cardIndex];
		else if(PlayerPrefs.GetString("CARDS_TYPE")=="PINUP") 
			cardTex = GameObject.FindGameObjectWithTag("cardTypePINUP").GetComponent<tripeaksgame>().cards[cardIndex];
			
		//cardValue is not used with an array, so instead we transform the array number into the card number, by making the number below 13
		int n = cardIndex % 13;
		
		// For example, index 14 gives 1 and index 26 gives 13.
		if (n == 0) cardValue = 13; else cardValue = n;
	}
	
	public virtual void SetProp (Texture2D backTex, bool isHidden, float speed) {
		hiddenTex = backTex;
		hidden = isHidden;
		moveSpeed = speed;
	}
	
	public virtual void IsFree () {
		// Each covering card that no longer exists lowers the count. The card is free only when
		// all of them are gone, or when nothing was found above it.
		int num = names.length;
		
		for (int i = 0; i<names.length; i ++) {
			GameObject coveringCard = GameObject.Find((string) names[i]);
			if (coveringCard==null) {
				num --;
				continue;
			}
		}
		
		if (num == 0) free = true;
		else free = false;
	}
	
	public virtual void Main () {
		
	}
}
