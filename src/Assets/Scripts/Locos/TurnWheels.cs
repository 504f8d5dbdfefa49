/*
 * Spins every wheel transform around a shared axis at a rate proportional to the train's speed,
 * with the direction flipped when the train reverses; without wheels, the component logs an error
 * and removes itself.
 */
using UnityEngine;

[System.Serializable]
public class TurnWheels : MonoBehaviour
{
    public Transform[] wheels;
    public Vector3 axis = new Vector3(0, 0, 1);
    public float maxDegreesPerSecond = 360;
    
    public AddSpeed addSpeed;
    
    void Start()
    {
        if (wheels == null || wheels.Length <= 0)
        {
            Debug.LogError(gameObject.name + " -> TurnWheels ERROR: not enough wheels!");
            Destroy(this);
        }
    }

    void LateUpdate()
    {
        // A stopped train turns no wheels, except when input is locked; then the speed comes from
        // the spline follower instead.
        if (addSpeed.atSpeed <= 0 && !addSpeed.lockInput) return;
        
        // With input locked, the wheels creep at a fixed 0.1 while follow.diff is nonzero.
        // Example: speed 0.5, 360 deg/s, delta 0.02 s turns each wheel 3.6 degrees this frame.
        float speed = !addSpeed.lockInput ? addSpeed.atSpeed : (addSpeed.follow.diff == 0f ? 0 : 0.1f);
        Vector3 rot = axis * maxDegreesPerSecond * speed * Time.deltaTime * (addSpeed.reverse ? -1 : 1);
        if (rot != Vector3.zero)
            foreach (Transform wheel in wheels)
                wheel.Rotate(rot);
    }
}
