/*
 * Shows, for each live point that is off screen, a pooled alert icon pinned to the screen edge in
 * the point's direction. Start builds a pool of ten hidden alerts. UpdateAlerts rebinds them to
 * the current spawn list, and Update moves each bound alert every frame. SetPointsUI sets the
 * score label and briefly enlarges it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PointsRender : MonoBehaviour
{
    public GameObject PointsAlertUI_pref;
    public GameObject AlertsContainer_UI;
    public GameObject Ship;
    public PointsSpawn Spawner;
    public Text ScoreText;
    List<GameObject> alerts;
    Dictionary<GameObject, GameObject> matching;
    Vector3 screenCenter;
    Vector2 heightAndWidth;
    Vector2 heightAndWidth_img;
    float heightByWidth;
    Vector3 defaultScoreTextScale;

    void Start()
    {
        defaultScoreTextScale = ScoreText.gameObject.transform.localScale;

        // Edge inset for the icon: 10.5 scaled by the screen size relative to 383 × 681, so the
        // icon stays inside the edge.
        heightAndWidth_img.x = 10.5f * (Screen.width / 383f);
        heightAndWidth_img.y = 10.5f * (Screen.height / 681f);

        heightAndWidth.x = Camera.main.pixelWidth;
        heightAndWidth.y = Camera.main.pixelHeight;
        heightByWidth = heightAndWidth.y / heightAndWidth.x;
        // The ship's screen position is taken once here and used as the center for every later
        // frame.
        screenCenter = Camera.main.WorldToScreenPoint(Ship.transform.position);

        matching = new Dictionary<GameObject, GameObject>();
        alerts = new List<GameObject>();

        for (int i = 0; i < 10; ++i)
        {
            GameObject alert = Instantiate(PointsAlertUI_pref);
            alert.transform.SetParent(AlertsContainer_UI.transform, false);
            alert.SetActive(false);
            alert.transform.position = new Vector3(-100, -100, 0);
            alerts.Add(alert);
        }
    }

    void Update()
    {
        foreach (KeyValuePair<GameObject, GameObject> entry in matching)
        {
            // entry.Key - гильза
            // entry.Value - алерт
            Vector3 pos = Camera.main.WorldToScreenPoint(entry.Key.transform.position);
            Vector3 centerCalc = pos - screenCenter;
            // Off screen means more than half a screen width or height from the ship's screen
            // position.
            if (Mathf.Abs(centerCalc.x) > heightAndWidth.x / 2 || Mathf.Abs(centerCalc.y) > heightAndWidth.y / 2)
            {
                float kAngle = centerCalc.y / centerCalc.x;
                Vector3 newPos = Vector3.zero;
                // Compares slope with the screen's height/width ratio to pick the edge. Example: a
                // 400 × 800 camera gives ratio 2. An offset of (600, 300) has slope 0.5 and lands
                // on the right edge at x = 200 − inset, y = 0.5x. An offset of (100, 900) has
                // slope 9 and lands on the top edge at y = 400 − inset, x = y / 9.
                if (kAngle < heightByWidth && kAngle > -heightByWidth)
                {
                    if (centerCalc.x > 0)
                    {
                        newPos.x = heightAndWidth.x / 2 - heightAndWidth_img.x;
                        newPos.y = newPos.x * kAngle;
                    }
                    else
                    {
                        newPos.x = -heightAndWidth.x / 2 + heightAndWidth_img.x;
                        newPos.y = newPos.x * kAngle;
                    }

                }
                else
                {
                    if (centerCalc.y > 0)
                    {
                        newPos.y = heightAndWidth.y / 2 - heightAndWidth_img.y;
                        newPos.x = newPos.y / kAngle;
                    }
                    else
                    {
                        newPos.y = -heightAndWidth.y / 2 + heightAndWidth_img.y;
                        newPos.x = newPos.y / kAngle;
                    }
                }

                entry.Value.transform.position = newPos + screenCenter;

            }
            else
            {
                // On-screen points need no alert, so it is parked outside the visible area.
                entry.Value.transform.position = new Vector3(-100, -100, 0);
            }

        }
    }

    public void UpdateAlerts()
    {
        clearAlerts();
        int index = 0;
        // Destroyed objects test false and are skipped. There must be no more than ten live
        // points, the size of the pool.
        Spawner.ObjPoints.ForEach((point) =>
        {
            if (point)
            {
                matching.Add(point, alerts[index]);
                alerts[index].SetActive(true);
                index += 1;
            }
        });
    }

    void clearAlerts()
    {
        matching.Clear();
        alerts.ForEach((alert) =>
        {
            alert.gameObject.SetActive(false);
        });
    }

    public void SetPointsUI(int count)
    {
        ScoreText.text = count.ToString();
        StartCoroutine(animatePointsUI());
    }
    

    IEnumerator animatePointsUI()
    {
        // Uses unscaled time, so the animation also runs while Time.timeScale is 0.
        float duration = 0.5f;
        float startTime = Time.unscaledTime;
        float current = 0;

        while (current < duration)
        {
            // Scale starts at 1.9 times the default and shrinks linearly: at 0.25 s it is 0.5 ×
            // 0.9 + 1 = 1.45 times.
            ScoreText.gameObject.transform.localScale = ((1 - current / duration) * 0.9f + 1) * defaultScoreTextScale;
            yield return new WaitForEndOfFrame();
            current = Time.unscaledTime - startTime;
        }

        ScoreText.gameObject.transform.localScale = defaultScoreTextScale;
    }
}
