/*
 * Checks each job of the game by building the board and driving it through the same controls and
 * Board helpers that a player's actions reach, then reading the outcome back from the objects by
 * name. A null lookup of "Polygon p Point i" is how a test shows that something was never created
 * or was removed. Time passes only through Host.Frame, so tests run explicit frames before they
 * check delayed results.
 */
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time, each on a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
	/// <summary>
	/// xUnit makes a new instance for every test, so each test starts from a scene rebuilt here;
	/// Build resets the host first.
	/// </summary>
	readonly GameObject control = Board.Build();
	PolygonControl Polygons { get { return control.GetComponent<PolygonControl>(); } }
	ToolsControl Tools { get { return control.GetComponent<ToolsControl>(); } }

	static GameObject Point(int polygon, int point)
	{
		return GameObject.Find("Polygon " + polygon + " Point " + point);
	}

	static string Letter(int polygon, int point)
	{
		return Point(polygon, point).transform.Find("Label - Point Letter").GetComponent<UILabel>().text;
	}

	static LineRenderer[] Lines(int polygon)
	{
		// Collects the polygon's own line renderers first and then its children's, in order; the
		// tests index lines[0], lines[1] and so on in this order.
		return GameObject.Find("Polygon " + polygon).GetComponentsInChildren<LineRenderer>();
	}

	static Color32 Fill(int polygon)
	{
		return GameObject.Find("Polygon " + polygon).GetComponent<MeshRenderer>().material.color;
	}

	static string Text(string label)
	{
		return GameObject.Find(label).GetComponent<UILabel>().text;
	}

	static UISprite Button(string name)
	{
		return GameObject.Find("Button - Calculate " + name).GetComponent<UISprite>();
	}

	// A(200, 100), B(300, 100), C(200, 200): a right triangle with legs of one pin.
	void MakeTriangle()
	{
		Board.NewElastic(200, 100);
		Polygons.AddPolygonPoint();
		Board.MovePoint("Polygon 0 Point 2", 200, 200);
	}

	[Fact]
	public void Job1_NewElasticLandsOnTheTouchedPin()
	{
		GameObject follower = GameObject.Find("Widget - Elastic Follow");
		Tools.SetElasticFollow(true);
		Board.Touch(follower, 200, 100);
		Assert.Equal(new Vector3(200f, 100f, 0f), follower.transform.position);

		Tools.SetElasticFollow(false);
		// Turning follow off puts the follower back at the origin, while the pin it touched is
		// still used for the new elastic.
		Assert.Equal(Vector3.zero, follower.transform.position);
		Host.Frame(0.05f);
		// There is no point yet after 0.05 s; after the second 0.05 s frame the delay has run out
		// and both points exist.
		Assert.Null(Point(0, 0));
		Host.Frame(0.05f);

		Assert.Equal(new Vector3(200f, 100f, 0f), Point(0, 0).transform.position);
		Assert.Equal(new Vector3(300f, 100f, 0f), Point(0, 1).transform.position);
		Assert.Equal("A", Letter(0, 0));
		Assert.Equal("B", Letter(0, 1));
		LineRenderer[] lines = Lines(0);
		Assert.Equal(2, lines.Length);
		Assert.All(lines, line => Assert.Equal(0.02f, line.startWidth));
		Assert.Equal(1f, Button("Perimeter").color.a);

		// At the right-most pin, one pin right would pass the edge: B goes one pin left.
		Board.NewElastic(500, 0);
		Assert.Equal(new Vector3(500f, 0f, 0f), Point(1, 0).transform.position);
		Assert.Equal(new Vector3(400f, 0f, 0f), Point(1, 1).transform.position);
	}

	[Fact]
	public void Job2_AddCornerAtTheMidpointOfTheClosingEdge()
	{
		Board.NewElastic(200, 100);
		Board.MovePoint("Polygon 0 Point 1", 300, 200);
		Polygons.AddPolygonPoint();

		// C is the midpoint of the closing edge from B(300, 200) back to A(200, 100): ((300 + 200)
		// / 2, (200 + 100) / 2) = (250, 150).
		Assert.Equal(new Vector3(250f, 150f, 0f), Point(0, 2).transform.position);
		Assert.Equal("C", Letter(0, 2));
		LineRenderer[] lines = Lines(0);
		Assert.Equal(3, lines.Length);
		Assert.Equal(new Vector3(300f, 200f, 0f), lines[1].GetPosition(0));
		Assert.Equal(new Vector3(250f, 150f, 0f), lines[1].GetPosition(1));
		Assert.Equal(new Vector3(250f, 150f, 0f), lines[2].GetPosition(0));
		Assert.Equal(new Vector3(200f, 100f, 0f), lines[2].GetPosition(1));

		Polygons.CheckForElasticSelected(false);
		Polygons.AddPolygonPoint();
		Assert.Null(Point(0, 3));
	}

	[Fact]
	public void Job3_RemoveTheLastCorner()
	{
		MakeTriangle();
		Polygons.RemoveElasticPoint();

		Assert.Null(Point(0, 2));
		LineRenderer[] lines = Lines(0);
		Assert.Equal(2, lines.Length);
		Assert.Equal(new Vector3(300f, 100f, 0f), lines[1].GetPosition(0));
		Assert.Equal(new Vector3(200f, 100f, 0f), lines[1].GetPosition(1));
	}

	[Fact]
	public void Job4_ReleasedCornerSnapsToTheTouchedPin()
	{
		Board.NewElastic(200, 100);
		Polygons.AddPolygonPoint();
		GameObject c = Point(0, 2);
		// C starts at (250, 100), the midpoint of B to A, so all three points lie on one line and
		// the fill is invisible.
		Assert.Equal(0, Fill(0).a);

		Polygons.SetPointSelected(c, true, true);
		Board.Touch(c, 200, 200);
		Input.mousePosition = new Vector3(230f, 180f, 0f);
		Host.Frame();
		Assert.Equal(new Vector3(230f, 180f, 0f), c.transform.position);
		Assert.False(Point(0, 0).GetComponent<Collider>().enabled);

		Polygons.SetPointSelected(c, false, true);
		Polygons.StartCoroutine(Polygons.CorrectPointPositionDelay(c));
		Host.Frame(0.05f);
		// The snap waits for the delay, so at 0.05 s the point is still at the cursor; by 0.1 s it
		// sits on the last pin it touched.
		Assert.Equal(new Vector3(230f, 180f, 0f), c.transform.position);
		Host.Frame(0.05f);

		Assert.Equal(new Vector3(200f, 200f, 0f), c.transform.position);
		Assert.True(Point(0, 0).GetComponent<Collider>().enabled);
		Assert.Equal(new Vector3(200f, 200f, 0f), Lines(0)[2].GetPosition(0));
		// Now a right triangle: the fill shows at alpha 100 and the mesh holds one triangle, three
		// indices.
		Assert.Equal(100, Fill(0).a);
		Assert.Equal(3, GameObject.Find("Polygon 0").GetComponent<MeshFilter>().mesh.triangles.Length);
		Assert.Equal(1f, Button("Area").color.a);
	}

	[Fact]
	public void Job5_Perimeter()
	{
		Board.NewElastic(200, 100);
		Polygons.CalculatePerimeter();
		// Two points one pin apart: the perimeter is the single segment, 100 units shown as 1.
		Assert.Equal("1", Text("Label - Perimeter Result"));

		Polygons.AddPolygonPoint();
		Board.MovePoint("Polygon 0 Point 2", 200, 200);
		Polygons.CalculatePerimeter();
		// Legs of 1 and 1 plus the diagonal √2: 1 + 1 + 1.414 = 3.414, shown with two decimals.
		Assert.Equal("3.41", Text("Label - Perimeter Result"));
	}

	[Fact]
	public void Job6_AreaAndItsDashes()
	{
		Board.NewElastic(200, 100);
		Polygons.CalculateArea();
		Assert.Equal("--", Text("Label - Area Result"));

		Polygons.AddPolygonPoint();
		Board.MovePoint("Polygon 0 Point 2", 300, 300);
		Polygons.AddPolygonPoint();
		Board.MovePoint("Polygon 0 Point 3", 200, 300);
		Polygons.CalculateArea();
		// A(200,100), B(300,100), C(300,300), D(200,300): a rectangle of 1 pin by 2 pins gives
		// area 2.
		Assert.Equal("2", Text("Label - Area Result"));

		// C and D swapped: the outline crosses itself.
		Board.MovePoint("Polygon 0 Point 2", 200, 200);
		Board.MovePoint("Polygon 0 Point 3", 300, 200);
		Polygons.CalculateArea();
		// A self-crossing outline gives no area, hides the fill and dims the perimeter button too.
		Assert.Equal("--", Text("Label - Area Result"));
		Assert.Equal(0, Fill(0).a);
		Assert.Equal(0.2f, Button("Perimeter").color.a);
	}

	[Fact]
	public void Job7_Colour()
	{
		Board.NewElastic(200, 100);
		Polygons.ChangePolygonColor(new Color32(10, 20, 30, 255));

		// The lines take the colour with alpha 80 of 255; the fill keeps its red, green and blue.
		Assert.All(Lines(0), line => Assert.Equal(new Color32(10, 20, 30, 80), (Color32)line.material.color));
		Color32 fill = Fill(0);
		Assert.Equal(new byte[] {10, 20, 30}, new byte[] {fill.r, fill.g, fill.b});
	}

	[Fact]
	public void Job8_SelectAndDeselect()
	{
		Board.NewElastic(200, 100);
		Polygons.CalculatePerimeter();
		Polygons.CheckForElasticSelected(false);
		Host.Frame();

		// Deselecting thins the lines, dims and disables both buttons and clears both results.
		Assert.All(Lines(0), line => Assert.Equal(0.01f, line.startWidth));
		Assert.Equal(0.2f, Button("Area").color.a);
		Assert.False(Button("Area").GetComponent<Collider>().enabled);
		Assert.Equal("--", Text("Label - Perimeter Result"));
		Assert.Equal("--", Text("Label - Area Result"));

		Board.MovePoint("Polygon 0 Point 0", 200, 100);
		Assert.All(Lines(0), line => Assert.Equal(0.02f, line.startWidth));
		Assert.Equal(1f, Button("Area").color.a);
		Assert.True(Button("Area").GetComponent<Collider>().enabled);
	}

	[Fact]
	public void Job9_DeleteTheFirstOfTwoElastics()
	{
		Board.NewElastic(200, 100);
		GameObject firstA = Point(0, 0);
		Board.NewElastic(400, 200);
		Board.MovePoint("Polygon 0 Point 0", 200, 100);
		Polygons.DeleteElastic();
		Host.Frame();

		// Only one elastic remains, numbered 0, and its A at (400, 200) is the second elastic's.
		Assert.Null(GameObject.Find("Panel Polygon 1"));
		Assert.Null(GameObject.Find("Polygon 1"));
		Assert.NotSame(firstA, Point(0, 0));
		Assert.Equal(new Vector3(400f, 200f, 0f), Point(0, 0).transform.position);

		Board.MovePoint("Polygon 0 Point 1", 500, 300);
		Polygons.CalculatePerimeter();
		// B moves from (500, 200) to (500, 300), one pin right of and one up from A: √2 ≈ 1.41.
		Assert.Equal("1.41", Text("Label - Perimeter Result"));

		// A new elastic keeps its B selected; frames after deleting it run on.
		Board.NewElastic(0, 0);
		Polygons.DeleteElastic();
		Host.Frame();
		Assert.Null(GameObject.Find("Polygon 1"));
	}

	[Fact]
	public void Job10_MouseFollowKeepsItsDepth()
	{
		GameObject follower = new GameObject();
		follower.transform.position = new Vector3(0f, 0f, 5f);
		follower.AddComponent<MouseFollow>();
		Input.mousePosition = new Vector3(120f, 80f, 0f);
		Host.Frame();

		// Only x and y follow the cursor; the object's own depth of 5 stays.
		Assert.Equal(new Vector3(120f, 80f, 5f), follower.transform.position);
	}

	[Fact]
	public void Job11_FanOverThePins()
	{
		GameObject fan = GameObject.Find("Fan");
		Mesh mesh = fan.GetComponent<MeshFilter>().mesh;
		// The four points form a square; fanning from vertex 0 gives triangles 0,1,2 and 0,2,3.
		Assert.Equal(new[] {0, 1, 2, 0, 2, 3}, mesh.triangles);

		GameObject.Find("Point - 1").transform.position = new Vector3(450f, 300f, 0f);
		Host.Frame();
		Assert.Equal(new Vector3(450f, 300f, 0f), mesh.vertices[1]);

		Host.Press(KeyCode.Space);
		Host.Frame();
		Assert.Equal(new Vector3(200f, 400f, 0f), mesh.vertices[4]);
		Assert.Equal(new[] {0, 1, 2, 0, 2, 3, 0, 3, 4}, mesh.triangles);

		fan.GetComponent<PolygonDraw>().RecalculateTriangles(GameObject.Find("Point - 2"));
		Host.Frame();
		// Fanning from Point - 2 walks the others in ring order from index 2: 2,3,4 then 2,4,0
		// then 2,0,1.
		Assert.Equal(new[] {2, 3, 4, 2, 4, 0, 2, 0, 1}, mesh.triangles);
	}

	[Fact]
	public void CornersStayBetweenTwoAndTwentySix()
	{
		Board.NewElastic(200, 100);
		for(int i = 0; i < 25; i ++)
		{
			Polygons.AddPolygonPoint();
		}
		// Two points plus 25 adds would make 27, but the corners stop at 26, lettered A to Z; the
		// last add changes nothing.
		Assert.Equal("Z", Letter(0, 25));
		Assert.Null(Point(0, 26));

		for(int i = 0; i < 25; i ++)
		{
			Polygons.RemoveElasticPoint();
		}
		Assert.NotNull(Point(0, 1));
		Assert.Null(Point(0, 2));
		Assert.Equal(2, Lines(0).Length);
	}

	[Fact]
	public void ContactWhileDetectionIsOffChangesNothing()
	{
		// The contact comes while detection is off, so no pin is recorded and A is placed at the
		// origin.
		Board.Touch(GameObject.Find("Widget - Elastic Follow"), 400, 300);
		Tools.SetElasticFollow(true);
		Tools.SetElasticFollow(false);
		Host.Frame(0.1f);

		Assert.Equal(Vector3.zero, Point(0, 0).transform.position);
	}
}
