/*
 * Creates one fuse object from the prefab for each available screen resolution, lined up under
 * this transform, and gives each its resolution string for SetupFuse; the component removes itself
 * when no prefab is set.
 */
using UnityEngine;

[System.Serializable]
public class CreateFuses : MonoBehaviour
{
    public GameObject fusePrefab;
    
    void Start()
    {
        if (!fusePrefab)
        {
            Debug.LogError(gameObject.name + " -> CreateFuses ERROR: No Prefab to instantiate.");
            Destroy(this);
            return;
        }
        
        string[] list = SetResolution.GetResolutionList();
        int i = -1;
        foreach(string res in list)
        {
            i++;
            GameObject fuse = Instantiate(fusePrefab) as GameObject;
            // Fuses are 0.11 units apart along local -x. The offset becomes a world position while
            // the fuse has no parent and is kept on reparenting, so i = 2 lands at local x -0.22.
            fuse.transform.localPosition = transform.TransformPoint(i * new Vector3(-0.11f, 0, 0));
            fuse.transform.parent = transform;
            
            SetupFuse setup = fuse.GetComponent<SetupFuse>();
            setup.resolution = res;
        }
    }
}
