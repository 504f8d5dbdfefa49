using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class VisibleCollider : MonoBehaviour
{
    public virtual void Main()
    {
    }
}
