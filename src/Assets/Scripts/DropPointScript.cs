/*
 * Acts as a bank. When a Player-tagged collider enters, the jewels that player is carrying are
 * added to storedScore and the carried count is reset to zero.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class DropPointScript : MonoBehaviour
{
    public DropPointScript()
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
        if (coll.gameObject.tag == "Player")
        {
            var playerMovement = (PlayerMovement)coll.GetComponent(typeof(PlayerMovement));
            // Example: storedScore 4 and jewelCount 3 give storedScore 7 and jewelCount 0.
            playerMovement.storedScore = playerMovement.storedScore + playerMovement.jewelCount;
            playerMovement.jewelCount = 0;
        }
    }
}
