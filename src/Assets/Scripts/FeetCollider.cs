/*
 * Holds a public player reference and, on trigger contact, tests whether the other object is
 * tagged Head.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class FeetCollider : MonoBehaviour
{
    public GameObject player;

    public FeetCollider()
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
        if (coll.gameObject.tag == "Head")
        {
        }
    }
}
