/*
 * Drives a 2D platformer character by moving its transform directly each frame rather than through
 * physics forces. Update reads input, builds horizontal and vertical speeds, applies them to the
 * position, then calls raycastingCheck to push the character back out of any solid on the chosen
 * layer and to set the grounded flag. The next frame's gravity and jump logic depend on that flag.
 * initiateHit starts the hurt and invincibility timers and spills jewels through spillJewels. The
 * animator's booleans are refreshed from the resulting state at the end of each unpaused frame.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerMovement : MonoBehaviour
{
	/// <summary>
	/// Selects the input axis and jump button this instance reads: "Horizontal" and "Fire1", or
	/// "Horizontal-2" and "Fire1-2".
	/// </summary>
	public bool player1 = true;
	public bool player2;

	/// <summary>
	/// Prefab cloned by spillJewels; its clones get a velocity through rigidbody2D, so it needs a
	/// Rigidbody2D.
	/// </summary>
	public GameObject jewel;
	
	[HideInInspector]
	public float xAxis;
	[HideInInspector]
	public float yAxis;

	public Animator anim;

	/// <summary>
	/// Changed by initiateHit, which drops up to five jewels per hit.
	/// </summary>
	public int jewelCount;
	public int storedScore;

	[HideInInspector]
	public bool hit = false;
	[HideInInspector]
	public float hitTime = 0;
	[HideInInspector]
	public bool invincible = false;
	[HideInInspector]
	public float invincibilityTime = 0;
	
	public float movementX = 0;
	public float maxSpeed = 0.212f;
	public float speedModifier = 1;
	public float horizontalSlowDown = 0.5f;
	
	public float movementY = 0;
	public float initialImpulse = 0.5f;
	[HideInInspector]
	public Vector2 jumpStartPosition;
	public float maxJumpHeight = 11f;
	public float placeInJump = 0;
	public float fallSpeed = 0.015f;
	public float fallSpeedMultiplier = 1;
	public float maxFallSpeed = 1.5f;

	public bool grounded = false;
	public bool jumping = false;
	public bool falling = false;

	public AudioSource hitSound;
	public AudioSource jumpSound;
	public AudioSource jewelGet;

	public string startDirection = "right";
	public string direction = "right";
	public GameObject objectDirection;

	public System.Object lastDirection;

	public LayerMask layerToRaycastAgainst;
	[HideInInspector]
	public float heightUp;
	[HideInInspector]
	public float heightDown;
	[HideInInspector]
	public float widthLeft;
	[HideInInspector]
	public float widthRight;
	
	public virtual void Start ()
	{
		// Half of the box collider's size on each axis, used as the offset from the collider's
		// edge to the transform position when raycastingCheck snaps the character against a
		// surface.
		var heightValue = 0.5f * ((BoxCollider2D)this.gameObject.GetComponent (typeof(BoxCollider2D))).size.y;
		heightUp = heightValue;
		heightDown = heightValue;

		var widthValue = 0.5f * ((BoxCollider2D)this.gameObject.GetComponent (typeof(BoxCollider2D))).size.x;
		widthLeft = widthValue;
		widthRight = widthValue;
	}
	
	public virtual void Update ()
	{
		if (GameController.pause == false) {
		
			xAxis = setXAxis ();
			yAxis = setYAxis ();
		
			if (hit == false) {
				// Input accumulates into the speed each frame, capped at ±maxSpeed: with movementX
				// 0.1 and xAxis -1, 0.1 - 1 = -0.9 is clamped to -0.212.
				movementX = Mathf.Clamp (xAxis * speedModifier + movementX, -maxSpeed, maxSpeed);
				// With no input, friction pulls the speed toward zero without crossing it; with
				// the defaults, 0.5 is larger than the 0.212 cap, so the character stops within
				// one frame.
				if (xAxis == 0) {
					if (direction == "right") {
						movementX = Mathf.Clamp (movementX - horizontalSlowDown, 0, maxSpeed);
					}
					if (direction == "left") {
						movementX = Mathf.Clamp (movementX + horizontalSlowDown, -maxSpeed, 0);
					}
				}
				// When the speed's sign differs from the facing direction, the speed is zeroed and
				// the facing flips, so a reversal spends one frame standing before accelerating
				// the other way.
				if (movementX < 0) {
					if (direction == "right") {
						movementX = 0;
					}
					direction = "left";
				}
				if (movementX > 0) {
					if (direction == "left") {
						movementX = 0;
					}
					direction = "right";
				}
			} else {
				movementX = 0;
			}

			if (hit && Time.time - hitTime > 1) {
				hit = false;
			}

			if (invincible && Time.time - invincibilityTime > 3) {
				invincible = false;
			}
		
			if (grounded == true) {
				movementY = 0;
			}
		
			// Gravity applies only when not grounded and not in a held jump; during a held jump,
			// the jump branch below does the slowing instead.
			if (grounded == false && jumping == false) {
				movementY = movementY - fallSpeed;
			}
			
			if (player1 == true) {
				
				// Starts a jump only from the ground. It records the start position so that the
				// height climbed can be measured from it.
				if (Input.GetButtonDown ("Fire1") && grounded == true && jumping == false) {
					grounded = false;
					jumping = true;
					jumpSound.Play ();
					jumpSound.loop = false;
					jumpStartPosition = gameObject.transform.position;
					movementY = initialImpulse;
				}
				if (Input.GetButton ("Fire1") && jumping == true) {
					placeInJump = gameObject.transform.position.y - jumpStartPosition.y;
				
					// The deceleration depends on the height climbed: with maxJumpHeight 11, below
					// 5.5 it is fallSpeed per frame, between 5.5 and 8.25 it is fallSpeed times
					// fallSpeedMultiplier, and above 8.25 it is zero. Past 11, the rise stops and
					// the fall begins.
					if (placeInJump < maxJumpHeight - (maxJumpHeight / 2)) {
						movementY = movementY - fallSpeed;
					} else if (placeInJump > maxJumpHeight - (maxJumpHeight / 2) && placeInJump < maxJumpHeight - (maxJumpHeight / 4)) {
						movementY = movementY - (fallSpeed * fallSpeedMultiplier);
					}
				
					if (placeInJump > maxJumpHeight) {
						movementY = 0;
						jumping = false;
						falling = true;
					}
				}
			
				if (Input.GetButtonUp ("Fire1") && jumping == true && falling == false) {
					movementY = 0;
					jumping = false;
				}
			
				// Once the upward speed has run out, the character counts as falling. This also
				// catches the -0.001 that raycastingCheck sets after a ceiling hit.
				if (movementY < 0) {
					falling = true;
					jumping = false;
				}
			}
			
			if (player2 == true) {
				
				if (Input.GetButtonDown ("Fire1-2") && grounded == true && jumping == false) {
					grounded = false;
					jumping = true;
					jumpSound.Play ();
					jumpSound.loop = false;
					jumpStartPosition = gameObject.transform.position;
					movementY = initialImpulse;
				}
				if (Input.GetButton ("Fire1-2") && jumping == true) {
					placeInJump = gameObject.transform.position.y - jumpStartPosition.y;
				
					if (placeInJump < maxJumpHeight - (maxJumpHeight / 2)) {
						movementY = movementY - fallSpeed;
					} else if (placeInJump > maxJumpHeight - (maxJumpHeight / 2) && placeInJump < maxJumpHeight - (maxJumpHeight / 4)) {
						movementY = movementY - (fallSpeed * fallSpeedMultiplier);
					}
				
					if (placeInJump > maxJumpHeight) {
						movementY = 0;
						jumping = false;
						falling = true;
					}
				}
			
				if (Input.GetButtonUp ("Fire1-2") && jumping == true && falling == false) {
					movementY = 0;
					jumping = false;
				}
			
				if (movementY < 0) {
					falling = true;
					jumping = false;
				}
			}

			if (objectDirection) {

				// If startDirection is "right", only the sign of the child's x scale is flipped,
				// so its size is kept. Otherwise x is set to fixed values, -2 when facing right
				// and 2 when facing left.
				if (startDirection == "right") {
					if (direction == "right") {
						if (objectDirection.gameObject.transform.localScale.x < 0) {
							var tempScaleLeftX = objectDirection.gameObject.transform.localScale.x * -1;
							var tempScaleLeft = objectDirection.gameObject.transform.localScale;
							tempScaleLeft.x = tempScaleLeftX;
							objectDirection.gameObject.transform.localScale = tempScaleLeft;
						}
					}
					if (direction == "left") {
						if (objectDirection.gameObject.transform.localScale.x > 0) {
							var tempScaleRightX = objectDirection.gameObject.transform.localScale.x * -1;
							var tempScaleRight = objectDirection.gameObject.transform.localScale;
							tempScaleRight.x = tempScaleRightX;
							objectDirection.gameObject.transform.localScale = tempScaleRight;
						}
					}
				}
				else {
					if (direction == "right") {
						var scaleLeftX = -2;
						var scaleLeft = objectDirection.gameObject.transform.localScale;
						scaleLeft.x = scaleLeftX;
						objectDirection.gameObject.transform.localScale = scaleLeft;
					}
					if (direction == "left") {
						var scaleRightX = 2;
						var scaleRight = objectDirection.gameObject.transform.localScale;
						scaleRight.x = scaleRightX;
						objectDirection.gameObject.transform.localScale = scaleRight;
					}
				}
			}
		
			// Applies the movement before collision correction, so raycastingCheck sees the
			// character already moved and snaps it back against any surface it overlaps.
			var tempX = gameObject.transform.position.x + movementX;
			var temp = gameObject.transform.position;
			temp.x = tempX;
			gameObject.transform.position = temp;
		
			var tempY = gameObject.transform.position.y + movementY;
			var temp2 = gameObject.transform.position;
			temp2.y = tempY;
			gameObject.transform.position = temp2;
		
			raycastingCheck ();
			
			if (movementX != 0) {
				anim.SetBool ("Run", true);
			}
			if (movementX == 0) {
				anim.SetBool ("Run", false);
			}
			if (movementY != 0) {
				anim.SetBool ("Jump", true);
			}
			if (movementY == 0) {
				anim.SetBool ("Jump", false);
			}
			if (hit) {
				anim.SetBool ("Hit", true);
			}
			if (hit == false) {
				anim.SetBool ("Hit", false);
			}
			if (invincible) {
				anim.SetBool ("Invincible", true);
			}
			if (!invincible) {
				anim.SetBool ("Invincible", false);
			}

		}

		// While paused, position is not updated and all animation flags are cleared.
		if (GameController.pause == true) {
			anim.SetBool ("Run", false);
			anim.SetBool ("Jump", false);
			anim.SetBool ("Hit", false);
			anim.SetBool ("Invincible", false);
		}
	}

	public virtual float setXAxis ()
	{
		var tempXAxis = 0f;
		// If both player flags are set, player 2's axis overwrites player 1's.
		if (player1) {
			tempXAxis = Input.GetAxis ("Horizontal");
		}
		if (player2) {
			tempXAxis = Input.GetAxis ("Horizontal-2");
		}
		return tempXAxis;
	}
	
	public virtual int setYAxis ()
	{
		// Always returns 0 here, so yAxis stays zero.
		return 0;
	}

	public virtual void initiateHit ()
	{
		hit = true;
		hitTime = Time.time;
		hitSound.Play ();
		hitSound.loop = false;
		invincible = true;
		invincibilityTime = Time.time;
		// Jewels are lost at most five per hit: 3 jewels spill all 3 and leave 0; 7 spill 5 and
		// leave 2. Zero jewels spill nothing. The first branch zeroes the count, so the second
		// cannot also fire.
		if (jewelCount > 0 && jewelCount < 5) {
			spillJewels (jewelCount);
			jewelCount = 0;
		}
		if (jewelCount >= 5) {
			spillJewels (5);
			jewelCount -= 5;
		}
	}

	public virtual void spillJewels (int jewelNum)
	{
		int jewelSpillForce = 10;
		Vector2[] jewelSpillDirection = new Vector2[] { new Vector2(-jewelSpillForce, 0), new Vector2(-jewelSpillForce, jewelSpillForce), new Vector2(0, jewelSpillForce), new Vector2(jewelSpillForce, jewelSpillForce), new Vector2(jewelSpillForce, 0) };
		// Each jewel is cloned at the player's position. Its velocity is a random entry of the
		// direction table, turned from local into world space by TransformDirection.
		for (int ind = 0; ind < (jewelNum); ind += 1) {
			var randomNum = UnityEngine.Random.Range (1, 5);
			var jewelItem = (GameObject)UnityEngine.Object.Instantiate (jewel, gameObject.transform.position, Quaternion.identity);
			jewelItem.rigidbody2D.velocity = this.transform.TransformDirection (jewelSpillDirection [randomNum]);
		}
	}

	public virtual void raycastingCheck ()
	{
		// The inset shortens each probe so that it spans one edge minus a margin at both ends;
		// this keeps the probe from also touching surfaces that only meet a corner.
		var extraRaycastSpace = 0.612f;
		// The ground probe runs rightward along the bottom edge. On a hit, the character is placed
		// half its height above the top of the hit collider, and its jump and fall state is reset.
		var rayDown =
                Physics2D.Raycast(
                    new Vector2(gameObject.collider2D.bounds.min.x + extraRaycastSpace, gameObject.collider2D.bounds.min.y),
                    Vector2.right, widthLeft * 2 - extraRaycastSpace * 2, layerToRaycastAgainst);
    
        if ((rayDown.collider != null)) {
			var tempHeightDown = rayDown.collider.collider2D.bounds.max.y + heightDown;
			var temp1 = gameObject.transform.position;
			temp1.y = tempHeightDown;
			gameObject.transform.position = temp1;
			grounded = true;
			jumping = false;
			falling = false;
		} else {
			grounded = false;
		}
		// Ceiling probe, only while rising. On a hit, the character goes just below the surface,
		// and a small negative speed makes Update switch to falling.
		if (movementY > 0) {
            var rayUpDetection =
                    Physics2D.Raycast(
                        new Vector2(gameObject.collider2D.bounds.min.x + extraRaycastSpace,
                                    gameObject.collider2D.bounds.max.y), Vector2.right, widthLeft * 2 - extraRaycastSpace * 2, layerToRaycastAgainst);

            if ((rayUpDetection.collider != null)) {
				var tempHeightUp = rayUpDetection.collider.collider2D.bounds.min.y - heightUp;
				var temp2 = gameObject.transform.position;
				temp2.y = tempHeightUp;
				gameObject.transform.position = temp2;
				movementY = -0.001f;
			} 
		}
		// Wall probes run downward along the leading side, only in the direction of motion. On a
		// hit, the character is placed half a width away from the wall's near face.
		if (movementX > 0) {
            var rayRightDetection =
                    Physics2D.Raycast(
                        new Vector2(gameObject.collider2D.bounds.max.x, gameObject.collider2D.bounds.max.y - extraRaycastSpace),
                        -Vector2.up, heightDown * 2 - extraRaycastSpace * 2, layerToRaycastAgainst);

            if ((rayRightDetection.collider != null)) {
				var tempX = rayRightDetection.collider.collider2D.bounds.min.x - widthRight;
				var temp3 = gameObject.transform.position;
				temp3.x = tempX;
				gameObject.transform.position = temp3;
			} 
		}
		if (movementX < 0) {
            var rayLeftDetection =
                    Physics2D.Raycast(
                        new Vector2(gameObject.collider2D.bounds.min.x, gameObject.collider2D.bounds.max.y - extraRaycastSpace),
                        -Vector2.up, heightDown * 2 - extraRaycastSpace * 2, layerToRaycastAgainst);

            if ((rayLeftDetection.collider != null)) {
				var tempXLeft = rayLeftDetection.collider.collider2D.bounds.max.x + widthRight;
				var temp4 = gameObject.transform.position;
				temp4.x = tempXLeft;
				gameObject.transform.position = temp4;
			} 
		}
	}
}
