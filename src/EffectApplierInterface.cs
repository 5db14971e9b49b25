/*
 * Holds the scene references that EffectApplier reaches through, such as the ship, its engine
 * sound and the rocket spawner.
 */
using UnityEngine;

public class EffectApplierInterface : MonoBehaviour
{
    public GameObject Ship;
    public GameObject Rockets;
    public GameObject GameController;
    public GameStates gameController;
    public GameObject Points;
    public GameObject Powerups;
    public RocketSpawner rocketSpawner;
    public PointsSpawn pointsSpawner;
    public AudioSource shipEngineSound;

    void Start()
    {
    }
}
