/*
 * Handles a player being stomped on the head. When another player's Feet collider enters, this
 * player is hit, and the player who stomped has movementY set to 0.5.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class HeadCollider : MonoBehaviour
{
    public GameObject player;

    public PlayerMovement playerMovement;

    public GameObject jewel;

    public HeadCollider()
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
            // This local is the stomping player. The field of the same name is the player who owns
            // this head.
            var playerMovement = (PlayerMovement)coll.GetComponentInParent(typeof(PlayerMovement));
            // Nothing happens if the victim is invincible or the stomper is itself hit.
            if (!this.playerMovement.invincible && !playerMovement.hit)
            {
                this.playerMovement.initiateHit();
                playerMovement.movementY = 0.5f;
            }
        }
    }
}
