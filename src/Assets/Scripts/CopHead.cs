/*
 * Handles the stomp on a cop dog's head. When a collider tagged Feet enters, it stops the parent
 * CopDogScript, kills it, and sets the stomping player's movementY.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class CopHead : MonoBehaviour
{
    public CopHead()
        : base()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Feet")
        {
            // The Feet collider and the head collider are children, so both scripts are looked up
            // from their parents.
            var playerMovement = (PlayerMovement)coll.GetComponentInParent(typeof(PlayerMovement));
            var copDogScript = (CopDogScript)gameObject.GetComponentInParent(typeof(CopDogScript));
            // The hit check lets a dog be killed only once during its one-second death delay.
            if (!copDogScript.hit)
            {
                // Zeroing both values keeps Update's clamp at zero, so the dog stops and Run turns
                // off.
                copDogScript.movementX = 0;
                copDogScript.speedModifier = 0;
                copDogScript.dead();
                playerMovement.movementY = 0.5f;
            }
        }
    }
}
