/*
 * Makes touch input act like mouse clicks. For each touch this frame, it casts a ray from this
 * object's camera through the touch point. A touch that has just begun sends OnMouseDown to the
 * first object hit, and a stationary touch sends OnMouseOver. Moving or ending touches send
 * nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class sendMouseEvent : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        RaycastHit _hit = default(RaycastHit);
        for (int i = 0; i < Input.touchCount; ++i)
        {
            Debug.Log("touchCount");
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                Ray _ray = camera.ScreenPointToRay(Input.GetTouch(i).position);
                if (Physics.Raycast(_ray, out _hit))
                {
                    _hit.transform.gameObject.SendMessage("OnMouseDown");
                }
            }
            else if (Input.GetTouch(i).phase == TouchPhase.Stationary)
            {
                Ray _ray = camera.ScreenPointToRay(Input.GetTouch(i).position);
                if (Physics.Raycast(_ray, out _hit))
                {
                    _hit.transform.gameObject.SendMessage("OnMouseOver");
                }
            }
        }
    }
}
