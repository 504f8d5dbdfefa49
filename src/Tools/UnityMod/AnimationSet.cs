/*
 * Per-set clip names, audio sources, one-shot odds and transition clips read by NavCrossFade.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AnimationSet
{
	public string idle = "idle";
	public string walk = "walk";
	public string run = "run";
	public AudioSource idleAudio;
	public AudioSource walkAudio;
	public AudioSource runAudio;
	public string[] oneshot;
	public float chance = 0.05f;
	public string[] transition;
}
