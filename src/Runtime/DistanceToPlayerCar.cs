using UnityEngine;

/// <summary>
/// Enables the AudienceLookAtCar on the same object only while the player car is near, polling
/// squared distance on one timer and acting on it on another.
/// </summary>
public class DistanceToPlayerCar : MonoBehaviour
{
    /// <summary>
    /// Starts at 50000 so the member counts as far until measured.
    /// </summary>
    [HideInInspector] public float carDistance = 50000f;
    [HideInInspector, SerializeField] AudienceLookAtCar lookAtCarScript;
    [HideInInspector, SerializeField] bool areEnabled;

    void Start()
    {
        lookAtCarScript = GetComponent<AudienceLookAtCar>();
        InvokeRepeating(nameof(DistanceTo_PlayerCar), Random.Range(0.15f, 0.35f), Random.Range(0.08f, 0.25f));

        InvokeRepeating(nameof(UpdateMethod), Random.Range(0.15f, 0.85f), Random.Range(0.25f, 0.65f));
    }

    void UpdateMethod()
    {
        if (!PlayerCarTransform.PlayerCarTransf)
        {
            return;
        }

        // 40000 is squared, about 200 units; the flag limits toggling to state changes, and
        // exactly 40000 changes nothing.
        if (carDistance < 40000f && !areEnabled)
        {
            lookAtCarScript.enabled = true;
            areEnabled = true;
            return;
        }

        if (carDistance > 40000f && areEnabled)
        {
            lookAtCarScript.enabled = false;
            areEnabled = false;
        }
    }

    void DistanceTo_PlayerCar()
    {
        if (!PlayerCarTransform.PlayerCarTransf)
        {
            return;
        }

        carDistance = (PlayerCarTransform.PlayerCarTransf.position - transform.position).sqrMagnitude;
    }
}
