/*
 * An empty behaviour; its only method, Main, has no body.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class VisibleCollider : MonoBehaviour
{
    public virtual void Main()
    {
    }
}
