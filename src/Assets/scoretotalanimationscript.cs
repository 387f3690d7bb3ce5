/*
 * Turns off the Animator's "flash" flag when asked; Start and Update do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class scoretotalanimationscript : MonoBehaviour
{
	public void Start ()
	{
	}
	
	public void Update ()
	{
	}

	/// <summary>
	/// Needs an Animator component on this same GameObject.
	/// </summary>
	public void stopFlashing ()
	{
		((Animator)(this.gameObject.GetComponent (typeof(Animator)))).SetBool ("flash", false);
	}
}
