using UnityEngine;

/// <summary>
/// Enables the Lod3AudienceLookAtCar on the same object only while playerCarCamera is within range,
/// measuring squared distance every 0.85–1.65 s and checking it on a faster timer.
/// </summary>
public class Lod3DistanceToPlayerCar : MonoBehaviour
{
    /// <summary>
    /// Starts at 100000 (about 316 units) so the script stays off until measured.
    /// </summary>
    [HideInInspector] public float cameraDistance = 100000f;
    public Transform playerCarCamera;

    [HideInInspector, SerializeField] Lod3AudienceLookAtCar lookAtCarScript;

    [HideInInspector, SerializeField] bool areEnabled;

    void Start()
    {
        lookAtCarScript = GetComponent<Lod3AudienceLookAtCar>();
        InvokeRepeating(nameof(DistanceTo_PlayerCar), Random.Range(0.15f, 0.95f), Random.Range(0.85f, 1.65f));

        InvokeRepeating(nameof(UpdateMethod), Random.Range(0.15f, 0.85f), Random.Range(0.25f, 0.65f));
    }

    void UpdateMethod()
    {

        // With no camera assigned, the look-at script is never toggled.
        if (!playerCarCamera)
        {
            return;
        }

        // 50000 is squared, about 224 units; the flag restricts toggling to changes of state.
        if (cameraDistance < 50000f && !areEnabled)
        {
            lookAtCarScript.enabled = true;
            areEnabled = true;
            return;
        }

        if (cameraDistance > 50000f && areEnabled)
        {
            lookAtCarScript.enabled = false;
            areEnabled = false;
        }

    }

    void DistanceTo_PlayerCar()
    {
        if (!playerCarCamera)
        {
            return;
        }

        cameraDistance = (playerCarCamera.position - transform.position).sqrMagnitude;
    }
}
