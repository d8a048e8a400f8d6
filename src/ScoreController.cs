/*
 * Keeps a running score and shows it in this object's TextMesh. It also writes the latest gain and
 * its multiplier into gainedScoreText. A multiplier of 0 means amounts are added without scaling.
 */
using UnityEngine;
using System;

[Serializable]
public class ScoreController : MonoBehaviour
{
	public int scoreMultiplier = 0;
	
	public TextMesh gainedScoreText = null;
	
	private int currentScore = 0;
	
	private TextMesh textMesh = null;
	
	public virtual void Awake () {
		textMesh = (TextMesh) gameObject.GetComponent(typeof(TextMesh));
	}
	
	public virtual void AddScore (int amount) {
		// For example, amount 10 with multiplier 3 adds 30 and shows "+30 ( x3 )". With multiplier
		// 0 it adds 10 and shows "+10 ( x0 )".
		if (scoreMultiplier!=0) currentScore += (amount * scoreMultiplier);
		else currentScore += amount;
		
		textMesh.text = currentScore.ToString();
		
		//set the gained score
		
		int totalGained = (scoreMultiplier!=0) ? amount * scoreMultiplier : amount;
		
		gainedScoreText.text = "+" + totalGained.ToString() + " ( x" + scoreMultiplier.ToString() + " )";
		
		print("currentScore : " + currentScore);
		
		if(PlayerPrefs.GetString("gotNikName")=="TRUE") {
			
		}
	}
	
	public virtual int GetScore () {
		return currentScore;
	}
	
	public postscore _postScore;
	
	public virtual void Main () {
		
	}
}
