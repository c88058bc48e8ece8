using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fills the outline of the key points with triangles in the x-y plane. A simple outline gets
/// n - 2 triangles; a self-crossing or flat one gets fewer, which is how callers tell it apart.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
public class PolyMesh : MonoBehaviour
{
	public List<Vector3> keyPoints = new List<Vector3>();
	public List<Vector3> curvePoints = new List<Vector3>();
	public List<bool> isCurve = new List<bool>();

	public void BuildMesh()
	{
		List<int> triangles = new List<int>();
		List<int> outline = new List<int>();
		float winding = 0f;

		for(int i = 0; i < keyPoints.Count; i ++)
		{
			outline.Add(i);
			if(i >= 2)
			{
				winding += Cross(0, i - 1, i);
			}
		}

		// Ear clipping: a corner that turns the outline's way and holds no other point is cut off,
		// until no such corner is left. A flat outline has no winding and so no corner to cut.
		bool clipped = !IsSelfCrossing();
		while(clipped && outline.Count >= 3)
		{
			clipped = false;
			for(int i = 0; i < outline.Count && !clipped; i ++)
			{
				int a = outline[(i + outline.Count - 1) % outline.Count];
				int b = outline[i];
				int c = outline[(i + 1) % outline.Count];

				if(Cross(a, b, c) * winding > 0f && !outline.Exists(p => p != a && p != b && p != c && Cross(a, b, p) * winding >= 0f && Cross(b, c, p) * winding >= 0f && Cross(c, a, p) * winding >= 0f))
				{
					triangles.AddRange(new int[] {a, b, c});
					outline.RemoveAt(i);
					clipped = true;
				}
			}
		}

		Mesh mesh = GetComponent<MeshFilter>().mesh;
		mesh.Clear();
		mesh.vertices = keyPoints.ToArray();
		mesh.triangles = triangles.ToArray();
	}

	bool IsSelfCrossing()
	{
		int n = keyPoints.Count;
		for(int i = 0; i < n; i ++)
		{
			for(int j = i + 2; j < n; j ++)
			{
				int iNext = (i + 1) % n;
				int jNext = (j + 1) % n;
				if(jNext != i && Cross(i, iNext, j) * Cross(i, iNext, jNext) < 0f && Cross(j, jNext, i) * Cross(j, jNext, iNext) < 0f)
				{
					return true;
				}
			}
		}
		return false;
	}

	float Cross(int a, int b, int c)
	{
		return (keyPoints[b].x - keyPoints[a].x) * (keyPoints[c].y - keyPoints[a].y) - (keyPoints[b].y - keyPoints[a].y) * (keyPoints[c].x - keyPoints[a].x);
	}
}
