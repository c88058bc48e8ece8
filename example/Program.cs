/*
 * Builds the scene once, keeps the Control object's PolygonControl and ToolsControl, and steps
 * through the game by calling those controls or the Board helpers. Where a step finishes only
 * after a delay, it runs a frame first. Show rebuilds the picture purely from object names, so it
 * only sees polygons and corners whose numbering has no gaps.
 */
using System;
using UnityEngine;

// Plays the board as a player would and prints what the player sees after each step.
GameObject control = Board.Build();
PolygonControl polygons = control.GetComponent<PolygonControl>();
ToolsControl tools = control.GetComponent<ToolsControl>();
GameObject follower = GameObject.Find("Widget - Elastic Follow");

tools.SetElasticFollow(true);
Board.Touch(follower, 200, 100);
Console.WriteLine("The elastic follows the cursor to " + follower.transform.position);
tools.SetElasticFollow(false);
// Letting go starts a delay of more than 0.05 s and at most 0.1 s before the elastic's points
// exist, so one 0.1 s frame is enough.
Host.Frame(0.1f);
Show("Let the elastic go at pin (200, 100)");

polygons.AddPolygonPoint();
Show("Add a corner");
Board.MovePoint("Polygon 0 Point 2", 200, 200);
Show("Move C to pin (200, 200)");
polygons.CalculatePerimeter();
polygons.CalculateArea();
Show("Calculate perimeter and area");
polygons.ChangePolygonColor(new Color32(255, 0, 0, 255));
Show("Colour it red");

polygons.AddPolygonPoint();
Board.MovePoint("Polygon 0 Point 3", 300, 200);
polygons.CalculateArea();
Show("Add D and move it to pin (300, 200): the outline crosses itself");
polygons.RemoveElasticPoint();
Show("Remove the last corner");
polygons.CheckForElasticSelected(false);
Host.Frame();
Show("Deselect");

Board.NewElastic(500, 0);
Show("New elastic at the right-most pin (500, 0)");
Board.MovePoint("Polygon 0 Point 0", 200, 100);
// Moving the first elastic's A selected it, so the delete removes that one; the remaining elastic
// is renamed Polygon 0, which the next move picks up.
polygons.DeleteElastic();
Host.Frame();
Board.MovePoint("Polygon 0 Point 0", 500, 0);
polygons.CalculatePerimeter();
Show("Delete the first elastic, select the other and measure it");

PolygonDraw fan = GameObject.Find("Fan").GetComponent<PolygonDraw>();
Mesh mesh = fan.GetComponent<MeshFilter>().mesh;
// The four corner points give the fan 0,1,2,0,2,3: both triangles share vertex 0.
Console.WriteLine("Fan over the pins: triangles " + string.Join(",", mesh.triangles));
Host.Press(KeyCode.Space);
Host.Frame();
Console.WriteLine("Space: new vertex " + mesh.vertices[mesh.vertices.Length - 1] + ", triangles " + string.Join(",", mesh.triangles));
fan.RecalculateTriangles(GameObject.Find("Point - 2"));
Host.Frame();
Console.WriteLine("Around Point - 2: triangles " + string.Join(",", mesh.triangles));

void Show(string step)
{
	Console.WriteLine("== " + step);
	// Stops at the first missing index, so a polygon after a gap is never printed.
	for(int p = 0; GameObject.Find("Polygon " + p) != null; p ++)
	{
		string line = "Polygon " + p + ":";
		for(int i = 0; GameObject.Find("Polygon " + p + " Point " + i) != null; i ++)
		{
			Transform point = GameObject.Find("Polygon " + p + " Point " + i).transform;
			line += " " + point.Find("Label - Point Letter").GetComponent<UILabel>().text + point.position;
		}
		Color32 fill = GameObject.Find("Polygon " + p).GetComponent<MeshRenderer>().material.color;
		// The start width shows selection: 0.02 while selected, 0.01 after deselecting.
		float width = GameObject.Find("Line Renderer Obj " + p).GetComponent<LineRenderer>().startWidth;
		Console.WriteLine(line + "; line width " + width + "; fill " + fill.r + "," + fill.g + "," + fill.b + " alpha " + fill.a);
	}
	Console.WriteLine("Perimeter " + Text("Label - Perimeter Result") + ", area " + Text("Label - Area Result") + ", buttons alpha " + GameObject.Find("Button - Calculate Area").GetComponent<UISprite>().color.a);
}

string Text(string label)
{
	return GameObject.Find(label).GetComponent<UILabel>().text;
}
