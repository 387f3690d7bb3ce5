/*
 * Collects jewels for the player it is attached to. Touching a jewel that has become collectable
 * removes it, increases jewelCount by one and plays the pickup sound once, unless the player is
 * currently hit.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class GetJewel : MonoBehaviour
{
    public PlayerMovement playerMovement;

    public GetJewel()
        : base()
    {
    }

    public virtual void Start()
    {
        // Cached once. The PlayerMovement must be on the same object as this script.
        this.playerMovement = (PlayerMovement)this.gameObject.GetComponent(typeof(PlayerMovement));
    }

    public virtual void Update()
    {
    }

    public virtual void OnTriggerEnter2D(Collider2D coll)
    {
        // The collectable flag makes a new jewel unreachable for its first second.
        if (coll.gameObject.tag == "Jewel" && (coll.gameObject.GetComponent(typeof(JewelScript)) as JewelScript).collectable && !this.playerMovement.hit)
        {
            UnityEngine.Object.Destroy(coll.gameObject);
            this.playerMovement.jewelCount = this.playerMovement.jewelCount + 1;
            this.playerMovement.jewelGet.Play();
            this.playerMovement.jewelGet.loop = false;
        }
    }
}
