/*
 * A serializable subclass that adds nothing to ShowTree, so it behaves exactly like ShowTree.
 */
using UnityEngine;

[System.Serializable]
public class Fade : ShowTree {}
