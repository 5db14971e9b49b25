/*
 * Keeps the score as a string produced by ScoreEncoding. Every change decodes the string, adds one
 * and encodes it again. Each change also updates the spawn list, the edge alerts and the score
 * label.
 */
using System.Collections.Generic;
using UnityEngine;

public class PointsController : MonoBehaviour
{
    public ScoreEncoding encoder;
    public string Points;
    public PointsSpawn spawner;
    public PointsRender render;
    public SoundManager soundManager;

    void Start()
    {
        Points = encoder.encodeScore(0);
    }

    void Update()
    {
    }

    public void RewardFrom(GameObject goFrom)
    {
        Points = encoder.encodeScore(encoder.decodeScore(Points) + 1);
        spawner.ObjPoints.Remove(goFrom);
        render.UpdateAlerts();
        render.SetPointsUI(encoder.decodeScore(Points));
        soundManager.playPickUp();
    }

    /// <summary>
    /// Scores without a collected object, so there is no spawn list or alert to update.
    /// </summary>
    public void RewardFromRockets()
    {
        Points = encoder.encodeScore(encoder.decodeScore(Points) + 1);
        render.SetPointsUI(encoder.decodeScore(Points));
    }

    public void Respawn()
    {
        render.SetPointsUI(encoder.decodeScore(Points));
        spawner.RandomSpawn();
        render.UpdateAlerts();
    }

    public void Clear()
    {
        // Every child of this transform is treated as a spawned point: it is removed from the
        // spawn list and destroyed.
        foreach (Transform child in transform)
        {
            spawner.ObjPoints.Remove(child.gameObject);
            GameObject.Destroy(child.gameObject);
        }

        render.UpdateAlerts();

        Points = encoder.encodeScore(0);
    }
}
