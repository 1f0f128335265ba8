/*
 * Runs one audience member's Animator only while the player car is near. On enable it briefly
 * plays Idle, then within the first second stops playback, disables the animator and switches to
 * full culling. From about one second on, two repeating timers measure squared distance and decide
 * whether to start or stop animating. Once started, ExecuteAnimation reschedules itself and
 * cross-fades to a random clip while the member stays close and active.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimatorsAnimationState : MonoBehaviour
{
    public Animator animator;

    /// <summary>
    /// Squared distance; the starting 90000 (300 units) counts as far until the first measurement.
    /// </summary>
    [HideInInspector, SerializeField]  float carDistance = 90000f;
    [HideInInspector, SerializeField] bool closeToPlayerCar = true;
    [HideInInspector, SerializeField] string currentAnimaton;

    const string Applause = "Applause";
    const string Applause2 = "Applause2";
    const string Celebration = "Celebration";
    const string Celebration2 = "Celebration2";
    const string Celebration3 = "Celebration3";
    [HideInInspector, SerializeField] List<string> animationsList;
    [HideInInspector, SerializeField] Transform thisTransform;
    [HideInInspector, SerializeField] bool areAnimationsStarted;


    void OnEnable()
    {
        thisTransform = GetComponent<Transform>();
        DistanceToPlayerCar();
        closeToPlayerCar = carDistance < 2000f;

        StartInitialTempAnimation();
        Invoke(nameof(StopInitialTempAnimation), Random.Range(0.32f, 0.46f));
        Invoke(nameof(DisableThisAnimator), Random.Range(0.56f, 0.67f));
        Invoke(nameof(AnimatorCullCompletely), Random.Range(0.58f, 0.82f));

        InvokeRepeating(nameof(DistanceToPlayerCar), Random.Range(0.97f, 1.17f), Random.Range(0.08f, 0.25f));
        InvokeRepeating(nameof(UpdateMethod), Random.Range(0.97f, 1.17f), Random.Range(0.025f, 0.065f));
    }


    void StartInitialTempAnimation()
    {
        closeToPlayerCar = true;

        animator.enabled = true;
        animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        animator.Play("Base Layer.Idle", 0, 0);
        animator.StartPlayback();
    }

    void StopInitialTempAnimation()
    {
        animator.StopPlayback();
    }

    void AnimatorCullCompletely()
    {
        animator.cullingMode = AnimatorCullingMode.CullCompletely;
    }

    void DisableThisAnimator()
    {
        animator.enabled = false;
    }

    void OnDisable()
    {
        CancelInvoke();
        areAnimationsStarted = false;
        animator.StopPlayback();
    }

    void Start()
    {
        // Start runs after the first OnEnable, but ExecuteAnimation cannot fire before about one
        // second, so the list exists by then.
        animationsList = new List<string>()
        {
            Applause,
            Applause2,
            Celebration,
            Celebration2,
            Celebration3
        };
    }

    void UpdateMethod()
    {
        // 2000 is squared, so close means within about 44.7 units.
        closeToPlayerCar = carDistance < 2000f;

        if (closeToPlayerCar && !areAnimationsStarted && gameObject.activeInHierarchy)
        {
            // Coin flip each tick (every 0.025–0.065 s): a miss keeps the animator off and retries
            // next tick, staggering start times.
            if (Random.Range(0, 2) == 1)
            {
                animator.enabled = true;
                Invoke(nameof(ExecuteAnimation), Random.Range(0.02f, 2.45f));
                areAnimationsStarted = true;
            }

            else
            {
                CancelInvoke(nameof(ExecuteAnimation));
                animator.StopPlayback();
                areAnimationsStarted = false;
                animator.enabled = false;
            }
            return;
        }

        // Leaving range clears the flag so animations restart on return.
        if (!closeToPlayerCar)
        {
            CancelInvoke(nameof(ExecuteAnimation));
            animator.StopPlayback();
            areAnimationsStarted = false;
            animator.enabled = false;
        }
    }

    void DistanceToPlayerCar()
    {
        if (!PlayerCarTransform.PlayerCarTransf)
        {
            return;
        }

        carDistance = (PlayerCarTransform.PlayerCarTransf.position - thisTransform.position).sqrMagnitude;
    }

    void ExecuteAnimation()
    {
        // The integer overload excludes 5, so indices 1–4 are picked: Applause2 or a Celebration
        // clip.
        ChangeAnimationState(animationsList[Random.Range(1, 5)]);
        if (closeToPlayerCar && gameObject.activeInHierarchy)
        {
            Invoke(nameof(ExecuteAnimation), Random.Range(2.25f, 6.47f));
        }
    }


    void ChangeAnimationState(string newAnimation)
    {
        // A repeat pick leaves the running clip untouched instead of restarting it.
        if (currentAnimaton == newAnimation)
        {
            return;
        } 

        // Random normalized transition length 0.25–0.85, layer -1 finds the state by name, and a
        // random normalized transition time of 0.55–0.95.
        animator.CrossFade(newAnimation, Random.Range(0.25f, 0.85f), -1, 0, Random.Range(0.55f, 0.95f));
        currentAnimaton = newAnimation;
    }

}
