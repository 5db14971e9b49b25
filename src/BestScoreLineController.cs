/*
 * Places a best-distance line ahead of the player through SetLineToDist. Update then steps the
 * line vertically toward the player every half second and eases the score label toward the
 * player's height each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class BestScoreLineController : MonoBehaviour {
    [SerializeField]
    GameObject line;
    [SerializeField]
    Transform hero;
    [SerializeField]
    Text bestScoreTitle;
    [SerializeField]
    Canvas canvasForBestLabel;
    /// <summary>
    /// Size of one jump, applied whenever the line is more than 5.78 units above or below the
    /// player.
    /// </summary>
    const float lineOffsetStep = 9.7999f;
    float timeTicks = 1f;
    void Start() {
        DeactivateLine();
    }
    void Update() {
        // timeTicks grows by only 0.5 per check, so after a long gap the check runs on consecutive
        // frames until it catches up with Time.time.
        if (Time.time > timeTicks) {
            timeTicks += 0.5f;
            if (Mathf.Abs(line.transform.position.y - hero.transform.position.y) > 5.78f) {
                if (line.transform.position.y > hero.transform.position.y) {
                    line.transform.position += Vector3.down * lineOffsetStep;
                    canvasForBestLabel.transform.position -= Vector3.down * lineOffsetStep;
                } else {
                    line.transform.position += Vector3.up * lineOffsetStep;
                    canvasForBestLabel.transform.position -= Vector3.up * lineOffsetStep;
                }
            }
        }

        Vector3 newLabelPos = canvasForBestLabel.transform.position;
        float deltaY = hero.transform.position.y - newLabelPos.y;
        // Moves the label by a deltaTime fraction of the gap: a gap of 2 at a deltaTime of 0.02
        // moves it 0.04.
        newLabelPos.y += deltaY * Time.deltaTime;
        canvasForBestLabel.transform.position = newLabelPos;
    }
    public void SetLineToDist(float bestScore) {
        if (bestScore <= 0) {
            line.SetActive(false);
            return;
        }
        bestScoreTitle.text = Mathf.RoundToInt(bestScore).ToString();
        // Makes the distance check run on the next frame.
        timeTicks = Time.time;
        var recordInUnits = bestScore / GameGlobalParams.MetersPerUnit;
        line.transform.position = new Vector3(
            hero.transform.position.x + recordInUnits,
            hero.position.y,
            0);
        line.SetActive(true);
    }
    public void DeactivateLine() {
        line.SetActive(false);
    }
}
