using UnityEngine;

/// <summary>
/// Builds the scene that the scripts look up by name, as the game's scene file would, and runs
/// its first frame.
/// </summary>
public static class Board
{
	public static GameObject Build()
	{
		Host.Reset();

		GameObject follower = new GameObject("Widget - Elastic Follow");
		follower.AddComponent<MouseFollow>();
		follower.AddComponent<PointCollider>();
		follower.AddComponent<Collider>();

		new GameObject("Label - Perimeter Result").AddComponent<UILabel>().text = "--";
		new GameObject("Label - Area Result").AddComponent<UILabel>().text = "--";
		foreach(string name in new string[] {"Button - Calculate Perimeter", "Button - Calculate Area"})
		{
			GameObject button = new GameObject(name);
			button.AddComponent<UISprite>();
			button.AddComponent<Collider>();
		}
		new GameObject("Widget - Polygon");

		// Pins 100 units apart; the right-most column stands at x = 500.
		for(int x = 0; x <= 500; x += 100)
		{
			for(int y = 0; y <= 300; y += 100)
			{
				new GameObject("Pin " + x + " " + y).AddComponent<Collider>().transform.position = new Vector3(x, y, 0f);
			}
		}

		for(int i = 0; i < 4; i ++)
		{
			new GameObject("Point - " + i).transform.position = new Vector3(i == 1 || i == 2 ? 400f : 300f, i < 2 ? 300f : 400f, 0f);
		}
		GameObject fan = new GameObject("Fan");
		fan.AddComponent<MeshFilter>();
		fan.AddComponent<PolygonDraw>();

		GameObject pointPrefab = new GameObject("Point");
		pointPrefab.AddComponent<UISprite>();
		pointPrefab.AddComponent<Collider>();
		pointPrefab.AddComponent<MouseFollow>().enabled = false;
		pointPrefab.AddComponent<PointCollider>();
		GameObject letter = new GameObject("Label - Point Letter");
		letter.AddComponent<UILabel>();
		letter.transform.parent = pointPrefab.transform;
		Host.Remove(pointPrefab);

		// ScriptLoader goes last, so that its Awake finds the other controls.
		GameObject control = new GameObject("Control");
		PolygonControl polygonCtrl = control.AddComponent<PolygonControl>();
		polygonCtrl.PolygonShader = new Shader();
		polygonCtrl.PointPrefab = pointPrefab;
		control.AddComponent<ToolsControl>();
		control.AddComponent<BoardControl>();
		control.AddComponent<OptionsControl>();
		control.AddComponent<ScriptLoader>();

		Host.Frame();
		return control;
	}

	/// <summary>
	/// Moves the cursor over the pin at (x, y), runs a frame, and sends the contact with that pin
	/// that the physics would send to the object.
	/// </summary>
	public static void Touch(GameObject obj, int x, int y)
	{
		Input.mousePosition = new Vector3(x, y, 0f);
		Host.Frame();
		obj.SendMessage("OnTriggerEnter", GameObject.Find("Pin " + x + " " + y).GetComponent<Collider>());
	}

	/// <summary>Drags the elastic onto the pin at (x, y) and lets it go there.</summary>
	public static void NewElastic(int x, int y)
	{
		ToolsControl tools = GameObject.Find("Control").GetComponent<ToolsControl>();
		tools.SetElasticFollow(true);
		Touch(GameObject.Find("Widget - Elastic Follow"), x, y);
		tools.SetElasticFollow(false);
		Host.Frame(0.1f);
	}

	/// <summary>Presses the point, drags it onto the pin at (x, y) and releases it there.</summary>
	public static void MovePoint(string pointName, int x, int y)
	{
		PolygonControl polygonCtrl = GameObject.Find("Control").GetComponent<PolygonControl>();
		GameObject point = GameObject.Find(pointName);
		polygonCtrl.SetPointSelected(point, true, true);
		Touch(point, x, y);
		polygonCtrl.SetPointSelected(point, false, true);
		polygonCtrl.StartCoroutine(polygonCtrl.CorrectPointPositionDelay(point));
		Host.Frame(0.1f);
	}
}
