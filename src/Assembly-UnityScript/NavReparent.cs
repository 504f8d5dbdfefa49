using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
[RequireComponent(typeof(Collider), typeof(Rigidbody))]
public class NavReparent : MonoBehaviour
{
    public float delayInSeconds;

    public Transform reparentUnder;

    public string searchTag;

    public bool autoconnect;

    public string searchName;

    public GameObject[] notify;

    public string msg;

    [NonSerialized]
    public static Transform[] sceneTransforms;

    public Hashtable inQueue;

    public NavReparent()
    {
        this.delayInSeconds = 5f;
        this.searchTag = string.Empty;
        this.searchName = string.Empty;
        this.msg = "Reparent";
        this.inQueue = new Hashtable();
    }

    public virtual void Awake()
    {
        ((Component)this).rigidbody.isKinematic = ((Component)this).collider.isTrigger = true;
        ((Renderer)((Component)this).renderer).enabled = false;
        if (!this.autoconnect)
        {
            return;
        }
        if (sceneTransforms == null)
        {
            sceneTransforms = (Transform[])(object)UnityEngine.Object.FindObjectsOfType(typeof(Transform)) as Transform[];
        }
        this.reparentUnder = null;
        Transform[] array = sceneTransforms;
        for (int i = 0; i < ((global::System.Array)(object)array).Length; i++)
        {
            if (((UnityEngine.Object)array[i]).name.ToLower() == this.searchName.ToLower() && ((Component)this).transform.IsChildOf(array[i].parent))
            {
                this.reparentUnder = array[i];
                break;
            }
        }
        if (!this.reparentUnder)
        {
            Debug.LogWarning((object)RuntimeServices.op_Addition(((GameObject)this.gameObject).name, " -> NavReparent Awake(): Autoconnect didn't find a candidate!"));
        }
    }

    public virtual void OnDestroy()
    {
        sceneTransforms = null;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        this.StartCoroutine_Auto(Reparent(other));
    }

    public virtual IEnumerator Reparent(Collider other)
    {
        Navigation component = ((Component)other).GetComponent<Navigation>();
        if (!component || !((UnityEngine.Object)((Component)component).transform.parent != (UnityEngine.Object)this.reparentUnder) || this.inQueue.ContainsKey(component))
        {
            yield break;
        }
        if (this.searchTag.Length > 0 && ((GameObject)((Component)component).gameObject).tag != this.searchTag)
        {
            yield break;
        }
        this.inQueue.Add(component, global::UnityEngine.Time.time);
        float delay = Mathf.Abs(this.delayInSeconds);
        if (!(delay <= 0f))
        {
            yield return new WaitForSeconds(delay);
        }
        ((Component)component).transform.parent = this.reparentUnder;
        this.inQueue.Remove(component);
        GameObject[] array = this.notify;
        for (int i = 0; i < ((global::System.Array)(object)array).Length; i++)
        {
            GameObject val = array[i];
            if ((bool)(UnityEngine.Object)val)
            {
                val.SendMessage(this.msg);
            }
        }
    }

    public virtual void Main()
    {
    }
}
