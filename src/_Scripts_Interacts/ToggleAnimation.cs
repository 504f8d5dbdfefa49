/*
 * A serializable subclass that adds nothing to PingPong, so it behaves exactly like PingPong.
 */
using UnityEngine;

[System.Serializable]
public class ToggleAnimation : PingPong {}
