/*
 * Publishes the main camera script and player car transform as statics for the audience scripts.
 * The car is found by the "Player" tag, polled every 0.2 s until present; a second timer restarts
 * the search whenever the reference reads as null, such as after the car is destroyed.
 */
using UnityEngine;

public class PlayerCarTransform : MonoBehaviour
{
    public static Transform PlayerCarTransf { get; private set; }
    public static MainCameraScript MainCameraScript { get; private set; }

    void Awake()
    {
        MainCameraScript = FindObjectOfType<MainCameraScript>();

        InvokeRepeating(nameof(SearchForPlayerCar), 0.02f, 0.2f);
        InvokeRepeating(nameof(CheckIfPlayerCarIsNull), 1f, 0.1f);
    }

    void CheckIfPlayerCarIsNull()
    {
        if (!PlayerCarTransf)
        {
            InvokeRepeating(nameof(SearchForPlayerCar), 0.02f, 0.2f);
        }
    }

    void SearchForPlayerCar()
    {
        if (GameObject.FindGameObjectWithTag("Player"))
        {
            PlayerCarTransf = GameObject.FindGameObjectWithTag("Player").transform;
            // Stops polling once found; the watchdog restarts it if needed.
            CancelInvoke(nameof(SearchForPlayerCar));
        }
    }
}
