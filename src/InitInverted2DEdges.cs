using UnityEngine;

public class InitInverted2DEdges : MonoBehaviour {
	public int NumEdges;
	public float Radius;


	// Use this for initialization
	void Start () {
		// Set up the edge collider.
		EdgeCollider2D edge = GetComponent<EdgeCollider2D>();
		
		// Get the verticies that describe the edge's shape.
		Vector2[] verts = new Vector2[NumEdges + 1];
		// Places NumEdges points evenly on a circle; for 4 edges they sit at 0, 90, 180 and 270
		// degrees, and a last point at 360 joins the ring back to the first.
		for (int i = 0; i <= NumEdges; i++)
		{
			float theta = 2 * Mathf.PI * i /NumEdges;

			float x = Radius * Mathf.Cos(theta);
			float y = Radius * Mathf.Sin(theta);

			verts[i] = new Vector2(x, y);
		}
		
		// Assign the verticies to the edge collider.
		edge.points = verts;
	}
}
