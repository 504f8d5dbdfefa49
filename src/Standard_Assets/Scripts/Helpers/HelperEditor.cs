/*
 * Declares an empty component with no behaviour.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class HelperEditor : MonoBehaviour
{
	
}
