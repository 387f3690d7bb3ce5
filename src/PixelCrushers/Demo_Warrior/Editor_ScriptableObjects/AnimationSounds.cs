/*
 * Plays the footsteps audio source each time footFall is called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class AnimationSounds : MonoBehaviour
{
  public AudioSource footsteps;

  public virtual void Start()
  {
  }

  public virtual void Update()
  {
  }

  public virtual void footFall()
  {
    // Requires footsteps to be assigned; otherwise this call throws.
    footsteps.Play();
  }
}
