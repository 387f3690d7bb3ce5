/*
 * Spawns a copy of the cop prefab at the door's position every newCopsTime seconds while the game
 * is not paused.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class DoorScript : MonoBehaviour
{
    public GameObject cop;

    public float timer;

    public float newCopsTime;

    public DoorScript()
        : base()
    {
        this.newCopsTime = 5;
    }

    public virtual void Start()
    {
        this.timer = Time.time;
    }

    public virtual void Update()
    {
        // The timer keeps running during a pause, so if more than 5 seconds pass while paused, a
        // cop appears on the first unpaused frame.
        if (Time.time - this.timer > this.newCopsTime && !GameController.pause)
        {
            UnityEngine.Object.Instantiate(this.cop, this.gameObject.transform.position, Quaternion.identity);
            // Restarts the interval from the moment of the spawn.
            this.timer = Time.time;
        }
    }
}
