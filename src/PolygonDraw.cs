/*
 * Keeps the mesh on this object filled as a triangle fan over point objects, starting from the
 * four found as Point - 0 to Point - 3. Update copies point positions into the vertices each frame
 * and pushes vertices and triangles to the mesh. Space appends an extrapolated point and rebuilds
 * the fan, and RecalculateTriangles rebuilds it fanning from a given point.
 */
using UnityEngine;
using System.Collections.Generic;

public class PolygonDraw : MonoBehaviour 
{
	Mesh mesh;

	List<Vector3> vertices = new List<Vector3>();
	List<int> triangles = new List<int>();
	List<GameObject> points = new List<GameObject>();

	/// <summary>
	/// Number of triangle indices: 3 for each of the n-2 fan triangles.
	/// </summary>
	int numberOfTri;
	
	/// <summary>
	/// Fan counters; each build resets them to 0, 1, 2 when done so the next build starts there.
	/// </summary>
	int currentInitialPoint;
	int currentMiddlePoint = 1;
	int currentFinalPoint = 2;
	int triangleNumber;
	
	bool recalculating;
	
	void Start () 
	{
		mesh = GetComponent<MeshFilter>().mesh;
		
		for(int i = 0; i < 4; i ++)
		{
			points.Add(GameObject.Find("Point - " + i));
			vertices.Add(points[i].transform.position);
		}

		numberOfTri = (vertices.Count - 2) * 3;

		// Fans from vertex 0: with 4 points this gives 0,1,2 then 0,2,3.
		while(triangles.Count < numberOfTri)
		{
			triangles.Add(currentInitialPoint);
			triangles.Add(currentMiddlePoint);
			triangles.Add(currentFinalPoint);

			currentMiddlePoint += 1;
			currentFinalPoint += 1;
		}

		currentInitialPoint = 0;
		currentMiddlePoint = 1;
		currentFinalPoint = 2;
	}

	void Update () 
	{
		for(int i = 0; i < vertices.Count; i ++)
		{
			vertices[i] = points[i].transform.position;
		}

		if(Input.GetKeyDown(KeyCode.Space))
		{
			GameObject newPoint = new GameObject();
			newPoint.name = "Point " + points.Count;
			
			// The new point sits beside the last vertex, one step of the last edge on from it.
			newPoint.transform.position = new Vector3(vertices[vertices.Count - 1].x * 2f - vertices[vertices.Count - 2].x, vertices[vertices.Count - 1].y * 2f - vertices[vertices.Count - 2].y, 0);
			
			points.Add(newPoint);
			vertices.Add(points[points.Count - 1].transform.position);

			numberOfTri = (vertices.Count - 2) * 3;

			triangles = new List<int>();
			
			while(triangles.Count < numberOfTri)
			{
				triangles.Add(currentInitialPoint);
				triangles.Add(currentMiddlePoint);
				triangles.Add(currentFinalPoint);
				
				currentMiddlePoint += 1;
				currentFinalPoint += 1;
			}
			
			currentInitialPoint = 0;
			currentMiddlePoint = 1;
			currentFinalPoint = 2;
		}

		if(!recalculating)
		{
			// Vertices are assigned before triangles so the new indices refer to vertices already
			// in the mesh.
			mesh.vertices = vertices.ToArray();
			mesh.triangles = triangles.ToArray();
		}
	}

	/// <summary>
	/// Rebuilds the fan from pointObj's index with wraparound; with 4 points and index 2 it gives
	/// 2,3,0 then 2,0,1. The mesh is cleared here and refilled by the next Update.
	/// </summary>
	public void RecalculateTriangles(GameObject pointObj)
	{
		recalculating = true;
		mesh.Clear();

		Debug.Log("recalculate");

		triangleNumber = points.IndexOf(pointObj);

		currentInitialPoint = triangleNumber;
		currentMiddlePoint = currentInitialPoint + 1;
		if(currentMiddlePoint >= vertices.Count)
		{
			currentMiddlePoint = 0;
		}
		currentFinalPoint = currentMiddlePoint + 1;
		if(currentFinalPoint >= vertices.Count)
		{
			currentFinalPoint = 0;
		}
		
		triangles = new List<int>();
		
		while(triangles.Count < numberOfTri)
		{
			triangles.Add(currentInitialPoint);
			triangles.Add(currentMiddlePoint);
			triangles.Add(currentFinalPoint);

			currentMiddlePoint ++;
			if(currentMiddlePoint >= vertices.Count)
			{
				currentMiddlePoint = 0;
			}
			
			currentFinalPoint = currentMiddlePoint + 1;
			if(currentFinalPoint >= vertices.Count)
			{
				currentFinalPoint = 0;
			}
		}
		
		currentInitialPoint = 0;
		currentMiddlePoint = 1;
		currentFinalPoint = 2;

		recalculating = false;
	}
}
