using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class CopDogScript : MonoBehaviour
{
    public float movementX;

    public float speedModifier;

    public float maxSpeed;

    public LayerMask layerToRaycastAgainst;

    [HideInInspector]
    public float heightDown;

    public float chaseModeStart;

    public bool chaseModeCheck;

    public LayerMask playerToRaycastAgainst;

    public string direction;

    public string startDirection;

    public GameObject objectDirection;

    public Animator anim;

    public bool hit;

    public bool invincible;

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
        int num = UnityEngine.Random.Range(0, 2);
        if (num == 0)
        {
            this.direction = "right";
        }
        else
        {
            this.direction = "left";
        }

        this.heightDown = (this.gameObject.GetComponent(typeof(BoxCollider2D)) as BoxCollider2D).size.y;
    }

    public virtual void Update()
    {
        if (!GameController.pause)
        {
            if (this.direction == "right")
            {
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
                        if (!(this.objectDirection.gameObject.transform.localScale.x >= 0))
                        {
                            var transform = this.objectDirection.gameObject.transform;
                            var localScale = transform.localScale;
                            float num;
                            localScale.x = num = this.objectDirection.gameObject.transform.localScale.x * -1;
                            Vector3 vector;
                            transform.localScale = vector = localScale;
                        }
                    }

                    if (this.direction == "left")
                    {
                        if (!(this.objectDirection.gameObject.transform.localScale.x <= 0))
                        {
                            var transform2 = this.objectDirection.gameObject.transform;
                            var localScale2 = transform2.localScale;
                            float num2;
                            localScale2.x = num2 = this.objectDirection.gameObject.transform.localScale.x * -1;
                            Vector3 vector2;
                            transform2.localScale = vector2 = localScale2;
                        }
                    }
                }
                else
                {
                    if (this.direction == "right")
                    {
                        var transform3 = this.objectDirection.gameObject.transform;
                        var localScale3 = transform3.localScale;
                        int num3;
                        localScale3.x = num3 = -2;
                        Vector3 vector3;
                        transform3.localScale = vector3 = localScale3;
                    }

                    if (this.direction == "left")
                    {
                        var transform4 = this.objectDirection.gameObject.transform;
                        var localScale4 = transform4.localScale;
                        int num4;
                        localScale4.x = num4 = 2;
                        Vector3 vector4;
                        transform4.localScale = vector4 = localScale4;
                    }
                }
            }

            var transform5 = this.gameObject.transform;
            var position = transform5.position;
            float num5;
            position.x = num5 = transform5.position.x + this.movementX;
            Vector3 vector5;
            transform5.position = vector5 = position;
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
        if (!this.hit && coll.gameObject.tag == "Player")
        {
            if (!(coll.gameObject.transform.position.y > this.gameObject.transform.position.y + 1) && !(coll.gameObject.GetComponent(typeof(PlayerMovement)) as PlayerMovement).invincible)
            {
                (coll.gameObject.GetComponent(typeof(PlayerMovement)) as PlayerMovement).initiateHit();
            }
        }

        if (coll.gameObject.tag == "Door")
        {
            if (!(Time.time - this.aliveTime <= 3) && !this.chaseModeCheck)
            {
                UnityEngine.Object.Destroy(this.gameObject);
            }
        }
    }

    public virtual void rayCastingCheck()
    {
        var value = true;
        float d = 0.612f;
        if (this.chaseModeCheck == value && !(Time.time - this.chaseModeStart < 3))
        {
            this.chaseModeCheck = false;
            this.maxSpeed /= 2;
            this.movementX = this.maxSpeed;
        }

        Action raycastCode = delegate()
        {
            this.chaseModeStart = Time.time;
            this.chaseModeCheck = true;
            this.maxSpeed *= 2;
            this.movementX = this.maxSpeed;
        };
        RaycastHit2D raycastHit2D;
        RaycastHit2D raycastHit2D2;
        if (!(this.movementX <= 0))
        {
            raycastHit2D = Physics2D.Raycast(new Vector2(this.gameObject.collider2D.bounds.max.x, this.gameObject.collider2D.bounds.max.y - d), -Vector2.up, this.heightDown - d * 2, layerToRaycastAgainst);
            if (raycastHit2D.collider != null)
            {
                this.direction = "left";
            }

            raycastHit2D2 = Physics2D.Raycast(new Vector2(this.gameObject.collider2D.bounds.max.x, this.gameObject.collider2D.bounds.max.y - d), Vector2.right, 10, playerToRaycastAgainst);
            if (!this.chaseModeCheck && raycastHit2D2.collider != null)
            {
                raycastCode();
            }
        }

        RaycastHit2D raycastHit2D3;
        RaycastHit2D raycastHit2D4;
        if (!(this.movementX >= 0))
        {
            raycastHit2D3 = Physics2D.Raycast(new Vector2(this.gameObject.collider2D.bounds.min.x, this.gameObject.collider2D.bounds.max.y - d), -Vector2.up, this.heightDown - d * 2, layerToRaycastAgainst);
            if (raycastHit2D3.collider != null)
            {
                this.direction = "right";
            }

            raycastHit2D4 = Physics2D.Raycast(new Vector2(this.gameObject.collider2D.bounds.min.x, this.gameObject.collider2D.bounds.max.y - d), new Vector2(-1, 0), 10, playerToRaycastAgainst);
            if (!this.chaseModeCheck && raycastHit2D4.collider != null)
            {
                raycastCode();
            }
        }
    }

    public virtual void dead()
    {
        this.hit = true;
        UnityEngine.Object.Destroy(this.gameObject, 1);
        this.gameObject.audio.Play();
    }

    public virtual void Main()
    {
    }
}
