using UnityEngine;

/// <summary>
/// Turns a far-detail audience member about its vertical axis toward the main camera instead of the
/// car, on a slow, staggered timer.
/// </summary>
public class Lod3AudienceLookAtCar : MonoBehaviour
{
    [HideInInspector, SerializeField] readonly float turn_speed = 40f;
    public Transform PlayerCarCamera { get; set; }
    void Start()
    {
        // OnEnable runs before Start, but the first rotation is at least 0.25 s later and skips
        // while the camera is unset.
        PlayerCarCamera = PlayerCarTransform.MainCameraScript.transform;
    }

    void OnEnable()
    {
        InvokeRepeating(nameof(Update2DPeopleRotation), Random.Range(0.25f, 0.62f), Random.Range(0.37f, 0.85f));
    }
    void OnDisable()
    {
        CancelInvoke(nameof(Update2DPeopleRotation));
    }

    void Update2DPeopleRotation()
    {
        if (!PlayerCarCamera)
        {
            return;
        }
        RotateTowards(PlayerCarCamera.position);
    }

    void RotateTowards(Vector3 cameraPos)
    {
        var targetRotation = Quaternion.LookRotation((new Vector3(cameraPos.x, transform.position.y, cameraPos.z) - transform.position).normalized);
        // At 60 fps, 0.0167 × 40 ≈ 0.67 of the remaining angle per call.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * turn_speed);
    }
}
