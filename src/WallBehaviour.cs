/*
 * Gives the PolygonCollider2D a random blob-shaped outline at Start, then has ColliderToMesh build
 * a matching mesh. The path must be set before CreateMesh runs. The outline starts as 30 points on
 * a unit circle.
 */
using UnityEngine;

[RequireComponent(typeof(PolygonCollider2D))]
[RequireComponent(typeof(ColliderToMesh))]
public class WallBehaviour : MonoBehaviour {
    private PolygonCollider2D wall;

    void Awake() {
        wall = GetComponent<PolygonCollider2D>();
    }

	void Start () {
        int numPoints = 30;
        Vector2[] pts = new Vector2[numPoints];
        for (int i = 0; i < pts.Length; i++) {
            pts[i] = new Vector2(Mathf.Cos(i * 2 * Mathf.PI / pts.Length), Mathf.Sin(i * 2 * Mathf.PI / pts.Length));
        }
        float noiseLevel = .5f;
        for (int i = 0; i < pts.Length; i++) {
            int nLow = (i == 0) ? (pts.Length - 1) : (i - 1);
            int nHigh = (i == (pts.Length - 1)) ? 0 : (i + 1);
            // Each radius becomes the mean of its neighbours' current lengths, each times a random
            // factor from 0.75 to 1.25. Point 0 uses two unit neighbours, while point 29 uses two
            // already changed ones.
            pts[i] *= (pts[nLow].magnitude * (1 - noiseLevel / 2 + Random.value * noiseLevel) + pts[nHigh].magnitude * (1 - noiseLevel / 2 + Random.value * noiseLevel)) * .5f;
        }
      
        wall.SetPath(0, pts);

        GetComponent<ColliderToMesh>().CreateMesh();
    }
	
	void Update () {
	}
}
