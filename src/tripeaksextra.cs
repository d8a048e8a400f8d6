/*
 * Runs one round and shows its screens. It draws spare cards and checks every frame for a win or a
 * loss. Awake finds the game script for the deck style named in the CARDS_TYPE pref.
 * tripeaksgame.Shuffle then fills spareCards and cardsLeft and draws the first spare. A round is
 * won when no tripeakscard remains, or when vinto is called. It is lost when the draw pile is
 * empty and no free card is next in rank to the spare. Both outcomes set gameOver on the shared
 * BBPointController, and OnGUI draws the result screen.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class tripeaksextra : MonoBehaviour
{
    public TextMesh leftCards;

    public BBPointController _pointController;

    public postscore _postScore;

    public AudioSource music;

    public AudioSource cardSound;

    public GameObject pinUpVincita;

    /// <summary>
    /// Deck indices (1..52) of the undrawn spare cards, taken from the end; only the first
    /// cardsLeft entries are still in play.
    /// </summary>
    public UnityScript.Lang.Array spareCards;

    public bool timerGameOver = false;

    /// <summary>
    /// Count of spare cards not yet drawn. The loss check runs only when this is zero.
    /// </summary>
    [HideInInspector]
    public int cardsLeft = 0;

    public Texture2D noMoves;

    [HideInInspector]
    public tripeaksgame gameScript;

    [HideInInspector]
    public tripeaksspare spareScript;

    public Material[] mats;

    [HideInInspector]
    public bool gameWon = false;

    [HideInInspector]
    public bool gameFailed = false;

    public GUISkin cardsGUI;

    [HideInInspector]
    public bool click;

    public float infox;

    public float infoy;

    [HideInInspector]
    public bool menu;

    [HideInInspector]
    public bool soundOn;

    /// <summary>
    /// Set on each accepted click so further draws are ignored until freeTouch clears it two
    /// seconds later.
    /// </summary>
    public bool chiestoCarta = false;

    public virtual void Awake()
    {
        Debug.Log("[tripeaksEXTRA][Awake] CardType = " + PlayerPrefs.GetString("CARDS_TYPE"));

        // Only one of the three tag lookups can match. Any other CARDS_TYPE value leaves
        // gameScript unset.
        if (PlayerPrefs.GetString("CARDS_TYPE") == "BELLE")
            gameScript = GameObject.FindGameObjectWithTag("cardTypeBELLE").GetComponent<tripeaksgame>();

        if (PlayerPrefs.GetString("CARDS_TYPE") == "DEFAULT")
            gameScript = GameObject.FindGameObjectWithTag("cardTypeDEFAULT").GetComponent<tripeaksgame>();

        if (PlayerPrefs.GetString("CARDS_TYPE") == "PINUP")
            gameScript = GameObject.FindGameObjectWithTag("cardTypePINUP").GetComponent<tripeaksgame>();

        spareScript = GameObject.Find("tspare").GetComponent<tripeaksspare>();
        // Material 0 gets the noMoves texture once the draw pile runs out.
        mats = renderer.materials;
        // GetInt returns 0 for a missing key, so music stays off until the pref has been set to 1.
        soundOn = PlayerPrefs.GetInt("music") == 1;
        if (soundOn)
        {
            music.Play();
        }

        cardSound = GameObject.Find("soundCartaMove").GetComponent<AudioSource>();
    }

    public virtual void Start()
    {
        click = true;
        timerGameOver = false;
        chiestoCarta = false;
    }

    public virtual void vinto()
    {
        Debug.Log("vinto....");
        gameWon = true;
        // Rounds the time bonus to a whole number by formatting without decimals and parsing back,
        // e.g. 37.6 gives "38" and then 38.
        string tmpBonusSTR = _pointController.timeBunusStartAt.ToString("F0");
        Debug.Log("tmpBonusSTR : " + tmpBonusSTR);
        int tmpBonus = UnityBuiltins.parseInt(tmpBonusSTR);
        Debug.Log("tmpBonus : " + tmpBonus);

        // Both vinto and Update can award the bonus, so this flag ensures it is added to
        // TotalPoints only once.
        if (!_pointController.giaAggiornatoPuntiConTimer)
        {
            _pointController.TotalPoints += tmpBonus;

            _pointController.giaAggiornatoPuntiConTimer = true;
        }

        _pointController.gameOver = true;

        GameObject[] cardObjects = GameObject.FindGameObjectsWithTag("card");

        foreach (GameObject card in cardObjects)
            Destroy(card);
        pinUpVincita.SetActiveRecursively(true);
    }

    public virtual void Update()
    {
        if (gameWon || gameFailed)
        {
            return;
        }

        // Searched every frame. An empty result means every tableau card has been cleared, which
        // is handled like vinto.
        tripeakscard[] _cards = (tripeakscard[])UnityEngine.Object.FindObjectsOfType(typeof(tripeakscard));

        if (_cards.Length == 0)
        {
            gameWon = true;
            string tmpBonusSTR = _pointController.timeBunusStartAt.ToString("F0");
            Debug.Log("tmpBonusSTR : " + tmpBonusSTR);
            int tmpBonus = UnityBuiltins.parseInt(tmpBonusSTR);
            Debug.Log("tmpBonus : " + tmpBonus);

            if (!_pointController.giaAggiornatoPuntiConTimer)
            {
                _pointController.TotalPoints += tmpBonus;

                _pointController.giaAggiornatoPuntiConTimer = true;
            }

            _pointController.gameOver = true;

            GameObject[] cardObjects = GameObject.FindGameObjectsWithTag("card");

            foreach (GameObject card in cardObjects)
                Destroy(card);
            pinUpVincita.SetActiveRecursively(true);
        }

        // A loss needs an empty draw pile and no free card playable on the spare. For example,
        // with a spare of 5 and free cards 9 and 13, canPlay stays false and the round fails.
        if (!gameWon)
        {
            if (cardsLeft == 0)
            {
                int spareValue = spareScript.cardValue;
                bool canPlay = false;

                // Only cards flagged free count; covered cards cannot be played even when their
                // rank fits.
                foreach (tripeakscard card in _cards)
                {
                    if (card.free)
                    {
                        if (IsPlayable(spareValue, card.cardValue)) canPlay = true;
                    }
                }

                if (!canPlay)
                {
                    gameFailed = true;
                    _pointController.gameOver = true;
                }
            }
        }
    }

    /// <summary>
    /// A click on this object draws the next spare card. It ends any running multiplier, resetting
    /// it to 0 before the draw.
    /// </summary>
    public virtual void OnMouseDown()
    {
        if (chiestoCarta)
            return;

        if (!gameWon)
        {
            chiestoCarta = true;
            Invoke("freeTouch", 2);

            Debug.Log("chiesto carta scoperta");
            _pointController.staMoltiplicando = false;
            _pointController.moltiplicatore = 0;
            _pointController.SetMultiplier(0);

            this.SetSpareCard();
        }

        // The sound plays even after a win, when no card is drawn.
        if (cardSound)
        {
            cardSound.Play();
        }
    }

    public virtual void freeTouch()
    {
        chiestoCarta = false;
    }

    /// <summary>
    /// True when cardValue is one rank above or below spareValue, wrapping so that ace (1) and king
    /// (13) are neighbours, e.g. (1, 13) and (13, 12) are true. Values outside 1..13 are always
    /// false.
    /// </summary>
    public virtual bool IsPlayable(int spareValue, int cardValue)
    {
        if (spareValue == 1)
        {
            if (cardValue == 13 || cardValue == 2)
            {
                return true;
            }
        }

        else
            if (spareValue == 13)
            {
                if (cardValue == 12 || cardValue == 1)
                {
                    return true;
                }
            }


            else
                if (spareValue > 1 && spareValue < 13)
                {
                    // For middle ranks the neighbours are one up and one down, e.g. a spare of 7
                    // accepts 6 and 8.
                    if (cardValue == (spareValue + 1) || cardValue == (spareValue - 1))
                    {
                        return true;
                    }
                }

        return false;
    }

    /// <summary>
    /// Decrements cardsLeft before using it as the index, so the pile empties from the end. With 24
    /// cards, the first draw reads index 23 and the last reads index 0. Once cardsLeft is 0,
    /// further calls change nothing.
    /// </summary>
    public virtual void SetSpareCard()
    {
        Debug.Log("[tripeaksEXTRA][SetSpareCard] : cardsLeft : " + cardsLeft);
        if (cardsLeft > 0)
        {
            cardsLeft--;
            spareScript.SetCard(RuntimeServices.UnboxInt32(spareCards[cardsLeft]));
            // The last draw swaps in the noMoves texture to show that the pile is used up.
            if (cardsLeft == 0)
                mats[0].mainTexture = noMoves;
        }
        Debug.Log("[tripeaksEXTRA][SetSpareCard] : cardsLeft : " + cardsLeft);
    }

    public virtual void OnGUI()
    {
        if (leftCards && (cardsLeft > -1))
            leftCards.text = cardsLeft.ToString();

        GUI.skin = cardsGUI;
        // Layout rects are in a 1024x768 space; on a 2048x1536 screen this matrix doubles every
        // rect.
        GUI.matrix = Matrix4x4.Scale(new Vector3(Screen.width / 1024f, Screen.height / 768f, 1f));

        if (soundOn)
        {
            // The sound toggle also stores the choice in the music pref, which Awake reads on the
            // next load.
            if (GUI.Button(new Rect(20, 20, 70, 50), string.Empty, "sound"))
            {
                soundOn = false;
                music.Pause();
                PlayerPrefs.SetInt("music", 0);
            }
        }
        else
        {
            if (GUI.Button(new Rect(20, 20, 70, 50), string.Empty, "soundoff"))
            {
                soundOn = true;
                music.Play();
                PlayerPrefs.SetInt("music", 1);
            }
        }

        if (gameWon)
        {
            int nextlevel = 0;
            // Raises the highest level done to this level while the win screen is showing.
            if (_postScore.currentLevel > PlayerPrefs.GetInt("levelMAXDone"))
                PlayerPrefs.SetInt("levelMAXDone", _postScore.currentLevel);
            GUI.Label(new Rect(317, 260, 400, 89), string.Empty, "clear");
            // After the last level, nextlevel wraps back to 1. For example, level 10 of 10 leads
            // to 1, and level 4 leads to 5.
            if (_postScore.currentLevel == PlayerPrefs.GetInt("totaleLivelli"))
                nextlevel = 1;
            else
                nextlevel = _postScore.currentLevel + 1;

            if (GUI.Button(new Rect(344, 360, 335, 75), string.Empty, "nextlevel"))
            {
                PlayerPrefs.SetInt("levelToStart", nextlevel);
                Application.LoadLevel("P_1_scene");
            }
            if (GUI.Button(new Rect(338, 450, 347, 69), string.Empty, "mainmenu"))
            {
                Application.LoadLevel("MainMenu");
            }
        }

        if (gameFailed)
        {
            GUI.Label(new Rect(288, 260, 447, 89), string.Empty, "failed");
            if (GUI.Button(new Rect(335, 360, 353, 85), string.Empty, "playagain"))
            {
                // Play again reloads the current scene, which runs a fresh shuffle.
                Application.LoadLevel(Application.loadedLevel);
            }

            if (GUI.Button(new Rect(338, 450, 347, 69), string.Empty, "mainmenu"))
            {
                Application.LoadLevel("MainMenu");
            }
        }

        // The pause menu is drawn only while the round is not won; the continue button closes it.
        if (!gameWon && menu)
        {
            GUI.Label(new Rect(298, 210, 429, 357), string.Empty, "menu");
            if (GUI.Button(new Rect(368, 270, 288, 70), string.Empty, "continue"))
            {
                menu = false;
            }
            if (GUI.Button(new Rect(391, 340, 246, 77), string.Empty, "options"))
            {
            }

            if (GUI.Button(new Rect(338, 410, 347, 70), string.Empty, "mainmenu"))
            {
                Application.LoadLevel("MainMenu");
            }
            if (GUI.Button(new Rect(436, 480, 152, 77), string.Empty, "quit"))
            {
                Application.Quit();
            }
        }
    }
}
