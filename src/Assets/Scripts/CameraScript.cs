/*
 * Keeps the camera centred on the player each frame by copying the player's x and y into this
 * object's position.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class CameraScript : MonoBehaviour
{
    public Transform player;

    public CameraScript()
        : base()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // Position is a struct, so each axis is set on a copy and written back. z is never
        // touched, so the camera keeps its own depth.
        var transform = this.gameObject.transform;
        var position = transform.position;
        position.x = this.player.transform.position.x;
        transform.position = position;
        var transform2 = this.gameObject.transform;
        var position2 = transform2.position;
        position2.y = this.player.transform.position.y;
        transform2.position = position2;
    }
}
