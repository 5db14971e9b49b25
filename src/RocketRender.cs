/*
 * Shows an edge-of-screen marker for each tracked rocket that is off screen. Start builds a pool
 * of 30 hidden UI markers under AlertsContainer_UI and takes the ship's screen position as the
 * centre. RocketSpawner calls UpdateAlerts after its rocket list changes, which rebinds the pool
 * to the live rockets in list order. Each frame, setAlertsPositions projects every bound rocket to
 * the screen and either clamps its marker to the screen border along the line from the centre or
 * parks it at (-100,-100) when the rocket is visible.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RocketRender : MonoBehaviour
{
    public GameObject PointsAlertUI_pref;
    public GameObject AlertsContainer_UI;
    public GameObject Ship;
    public RocketSpawner Spawner;
    private List<GameObject> alerts;
    private Dictionary<GameObject, GameObject> matching;
    private Vector3 screenCenter;
    private Vector2 heightAndWidth;
    private Vector2 heightAndWidth_img;
    private float heightByWidth;
    // Start is called before the first frame update
    void Start()
    {
        // Marker inset scales with resolution: 12.5 px on a 383 px wide screen, so a 766 px wide
        // screen gives 25 px. It keeps the marker fully inside the edge.
        heightAndWidth_img.x = 12.5f * (Screen.width / 383f);
        heightAndWidth_img.y = 12.5f * (Screen.height / 681f);
        heightAndWidth.x = Camera.main.pixelWidth;
        heightAndWidth.y = Camera.main.pixelHeight;
        // Slope of the screen diagonal. It decides whether the ray from the centre leaves through
        // a side edge or the top/bottom edge.
        heightByWidth = heightAndWidth.y / heightAndWidth.x;
        // Computed once here, so every clamp in setAlertsPositions measures from this fixed point.
        screenCenter = Camera.main.WorldToScreenPoint(Ship.transform.position);
        matching = new Dictionary<GameObject, GameObject>();
        alerts = new List<GameObject>();
        // The pool size caps the number of markers at 30; rockets beyond that get none.
        for (int i = 0; i < 30; i++)
        {
            GameObject alert = Instantiate(PointsAlertUI_pref);
            alert.transform.SetParent(AlertsContainer_UI.transform, false);
            alert.SetActive(false);
            alert.transform.position = new Vector3(-100, -100, 0);
            alerts.Add(alert);
        }
    }

    // Update is called once per frame
    void Update()
    {
        setAlertsPositions();
    }
    private void setAlertsPositions()
    {
        foreach (var item in matching)
        {
            Vector3 itemPositionInScreen = Camera.main.WorldToScreenPoint(item.Key.transform.position);
            Vector3 fromCenter = itemPositionInScreen - screenCenter;
            // A rocket counts as off screen when it is more than half a screen width or height
            // from the centre.
            if (Mathf.Abs(fromCenter.x) > heightAndWidth.x / 2 || Mathf.Abs(fromCenter.y) > heightAndWidth.y / 2)
            {
                // When fromCenter.x is 0, k is infinite, so the side test fails and the top/bottom
                // branch gives x = y / k = 0.
                float k = fromCenter.y / fromCenter.x;
                Vector3 clampedLocation = Vector3.zero;
                // Example on 1080x1920: heightByWidth is about 1.78; a rocket at (800, 200) from
                // the centre has k = 0.25, so it hits the right edge at x = 540 - inset, y = x *
                // 0.25.
                if (k < heightByWidth && k > -heightByWidth)
                {
                    if (fromCenter.x > 0)
                    {
                        clampedLocation.x = heightAndWidth.x / 2 - heightAndWidth_img.x;
                        clampedLocation.y = clampedLocation.x * k;
                    }
                    else
                    {
                        clampedLocation.x = -heightAndWidth.x / 2 + heightAndWidth_img.x;
                        clampedLocation.y = clampedLocation.x * k;
                    }
                }
                else
                {
                    if (fromCenter.y > 0)
                    {
                        clampedLocation.y = heightAndWidth.y / 2 - heightAndWidth_img.y;
                        clampedLocation.x = clampedLocation.y / k;
                    }
                    else
                    {
                        clampedLocation.y = -heightAndWidth.y / 2 + heightAndWidth_img.y;
                        clampedLocation.x = clampedLocation.y / k;
                    }
                }
                // The offset is relative to the centre and is shifted back into absolute screen
                // coordinates.
                item.Value.transform.position = clampedLocation + screenCenter;
            }
            else
            {
                item.Value.transform.position = new Vector3(-100, -100, 0);
            }

        }
    }
    /// <summary>
    /// Rockets that are destroyed or null fail the bool test and are skipped; index advances only
    /// on a binding, so the used markers are packed from the start of the pool.
    /// </summary>
    public void UpdateAlerts()
    {
        clearAlerts();
        int index = 0;
        Spawner.rocketList.ForEach(rocket =>
        {
            if (rocket && index < alerts.Count)
            {
                // The same rocket appearing twice in rocketList would make Dictionary.Add throw.
                matching.Add(rocket, alerts[index]);
                alerts[index].SetActive(true);
                index += 1;
            }
        });
    }
    /// <summary>
    /// Unbinds everything and hides the whole pool before UpdateAlerts rebinds it.
    /// </summary>
    private void clearAlerts()
    {
        matching.Clear();
        alerts.ForEach(alert =>
        {
            alert.gameObject.SetActive(false);
        });
    }
}
