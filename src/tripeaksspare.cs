/*
 * Shows the face-up spare card. SetCard puts the active deck style's texture for a deck index on
 * material 1 and stores the card's rank. tripeaksextra compares that rank against free tableau
 * cards.
 */
using System;
using UnityEngine;

[Serializable]
public class tripeaksspare : MonoBehaviour
{
    [HideInInspector]
    public int cardValue;

    [HideInInspector]
    public Material[] mats;

    public virtual void Awake()
    {
        mats = renderer.materials;
    }

    /// <summary>
    /// cardIndex is a deck index 1..52; it selects the texture of the active deck style for the card
    /// face.
    /// </summary>
    public virtual void SetCard(int cardIndex)
    {
        if (PlayerPrefs.GetString("CARDS_TYPE") == "BELLE")
            mats[1].mainTexture = GameObject.FindGameObjectWithTag("cardTypeBELLE").GetComponent<tripeaksgame>().cards[cardIndex];

        if (PlayerPrefs.GetString("CARDS_TYPE") == "DEFAULT")
            mats[1].mainTexture = GameObject.FindGameObjectWithTag("cardTypeDEFAULT").GetComponent<tripeaksgame>().cards[cardIndex];

        if (PlayerPrefs.GetString("CARDS_TYPE") == "PINUP")
            mats[1].mainTexture = GameObject.FindGameObjectWithTag("cardTypePINUP").GetComponent<tripeaksgame>().cards[cardIndex];

        // The rank repeats every 13 indices, with remainder 0 meaning 13. For example, 27 gives 1,
        // 26 gives 13 and 12 gives 12.
        int _c = cardIndex % 13;
        if (_c == 0)
        {
            cardValue = 13;
        }
        else
        {
            cardValue = _c;
        }
    }
}
