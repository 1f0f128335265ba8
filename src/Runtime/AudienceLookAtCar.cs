/*
 * Turns a 3D audience member about its vertical axis toward the player car on a staggered
 * repeating timer.
 */
using UnityEngine;

public class AudienceLookAtCar : MonoBehaviour
{
    [HideInInspector, SerializeField] float turn_speed = 20f;

    void OnEnable()
    {
        InvokeRepeating(nameof(Update3DPeopleRotation), Random.Range(0.084f, 0.365f), Random.Range(0.046f, 0.125f));
    }
    void OnDisable()
    {
        CancelInvoke(nameof(Update3DPeopleRotation));
    }

    void Update3DPeopleRotation()
    {
        if (!PlayerCarTransform.PlayerCarTransf)
        {
            return;
        }
        RotateTowards(PlayerCarTransform.PlayerCarTransf.position);
    }

    void RotateTowards(Vector3 carPos)
    {
        // The car's height is replaced with this object's, so only yaw changes.
        var targetRotation = Quaternion.LookRotation((new Vector3(carPos.x, transform.position.y, carPos.z) - transform.position).normalized);
        // Time.deltaTime is the current frame's delta: at 60 fps, 0.0167 × 20 ≈ 0.33 of the
        // remaining angle per call.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * turn_speed);
    }
}
