using System;
using UnityEngine;
using Xunit;

public class PolyMeshTests
{
	// Builds the fill of the outline; returns the triangles and their summed area.
	static (int count, float area) Fill(params float[] xy)
	{
		Host.Reset();
		PolyMesh polyMesh = new GameObject().AddComponent<PolyMesh>();
		for(int i = 0; i < xy.Length; i += 2)
		{
			polyMesh.keyPoints.Add(new Vector3(xy[i], xy[i + 1], 0f));
		}
		polyMesh.BuildMesh();

		Mesh mesh = polyMesh.GetComponent<MeshFilter>().mesh;
		float area = 0f;
		for(int t = 0; t < mesh.triangles.Length; t += 3)
		{
			Vector3 a = mesh.vertices[mesh.triangles[t]], b = mesh.vertices[mesh.triangles[t + 1]], c = mesh.vertices[mesh.triangles[t + 2]];
			area += Math.Abs((b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x)) / 2f;
		}
		return (mesh.triangles.Length / 3, area);
	}

	[Fact]
	public void SimpleOutlinesFillFullyAndOthersFewer()
	{
		// Concave L, counter-clockwise: 6 points, area 3.
		Assert.Equal((4, 3f), Fill(0, 0, 2, 0, 2, 1, 1, 1, 1, 2, 0, 2));
		// Concave notch, clockwise: 5 points, area 3.
		Assert.Equal((3, 3f), Fill(0, 0, 0, 2, 1, 1, 2, 2, 2, 0));

		// Self-crossing outlines, a flat one and two points.
		Assert.True(Fill(0, 0, 100, 100, 100, 0, 0, 100).count < 2);
		Assert.True(Fill(3, 4, 0, 1, 5, 1, 4, 4, 1, 0, 4, 2).count < 4);
		Assert.True(Fill(0, 0, 200, 0, 100, 0).count < 1);
		Assert.Equal(0, Fill(0, 0, 100, 0).count);
	}
}
