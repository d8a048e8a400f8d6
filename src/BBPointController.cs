using System;
using UnityEngine;

/// <summary>
/// The card game's round score: points, multiplier and time bonus, kept for tripeakscard and
/// tripeaksextra, which apply the scoring rules; it counts the bonus down and shows the figures.
/// </summary>
[Serializable]
public class BBPointController : MonoBehaviour
{
    public int pointValue;

    public int levelCoefficent;

    public int TotalPoints;

    public int moltiplicatore;

    public bool staMoltiplicando;

    public bool gameOver;

    public bool giaAggiornatoPuntiConTimer;

    public float timeBunusStartAt;

    public TextMesh pointsText;

    public TextMesh multiplierText;

    public TextMesh bonusText;

    public virtual void SetMultiplier(int m)
    {
        multiplierText.text = "x" + m;
    }

    /// <summary>
    /// The bonus falls with the game's time down to 0 while the round lasts, and stays where it
    /// stopped once gameOver is set.
    /// </summary>
    public virtual void Update()
    {
        if (!gameOver)
            timeBunusStartAt = Mathf.Max(0, timeBunusStartAt - Time.deltaTime);

        pointsText.text = TotalPoints.ToString();
        bonusText.text = timeBunusStartAt.ToString("F0");
    }
}
