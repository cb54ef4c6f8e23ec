/*
 * At Start, builds a quad of 2*width by 2*height centred on the origin from two triangles. Its UVs
 * run 0 to width and 0 to height, so with a repeating wrap mode the texture tiles 10 by 1 at the
 * defaults.
 */
using UnityEngine;

public class SharedTest : MonoBehaviour
{
    public float width = 10.0f;
    public float height = 1.0f;

	// Use this for initialization
	void Start ()
	{
        Mesh mesh = new Mesh();
        gameObject.GetComponent<MeshFilter>().mesh = mesh;

        var vertices = new Vector3[]
        {
            new Vector3(-width, -height, 0),
            new Vector3(width, -height, 0),
            new Vector3(-width, height, 0),
            new Vector3(width, height, 0),
        };

        int[] triangles = new int[]
        {
            0, 1, 2,
            2, 1, 3
        };

        var uv = new Vector2[]
        {
            new Vector2(0, 0),
            new Vector2(width, 0),
            new Vector2(0, height),
            new Vector2(width, height),
        };

        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
