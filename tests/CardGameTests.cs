using System;
using System.Linq;
using Boo.Lang.Runtime;
using UnityEngine;
using Xunit;

/// <summary>P_1_scene and MainMenu, and the rules they rest on.</summary>
public class CardGameTests
{
    static tripeakscard[] Cards => (tripeakscard[])UnityEngine.Object.FindObjectsOfType(typeof(tripeakscard));
    /// <summary>
    /// The bottom row, level 3, from left to right; it is read afresh on each use, so indexes shift
    /// once a card is gone.
    /// </summary>
    static tripeakscard[] Bottom => Cards.Where(c => c.level == 3).OrderBy(c => c.transform.position.x).ToArray();
    static tripeaksspare Spare => GameObject.Find("tspare").GetComponent<tripeaksspare>();
    static tripeaksextra Extra => GameObject.Find("textra").GetComponent<tripeaksextra>();
    static BBPointController Points => GameObject.Find("Scene").GetComponent<BBPointController>();

    static void Deal() => Game.Load("P_1_scene", ("CARDS_TYPE", "BELLE"));

    /// <summary>Sets the spare and clicks the card with the given rank.</summary>
    static void Play(tripeakscard card, int spare, int rank)
    {
        Spare.cardValue = spare;
        card.cardValue = rank;
        Game.Click(card);
        // A second of play lets the clicked card leave the board and the spare take its rank.
        Engine.Run(1);
    }

    /// <summary>Empties the pile and gives every free card a rank that doesn't fit an ace on the spare.</summary>
    static void DeadEnd()
    {
        Extra.cardsLeft = 0;
        Spare.cardValue = 1;
        // A 7 is neither one above nor one below an ace, and the empty pile gives no draw, so the
        // board has no move.
        foreach (var c in Cards.Where(c => c.free)) c.cardValue = 7;
    }

    static void ClearBoard()
    {
        foreach (var c in Cards) UnityEngine.Object.Destroy(c.gameObject);
        // The frame lets the scene see the empty board; the win tests rely on it.
        Engine.Frame();
    }

    [Theory]
    [InlineData("BELLE")]
    [InlineData("DEFAULT")]
    [InlineData("PINUP")]
    public void DealsTheChosenStyle(string style)
    {
        Game.Load("P_1_scene", ("CARDS_TYPE", style));

        var deck = (tripeaksgame)Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(tripeaksgame)));
        Assert.Equal(style, deck.cardsType);
        // From its second entry, the deal's list holds each deck index from 1 to 52 once.
        Assert.Equal(Enumerable.Range(1, 52), deck.shuffledCards.Skip(1).OrderBy(v => v));
        var faces = Cards.Select(c => c.cardTex.name).Append(Spare.mats[1].mainTexture.name).ToArray();
        // The 28 board cards and the spare show 29 different faces, all in the chosen style; 52 −
        // 28 − 1 = 23 cards remain in the pile.
        Assert.Equal(29, faces.Distinct().Count());
        Assert.All(faces, f => Assert.StartsWith(style + " ", f));
        Assert.Equal("23", Extra.leftCards.text);
        Assert.Equal(0, GameObject.Find("Scene").transform.position.y);
    }

    [Fact]
    public void ACardIsFreeOnceTheCardsOverItAreGone()
    {
        Deal();
        Assert.All(Cards, c => Assert.Equal(c.level == 3, c.free));
        var covered = Cards.First(c => c.level == 2);
        Assert.Same(GameObject.FindGameObjectWithTag("cardTypeBELLE").GetComponent<tripeaksgame>().backText, covered.mats[1].mainTexture);

        // The two bottom cards within 0.6 in x of a level-2 card are the ones over it. Removing
        // one leaves it covered; removing both frees it and turns its face up.
        var over = Bottom.Where(c => Math.Abs(c.transform.position.x - covered.transform.position.x) < 0.6f).ToArray();
        Assert.Equal(2, over.Length);
        UnityEngine.Object.Destroy(over[0].gameObject);
        Engine.Frame();
        Assert.False(covered.free);
        UnityEngine.Object.Destroy(over[1].gameObject);
        Engine.Frame();
        Assert.True(covered.free);
        Assert.Same(covered.cardTex, covered.mats[1].mainTexture);
    }

    [Fact]
    public void PlayingACardScoresWithTheMultiplier()
    {
        Deal();
        var cards = Bottom;
        // The first play scores 12 and shows x1; the second adds 10 × 1 + 2 and shows x2.
        Play(cards[0], 4, 5);
        Assert.False(cards[0]);
        Assert.Equal(5, Spare.cardValue);
        Assert.Equal(10 + 2, Points.TotalPoints);
        Assert.Equal("x1", Points.multiplierText.text);

        Play(cards[9], 5, 6);
        Assert.Equal(12 + 10 * 1 + 2, Points.TotalPoints);
        Assert.Equal("x2", Points.multiplierText.text);

        var covered = Cards.First(c => c.level == 0);
        // Neither move is taken: 9 is not next to 6, and 7 is, but the level-0 card is covered, so
        // both cards stay and the points stay at 24.
        Play(cards[5], 6, 9);
        Play(covered, 6, 7);
        Assert.True(cards[5] && covered);
        Assert.Equal(24, Points.TotalPoints);
    }

    [Fact]
    public void TheMultiplierStopsAt10()
    {
        Deal();
        // A multiplier already at 10 scores 10 × 10 + 2 = 102 and still shows x10.
        Points.staMoltiplicando = true;
        Points.moltiplicatore = 10;
        Play(Bottom[0], 4, 5);
        Assert.Equal(10 * 10 + 2, Points.TotalPoints);
        Assert.Equal("x10", Points.multiplierText.text);
    }

    [Fact]
    public void AceAndKingWrap()
    {
        Deal();
        // With the rest of the board dead, an ace against a king is still a move, so the game has
        // not failed.
        DeadEnd();
        Spare.cardValue = 13;
        Bottom[0].cardValue = 1;
        Engine.Frame();
        Assert.False(Extra.gameFailed);

        // This king is the move left once the ace is the spare. Bottom is read again at the next
        // play, so that play uses another card; after it, a king on the spare with only 7s and a
        // king free fails the game.
        Bottom[8].cardValue = 13;
        Play(Bottom[0], 13, 1);
        Assert.Equal(1, Spare.cardValue);
        Assert.False(Extra.gameFailed);

        Play(Bottom[8], 1, 13);
        Assert.Equal(13, Spare.cardValue);
        Assert.True(Extra.gameFailed);
    }

    [Fact]
    public void ADeckIndexGivesItsRank()
    {
        Deal();
        var card = Bottom[0];
        // Ranks repeat every 13 indexes, and a multiple of 13 gives a king: 26 gives 13, 27 gives
        // 1.
        foreach (var (index, rank) in new[] { (1, 1), (13, 13), (26, 13), (27, 1), (52, 13) })
        {
            Spare.SetCard(index);
            card.SetCard(index);
            Assert.Equal(rank, Spare.cardValue);
            Assert.Equal(rank, card.cardValue);
        }
    }

    [Fact]
    public void DrawingTurnsThePileOntoTheSpare()
    {
        Deal();
        Points.staMoltiplicando = true;
        Points.moltiplicatore = 3;
        // The pile's top card sits at index 22, one under the 23 left. A draw shows it on the
        // spare and resets the multiplier to 0.
        var next = RuntimeServices.UnboxInt32(Extra.spareCards[22]);
        Game.Click(Extra);
        Assert.Equal("22", Extra.leftCards.text);
        Assert.Equal("BELLE " + next, Spare.mats[1].mainTexture.name);
        Assert.Equal(0, Points.moltiplicatore);
        Assert.Equal("x0", Points.multiplierText.text);

        // A second draw straight away is ignored; after 2 s the next one is taken.
        Game.Click(Extra);
        Assert.Equal("22", Extra.leftCards.text);
        Engine.Run(2);
        Game.Click(Extra);
        Assert.Equal("21", Extra.leftCards.text);

        // Drawing the last card turns the pile's face to the no-moves texture.
        Extra.cardsLeft = 1;
        Engine.Run(2);
        Game.Click(Extra);
        Assert.Equal("noMoves", Extra.mats[0].mainTexture.name);
    }

    [Fact]
    public void ClearingTheBoardWinsWithTheBonus()
    {
        Game.Load("P_1_scene", ("CARDS_TYPE", "BELLE"), ("levelToStart", 2));
        Engine.Run(1);
        Assert.True(Points.timeBunusStartAt < 120);
        var last = Bottom[0];
        foreach (var c in Cards.Where(c => c != last)) UnityEngine.Object.Destroy(c.gameObject);
        Engine.Frame();
        Play(last, 4, 5);
        var bonus = Points.timeBunusStartAt;
        // Clearing the board adds the play's 12 and the rounded time bonus. The check a second
        // later shows the bonus stops changing once the game is won.
        Assert.Equal(12 + (int)Math.Round(bonus), Points.TotalPoints);
        Assert.True(GameObject.Find("winPanel"));
        Assert.Equal(2, PlayerPrefs.GetInt("levelMAXDone"));
        // The sound entry reads sound or soundoff depending on the music, so both are mapped to
        // one name.
        Assert.Equal(new[] { "sound", "clear", "nextlevel", "mainmenu" }, Game.Gui().Select(s => s == "soundoff" ? "sound" : s));
        Engine.Run(1);
        Assert.Equal(bonus, Points.timeBunusStartAt);

        Game.ClickGui("nextlevel");
        Assert.Equal(3, PlayerPrefs.GetInt("levelToStart"));
        Assert.Equal("P_1_scene", Application.loadedLevelName);
        Assert.Equal(0, Points.TotalPoints);

        PlayerPrefs.SetInt("totaleLivelli", 3);
        ClearBoard();
        // With totaleLivelli at 3, the level after 3 wraps to 1, and clearing level 1 leaves
        // levelMAXDone at 3.
        Game.ClickGui("nextlevel");
        Assert.Equal(1, PlayerPrefs.GetInt("levelToStart"));

        ClearBoard();
        Assert.Equal(3, PlayerPrefs.GetInt("levelMAXDone"));
        Game.ClickGui("mainmenu");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void TheBonusIsAddedOnce()
    {
        Deal();
        Engine.Run(0.5f);
        ClearBoard();
        var points = Points.TotalPoints;
        Assert.True(points > 100);
        // Sending vinto again after a win adds no second bonus.
        Host.Send("textra", "vinto");
        Assert.Equal(points, Points.TotalPoints);
    }

    [Fact]
    public void ADeadEndLoses()
    {
        Deal();
        DeadEnd();
        Engine.Frame();
        Assert.True(Points.gameOver);
        Assert.Equal(new[] { "soundoff", "failed", "playagain", "mainmenu" }, Game.Gui());
        var old = Extra;
        // Play again reloads the scene: the old pile object is gone and a fresh pile holds 23.
        Game.ClickGui("playagain");
        Assert.False(old);
        Assert.Equal("P_1_scene", Application.loadedLevelName);
        Assert.Equal("23", Extra.leftCards.text);

        DeadEnd();
        Engine.Frame();
        Game.ClickGui("mainmenu");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void TheSoundButtonPausesAndPlaysTheMusic()
    {
        Deal();
        // Without a music pref GetInt gives 0, so the music does not play.
        Assert.False(Extra.music.isPlaying);

        Game.Load("P_1_scene", ("CARDS_TYPE", "BELLE"), ("music", 1));
        var music = Extra.music;
        Assert.True(music.isPlaying);
        Game.ClickGui("sound");
        Assert.False(music.isPlaying);
        // The sound button pauses the music and stores 0; shown as soundoff, it plays the music
        // again and stores 1.
        Assert.Equal(0, PlayerPrefs.GetInt("music"));
        Game.ClickGui("soundoff");
        Assert.True(music.isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
    }

    /// <summary>
    /// Counts OnMouseOver calls, to show that a touch reaches the card as a mouse-over.
    /// </summary>
    class Probe : MonoBehaviour
    {
        public int over;
        public void OnMouseOver() => over++;
    }

    [Fact]
    public void ATouchPlaysACard()
    {
        Deal();
        var card = Bottom[5];
        var probe = card.gameObject.AddComponent<Probe>();
        Spare.cardValue = 4;
        card.cardValue = 5;
        var p = Host.At(card.gameObject);
        Host.Touch(p.x, p.y);
        Assert.True(probe.over > 0);
        Engine.Run(1);
        Assert.False(card);
        Assert.Equal(5, Spare.cardValue);
    }

    [Fact]
    public void TheMenuDropsSpinningCards()
    {
        Game.Load("MainMenu");
        // Game.Load set the timeout to 0 before loading, so the -1 comes from the menu scene.
        Assert.Equal(-1, Screen.sleepTimeout);
        Assert.Equal("card 1", GameObject.Find("standingCard").GetComponent<emptycard>().mats[1].mainTexture.name);
        Assert.Equal(new[] { "tripeaks", "newgame" }, Game.Gui());

        Engine.Run(2);
        // After 2 s falling cards exist, each with a card face and a scale from 0.3 to 1; a frame
        // moves one further down in z and turns it.
        var card = ((empty[])UnityEngine.Object.FindObjectsOfType(typeof(empty))).First();
        Assert.StartsWith("card ", card.mats[1].mainTexture.name);
        Assert.InRange(card.transform.localScale.x, 0.3f, 1f);
        var (z, turn) = (card.transform.position.z, card.transform.rotation);
        Engine.Frame();
        Assert.True(card.transform.position.z < z);
        Assert.NotEqual(turn, card.transform.rotation);

        // 11 s later that card is gone, and no remaining card is below -7 in z.
        Engine.Run(11);
        Assert.False(card);
        Assert.All((empty[])UnityEngine.Object.FindObjectsOfType(typeof(empty)), c => Assert.True(c.transform.position.z >= -7));
    }
}
