/*
 * Makes a jewel collectable one second after it appears.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class JewelScript : MonoBehaviour
{
    public float timer;

    public bool collectable;

    public JewelScript()
        : base()
    {
    }

    public virtual void Start()
    {
        this.timer = Time.time;
    }

    public virtual void Update()
    {
        // Example: spawned at t = 2.0, the jewel becomes collectable at the first frame after t =
        // 3.0. The flag never goes back to false.
        if (Time.time - this.timer > 1)
        {
            this.collectable = true;
        }
    }
}
