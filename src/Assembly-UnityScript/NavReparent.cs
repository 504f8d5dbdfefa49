/*
 * Acts as an invisible trigger volume that, after a delay, reparents any entering object carrying
 * a Navigation component under reparentUnder, then sends msg to each notify object. With
 * autoconnect, Awake picks reparentUnder by name from a scene-wide Transform list cached in a
 * static field shared by all instances.
 */
using System;
using System.Collections;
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
        // The volume is made a kinematic trigger so it detects entries without a physical
        // response, and its renderer is hidden.
        this.rigidbody.isKinematic = this.collider.isTrigger = true;
        this.renderer.enabled = false;
        if (!this.autoconnect)
        {
            return;
        }
        // The first autoconnecting instance builds the cache, and destroying any instance clears
        // it, so later Awakes rebuild it.
        if (sceneTransforms == null)
        {
            sceneTransforms = UnityEngine.Object.FindObjectsOfType(typeof(Transform)) as Transform[];
        }
        this.reparentUnder = null;
        for (int i = 0; i < sceneTransforms.Length; i++)
        {
            // Case-insensitive name match, limited to transforms whose parent this volume sits
            // under.
            if (sceneTransforms[i].name.ToLower() == this.searchName.ToLower() && this.transform.IsChildOf(sceneTransforms[i].parent))
            {
                this.reparentUnder = sceneTransforms[i];
                break;
            }
        }
        if (!this.reparentUnder)
        {
            Debug.LogWarning(this.gameObject.name + " -> NavReparent Awake(): Autoconnect didn't find a candidate!");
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
        Navigation component = other.GetComponent<Navigation>();
        // Skips non-navigators, objects already under the target and objects already waiting, so
        // repeated trigger entries during the delay do not queue twice.
        if (!component || component.transform.parent == this.reparentUnder || this.inQueue.ContainsKey(component))
        {
            yield break;
        }
        if (this.searchTag.Length > 0 && component.gameObject.tag != this.searchTag)
        {
            yield break;
        }
        // Keyed by the component, with the queue time as the value.
        this.inQueue.Add(component, global::UnityEngine.Time.time);
        float delay = Mathf.Abs(this.delayInSeconds);
        // A negative delay counts as its magnitude; zero reparents in the same frame.
        if (!(delay <= 0f))
        {
            yield return new WaitForSeconds(delay);
        }
        component.transform.parent = this.reparentUnder;
        this.inQueue.Remove(component);
        for (int i = 0; i < this.notify.Length; i++)
        {
            GameObject go = this.notify[i];
            if (go)
            {
                go.SendMessage(this.msg);
            }
        }
    }

    public virtual void Main()
    {
    }
}
