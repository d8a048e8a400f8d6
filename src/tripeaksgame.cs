/*
 * Deals a round for one deck style. Only the instance whose cardsType equals the CARDS_TYPE pref
 * survives Awake; the rest destroy themselves. The survivor's Start shuffles deck indices 1..52
 * into shuffledCards. It gives the first entries to the tableau cards and hands the rest to
 * tripeaksextra as the spare pile, then draws the first spare.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class tripeaksgame : MonoBehaviour
{
    public Texture2D[] cards;

    public Texture2D backText;

    public string cardsType = "PINUP";

    [HideInInspector]
    public int[] shuffledCards;

    public bool hidden;

    public float moveSpeed;

    public UnityScript.Lang.Array spareCards;

    [HideInInspector]
    public tripeaksspare spareScript;

    [HideInInspector]
    public tripeaksextra extraScript;

    public virtual void Awake()
    {
        if (PlayerPrefs.GetString("CARDS_TYPE") == cardsType)
        {
            spareScript = GameObject.Find("tspare").GetComponent<tripeaksspare>();
            extraScript = GameObject.Find("textra").GetComponent<tripeaksextra>();
        }
        else
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    public virtual void Start()
    {
        if (PlayerPrefs.GetString("CARDS_TYPE") == cardsType)
        {
            Shuffle();
            SetCards();
        }
    }

    /// <summary>
    /// Slot 0 of shuffledCards is unused and slots 1..52 hold the deck, so the array needs at least
    /// 53 entries. Each slot redraws until it gets a value not already in the array. Unfilled slots
    /// hold 0, which Range(1, 53) never returns.
    /// </summary>
    public virtual void Shuffle()
    {
        bool unique = false;
        int drawn = 0;
        int _c = 1;
        for (; _c <= 52; _c++)
        {
            unique = false;
            while (!unique)
            {
                unique = true;
                drawn = UnityEngine.Random.Range(1, 53);
                for (int _s = 1; _s < shuffledCards.Length; _s++)
                    if (shuffledCards[_s] == drawn)
                        unique = false;
            }
            shuffledCards[_c] = drawn;
        }
        spareCards = new UnityScript.Lang.Array();
        tripeakscard[] _cards = (tripeakscard[])UnityEngine.Object.FindObjectsOfType(typeof(tripeakscard));
        foreach (tripeakscard card in _cards)
            card.SetProp(backText, hidden, moveSpeed);

        // Tableau cards take shuffled slots 1..n and the spare pile takes the rest. For example,
        // 28 tableau cards leave slots 29..52, which is 24 spares.
        int cardsUsed = _cards.Length;
        _c = 1 + cardsUsed;
        for (; _c <= 52; _c++)
            spareCards.Push(shuffledCards[_c]);

        Debug.Log("[tripeaksGeme] [Shuffle] spareCards len :" + cardsUsed);
        extraScript.spareCards = spareCards;
        extraScript.cardsLeft = spareCards.length;
        // Shows the first spare right away, so with 24 spares cardsLeft ends at 23.
        extraScript.SetSpareCard();
    }

    /// <summary>
    /// Must run after Shuffle, since it reads shuffledCards slots 1..n in the order
    /// FindObjectsOfType returns the cards.
    /// </summary>
    public virtual void SetCards()
    {
        tripeakscard[] _cards = (tripeakscard[])UnityEngine.Object.FindObjectsOfType(typeof(tripeakscard));
        int _c = 0;
        foreach (tripeakscard card in _cards)
        {
            _c++;
            card.SetCard(shuffledCards[_c]);
        }
    }
}
