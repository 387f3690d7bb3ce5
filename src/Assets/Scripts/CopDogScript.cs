/*
 * Drives a patrolling cop-dog enemy. It walks left or right, turns at walls found by a short
 * downward ray at its leading edge, and speeds up for three seconds when a 10-unit horizontal ray
 * ahead finds the player. It hurts the player on contact unless the player is above it. CopHead
 * stops it and calls dead(). GameController.pause freezes it, and a Door trigger removes it once
 * it is older than three seconds and not chasing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class CopDogScript : MonoBehaviour
{
    /// <summary>
    /// Horizontal distance moved per frame, kept within plus or minus maxSpeed. The sign is the
    /// current direction of travel.
    /// </summary>
    public float movementX;

    /// <summary>
    /// Added to movementX each frame in the current direction. Because it is far larger than
    /// maxSpeed, the clamp reaches full speed in one frame. When it is zero, the dog stays where it
    /// is.
    /// </summary>
    public float speedModifier;

    public float maxSpeed;

    public LayerMask layerToRaycastAgainst;

    [HideInInspector]
    public float heightDown;

    /// <summary>
    /// Time.time when chase mode began; rayCastingCheck ends the chase 3 seconds later.
    /// </summary>
    public float chaseModeStart;

    public bool chaseModeCheck;

    public LayerMask playerToRaycastAgainst;

    /// <summary>
    /// Either "right" or "left". rayCastingCheck changes it, and Update turns it into the sign of
    /// movementX.
    /// </summary>
    public string direction;

    /// <summary>
    /// Selects how the sprite is flipped. "right" flips the sign of objectDirection's x scale; any
    /// other value sets the x scale to -2 or 2.
    /// </summary>
    public string startDirection;

    public GameObject objectDirection;

    public Animator anim;

    public bool hit;

    public bool invincible;

    /// <summary>
    /// Spawn time, used by the Door trigger so a dog that has just been spawned at a door is not
    /// removed at once.
    /// </summary>
    public float aliveTime;

    public CopDogScript()
        : base()
    {
        this.movementX = 0.106f;
        this.speedModifier = 1;
        this.maxSpeed = 0.106f;
        this.startDirection = "right";
    }

    public virtual void Start()
    {
        this.aliveTime = Time.time;
        // The int overload excludes its upper bound, so randomNum is 0 or 1, a fair coin for the
        // starting direction.
        int randomNum = UnityEngine.Random.Range(0, 2);
        if (randomNum == 0)
        {
            this.direction = "right";
        }
        else
        {
            this.direction = "left";
        }

        // Collider height. rayCastingCheck uses it to size its downward wall rays.
        this.heightDown = (this.gameObject.GetComponent(typeof(BoxCollider2D)) as BoxCollider2D).size.y;
    }

    public virtual void Update()
    {
        if (!GameController.pause)
        {
            if (this.direction == "right")
            {
                // Example: movementX -0.106 turning right gives 1 + (-0.106) = 0.894, clamped to
                // 0.106. The reversal therefore takes a single frame.
                this.movementX = Mathf.Clamp(this.speedModifier + this.movementX, -this.maxSpeed, this.maxSpeed);
            }
            else if (this.direction == "left")
            {
                this.movementX = Mathf.Clamp(-this.speedModifier + this.movementX, -this.maxSpeed, this.maxSpeed);
            }

            if (this.objectDirection != null)
            {
                if (this.startDirection == "right")
                {
                    if (this.direction == "right")
                    {
                        // Flips x only when its sign disagrees with the direction, so the scale is
                        // not toggled every frame.
                        if (this.objectDirection.gameObject.transform.localScale.x < 0)
                        {
                            var transform = this.objectDirection.gameObject.transform;
                            var localScale = transform.localScale;
                            localScale.x = this.objectDirection.gameObject.transform.localScale.x * -1;
                            transform.localScale = localScale;
                        }
                    }

                    if (this.direction == "left")
                    {
                        if (this.objectDirection.gameObject.transform.localScale.x > 0)
                        {
                            var transform2 = this.objectDirection.gameObject.transform;
                            var localScale2 = transform2.localScale;
                            localScale2.x = this.objectDirection.gameObject.transform.localScale.x * -1;
                            transform2.localScale = localScale2;
                        }
                    }
                }
                else
                {
                    if (this.direction == "right")
                    {
                        var transform3 = this.objectDirection.gameObject.transform;
                        var localScale3 = transform3.localScale;
                        localScale3.x = -2;
                        transform3.localScale = localScale3;
                    }

                    if (this.direction == "left")
                    {
                        var transform4 = this.objectDirection.gameObject.transform;
                        var localScale4 = transform4.localScale;
                        localScale4.x = 2;
                        transform4.localScale = localScale4;
                    }
                }
            }

            // Moves by a fixed amount per frame, so speed depends on frame rate.
            var transform5 = this.gameObject.transform;
            var position = transform5.position;
            position.x = transform5.position.x + this.movementX;
            transform5.position = position;
            // Run is on whenever movementX is nonzero. After CopHead zeroes the speed, Run turns
            // off.
            if (this.movementX != 0)
            {
                this.anim.SetBool("Run", true);
            }

            if (this.movementX == 0)
            {
                this.anim.SetBool("Run", false);
            }

            if (this.hit)
            {
                this.anim.SetBool("Hit", true);
            }

            if (!this.hit)
            {
                this.anim.SetBool("Hit", false);
            }

            this.rayCastingCheck();
        }
    }

    public virtual void OnTriggerEnter2D(Collider2D coll)
    {
        // Hurts the player only when the player's y is at most one unit above the dog, so a player
        // landing from higher up is left to CopHead. A dog that is already hit cannot hurt anyone.
        if (!this.hit && coll.gameObject.tag == "Player")
        {
            if (coll.gameObject.transform.position.y <= this.gameObject.transform.position.y + 1 && !(coll.gameObject.GetComponent(typeof(PlayerMovement)) as PlayerMovement).invincible)
            {
                (coll.gameObject.GetComponent(typeof(PlayerMovement)) as PlayerMovement).initiateHit();
            }
        }

        if (coll.gameObject.tag == "Door")
        {
            // Removal needs more than 3 seconds alive and no active chase.
            if (Time.time - this.aliveTime > 3 && !this.chaseModeCheck)
            {
                UnityEngine.Object.Destroy(this.gameObject);
            }
        }
    }

    public virtual void rayCastingCheck()
    {
        var extraRaycastSpace = 0.612f;
        // Ends a chase after 3 seconds. Halving undoes the doubling, for example 0.212 back to
        // 0.106. movementX is set positive here, but the next Update re-applies the sign from
        // direction.
        if (this.chaseModeCheck && Time.time - this.chaseModeStart >= 3)
        {
            this.chaseModeCheck = false;
            this.maxSpeed /= 2;
            this.movementX = this.maxSpeed;
        }

        // Starts a 3-second chase by doubling maxSpeed. The callers check chaseModeCheck first so
        // the speed cannot double twice.
        Action startChaseMode = delegate()
        {
            this.chaseModeStart = Time.time;
            this.chaseModeCheck = true;
            this.maxSpeed *= 2;
            this.movementX = this.maxSpeed;
        };
        if (this.movementX > 0)
        {
            // The ray starts 0.612 below the top of the leading edge and runs heightDown - 1.224
            // downward, so it stays inside the dog's height. It therefore reports walls at the
            // front edge rather than the floor.
            var rayRightDetection = Physics2D.Raycast(new Vector2(this.gameObject.collider2D.bounds.max.x, this.gameObject.collider2D.bounds.max.y - extraRaycastSpace), -Vector2.up, this.heightDown - extraRaycastSpace * 2, layerToRaycastAgainst);
            if (rayRightDetection.collider != null)
            {
                this.direction = "left";
            }

            // Looks 10 units ahead in the direction of travel for the player layer.
            var playerRightDetection = Physics2D.Raycast(new Vector2(this.gameObject.collider2D.bounds.max.x, this.gameObject.collider2D.bounds.max.y - extraRaycastSpace), Vector2.right, 10, playerToRaycastAgainst);
            if (!this.chaseModeCheck && playerRightDetection.collider != null)
            {
                startChaseMode();
            }
        }

        if (this.movementX < 0)
        {
            // Mirror of the right-hand check, using the left edge of the bounds.
            var rayLeftDetection = Physics2D.Raycast(new Vector2(this.gameObject.collider2D.bounds.min.x, this.gameObject.collider2D.bounds.max.y - extraRaycastSpace), -Vector2.up, this.heightDown - extraRaycastSpace * 2, layerToRaycastAgainst);
            if (rayLeftDetection.collider != null)
            {
                this.direction = "right";
            }

            var playerLeftDetection = Physics2D.Raycast(new Vector2(this.gameObject.collider2D.bounds.min.x, this.gameObject.collider2D.bounds.max.y - extraRaycastSpace), -Vector2.right, 10, playerToRaycastAgainst);
            if (!this.chaseModeCheck && playerLeftDetection.collider != null)
            {
                startChaseMode();
            }
        }
    }

    /// <summary>
    /// Marks the dog as hit, which sets the Hit animation, blocks further stomps and contact
    /// damage, and destroys the object after one second. The sound plays in the meantime.
    /// </summary>
    public virtual void dead()
    {
        this.hit = true;
        UnityEngine.Object.Destroy(this.gameObject, 1);
        this.gameObject.audio.Play();
    }
}
