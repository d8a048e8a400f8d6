using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The level this scene plays, and the world best read from the score server: plain text with the
/// name on its first line and the points on its second.
/// </summary>
[Serializable]
public class postscore : MonoBehaviour
{
    public int currentLevel;

    public string bestNIK = string.Empty;

    public string bestPoint = string.Empty;

    /// <summary>The score server's address; with none set, nothing is asked.</summary>
    public string worldBestURL = string.Empty;

    public virtual void Awake()
    {
        currentLevel = PlayerPrefs.GetInt("levelToStart");
    }

    public virtual void Start()
    {
        if (worldBestURL != string.Empty)
            StartCoroutine(LoadWorldBest());
    }

    public virtual IEnumerator LoadWorldBest()
    {
        WWW www = new WWW(worldBestURL);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("[postscore] world best : " + www.error);
            yield break;
        }
        string[] lines = www.text.Split('\n');
        bestNIK = lines[0].Trim();
        bestPoint = lines[1].Trim();
    }
}
