/*
 * Makes nearby NavPlayers follow this object: for each non-empty tag, it finds every tagged object
 * within maxDistance that is not already following, gives it this transform as its single follow
 * target, starts the escort animation, and retags it so later searches by that tag no longer find
 * it.
 */
using UnityEngine;

[System.Serializable]
public class AcquireFollowers : MonoBehaviour
{
    public float maxDistance = 5;
    public string[] tagToSearch;
    public AnimationClip escortAnim;
    
    void ChooseFollowers ()
    {
        foreach (var tagName in tagToSearch)
        {
            if (tagName.Length <= 0) continue;
            GameObject[] subjects = GameObject.FindGameObjectsWithTag(tagName);
            foreach (var subject in subjects)
            {
                NavPlayer np = subject.GetComponent<NavPlayer>();
                if (!np || np.following || Vector3.Distance(np.transform.position, transform.position) > maxDistance) continue;
                np.follows = new Transform[1];
                np.follows[0] = transform;
                np.Follow(0);
                np.PlayAnimation(escortAnim);
                np.tag = "Untagged";
            }
        }
    }
}
