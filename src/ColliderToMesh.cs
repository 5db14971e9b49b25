/*
 * Builds a flat mesh from the sibling PolygonCollider2D's points so the collider's shape can be
 * rendered. It runs in edit mode, so CreateMesh can also be used in the editor. Vertices and UVs
 * both take the raw point coordinates, and Triangulator supplies the triangle indices. Separately,
 * a 2D trigger tagged DEBUG_0 ends the game through GameStates.
 */
using UnityEngine;

[RequireComponent(typeof(PolygonCollider2D))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[ExecuteInEditMode]
public class ColliderToMesh : MonoBehaviour
{

	PolygonCollider2D pc2;

	// Use this for initialization
	void Start ()
	{
		// pc2 is only set here, so CreateMesh must not run before Start.
		pc2 = gameObject.GetComponent<PolygonCollider2D>();
	}

	void OnTriggerEnter2D(Collider2D other) {
		Debug.Log(other.name);
		if( other.tag == "DEBUG_0"){
			GameStates.Instance.defeat();
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	public void CreateMesh ()
	{
		int totalPointCount = pc2.points.Length;
		MeshFilter meshFilter = GetComponent < MeshFilter > ();

		// Generate a new mesh
		Mesh mesh = new Mesh ();
    
    Vector2[] points = pc2.points;

    Vector3[] vertices = new Vector3[totalPointCount];
		Vector2[] uvs = new Vector2[totalPointCount];

    for (int i = 0; i < totalPointCount; i++) {
      Vector2 p = points[i];
      vertices[i] = new Vector3 (p.x, p.y, 0);
      // UVs equal the local x,y coordinates, so one texture unit spans one local unit.
      uvs[i] = new Vector2(p.x, p.y);
    }
    
    // Use the triangulator to get indices for creating triangles
    Triangulator tr = new Triangulator( points );
    int[] indices = tr.Triangulate();

    // Set the mesh data
		mesh.vertices = vertices;
		mesh.triangles = indices;
    mesh.uv = uvs;

    // Set the mesh
		meshFilter.mesh = mesh;
	}
}
