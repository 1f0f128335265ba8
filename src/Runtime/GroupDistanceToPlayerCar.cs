using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a people group only while the player car is near its center. Two staggered timers run: one
/// stores the squared distance to the car, the other compares it with closeToCarValue and, on a
/// change of state, toggles the group object and then its listed children.
/// </summary>
public class GroupDistanceToPlayerCar : MonoBehaviour
{
    /// <summary>
    /// Squared threshold: 60000 is about 245 units.
    /// </summary>
    public float closeToCarValue = 60000f;

    public GameObject peopleGroup;
    public List<GameObject> peopleGroupChildren;

    /// <summary>
    /// Starts far (about 707 units) so nothing activates before the first measurement.
    /// </summary>
    float carDistance = 500000f;
    Transform thisGroupCenterTsf;

    bool active;

    void Start()
    {
        thisGroupCenterTsf = GetComponent<Transform>();
        InvokeRepeating(nameof(DistanceTo_PlayerCar), Random.Range(0.15f, 0.35f), Random.Range(0.08f, 0.25f));

        InvokeRepeating(nameof(UpdateMethod),Random.Range(0.15f, 0.35f), Random.Range(0.025f, 0.065f));
    }

    void UpdateMethod()
    {
        if (!PlayerCarTransform.PlayerCarTransf)
        {
            return;
        }

        // The active flag makes each transition run once; a distance exactly equal to the
        // threshold changes nothing.
        if (carDistance < closeToCarValue && !active)
        {
            peopleGroup.SetActive(true);
            StartCoroutine(ActivateThisGroupChildren(true));
            active = true;
            return;
        }

        if (carDistance > closeToCarValue && active)
        {
            peopleGroup.SetActive(false);
            StartCoroutine(ActivateThisGroupChildren(false));
            active = false;
        }
    }

    IEnumerator ActivateThisGroupChildren(bool activate)
    {
        // One child per frame spreads the activation cost; with ten children the change completes
        // over ten frames.
        foreach(GameObject child in peopleGroupChildren)
        {
            child.SetActive(activate); 
            yield return null;
        }
    }

    void DistanceTo_PlayerCar()
    {
        if (!PlayerCarTransform.PlayerCarTransf)
        {
            return;
        }
        carDistance = (PlayerCarTransform.PlayerCarTransf.position - thisGroupCenterTsf.position).sqrMagnitude;
    }
}
