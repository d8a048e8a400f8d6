/*
 * Moves this object to y = 0 at start, keeping its x and z.
 */
using System;
using UnityEngine;

[Serializable]
public class tripeaksscene : MonoBehaviour
{
    public virtual void Start()
    {
        Vector3 tmpPosTripeakScene = transform.position;
        tmpPosTripeakScene.y = 0;
        transform.position = tmpPosTripeakScene;
    }
}
