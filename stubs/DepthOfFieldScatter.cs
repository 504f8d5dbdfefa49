// Stand-in for the image-effect package's depth of field (outside code, a renderer effect):
// an empty component, nothing is rendered here.
using UnityEngine;

public class DepthOfFieldScatter : MonoBehaviour
{
}
