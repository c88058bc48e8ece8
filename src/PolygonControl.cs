/*
 * Builds and edits several polygons, each made of draggable point widgets under a UI panel,
 * outline segments drawn by LineRenderers and a PolyMesh fill under this object. Each polygon's
 * state sits in a Uni3Exer1PolygonProperties entry whose list index is its number in object names
 * and in polygonNumber_Dic, so deleting one renumbers the rest. SetPointSelected selects a point's
 * polygon, and while the point is held Update redraws it each frame. CorrectPointPositionDelay
 * then drops the point at the position set through PinSelectPosition. Perimeter and area go to
 * ToolsControl, whose calculation buttons follow whether the fill is complete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PolygonControl : MonoBehaviour 
{
	ToolsControl toolsControl;

	public Shader PolygonShader;
	GameObject polygonCanvasParent;
	GameObject polygonUiParent;
	public GameObject PointPrefab;

	/// <summary>
	/// Set by SetPointSelected; while true, Update redraws the selected polygon every frame.
	/// </summary>
	bool pointIsSelected;
	float perimeter;

	/// <summary>
	/// One entry per polygon; the index is the polygon number used by the methods below.
	/// </summary>
	List<Uni3Exer1PolygonProperties> polygonProperties = new List<Uni3Exer1PolygonProperties>();

	/// <summary>
	/// Start position for new points and landing spot for released ones; set by PinSelectPosition.
	/// </summary>
	Vector3 pinSelected_Position = Vector3.zero;
	/// <summary>
	/// Offset of a new polygon's second point, and the divisor for reported lengths: a 250-unit
	/// edge reports 2.5.
	/// </summary>
	float distBetweenPins = 100f;
	float outOfBoundsPosX = 550f;

	/// <summary>
	/// Maps each UI panel to its polygon index, so a point finds its polygon through its parent.
	/// </summary>
	Dictionary<GameObject, int> polygonNumber_Dic = new Dictionary<GameObject, int>();
	int polygonSelected_Num = -1;
	int lastPolygonSelected_Num = -1;

	string[] alphabeticList = new string[] {"A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z"};

	float lineSize_Unselected = 0.01f;
	float lineSize_Selected = 0.02f;

	List<Vector3> tempObjPositions = new List<Vector3>();

	void Start () 
	{
		toolsControl = GetComponent<ToolsControl>();
		toolsControl.ActiveCalculationButtons(false);
	}

	/// <summary>
	/// Adds a polygon with two points joined by two lines; placing its second point calls
	/// SetPointSelected, which selects the new polygon.
	/// </summary>
	public void CreateNewPolygon()
	{
		polygonProperties.Add(new Uni3Exer1PolygonProperties());
		int newPolygonNum = polygonProperties.Count - 1;
		Uni3Exer1PolygonProperties newPolygon = polygonProperties[newPolygonNum];

		// Registered before the points exist, because the second point's SetPointSelected looks
		// its polygon up through this panel.
		polygonUiParent = new GameObject();
		polygonUiParent.name = "Panel Polygon " + newPolygonNum;
		polygonUiParent.transform.parent = GameObject.Find("Widget - Polygon").transform;
		polygonUiParent.transform.localScale = new Vector3(1f, 1f, 1f);
		newPolygon.PolygonUi_Obj = polygonUiParent;
		polygonNumber_Dic.Add(polygonUiParent, newPolygonNum);

		for(int i = 0; i < 2; i ++)
		{
			CreatePolygonPoint(true, i, polygonUiParent.transform, newPolygonNum);
		}

		polygonCanvasParent = new GameObject();
		polygonCanvasParent.transform.parent = transform;
		polygonCanvasParent.name = "Polygon " + newPolygonNum;
		newPolygon.PolygonRenderer_Obj = polygonCanvasParent;
		polygonCanvasParent.layer = 8;

		newPolygon.polyMesh = polygonCanvasParent.AddComponent<PolyMesh>();
		newPolygon.meshFilter = polygonCanvasParent.GetComponent<MeshFilter>();
		newPolygon.meshRenderer = polygonCanvasParent.AddComponent<MeshRenderer>();
		newPolygon.meshRenderer.material = new Material(PolygonShader);
		newPolygon.meshRenderer.material.color = new Color32(255, 255, 255, 50);

		// Elastic points are not stored by CreatePolygonPoint, so they are collected here by the
		// names it gave them.
		for(int i = 0; i < 2; i ++)
		{
			newPolygon.Points_Obj.Add(GameObject.Find("Polygon " + newPolygonNum + " Point " + i));
		}

		for(int i = 0; i < newPolygon.Points_Obj.Count; i ++)
		{
			int next = i + 1;
			if(next >= newPolygon.Points_Obj.Count)
			{
				next = 0;
			}
			CreateLine(newPolygon.Points_Obj[i].transform, newPolygon.Points_Obj[next].transform, lineSize_Selected, polygonCanvasParent.transform, newPolygonNum);
		}
	}

	/// <summary>
	/// Creates one point under pointParent, registers its sprite and letter, and raises
	/// TriangleMinNum by 3. Elastic points start at pinSelected_Position and are collected by the
	/// caller; other points go midway along the closing edge and join Points_Obj here.
	/// </summary>
	void CreatePolygonPoint(bool newElastic, int newPointNumber, Transform pointParent, int polygonNum)
	{
		Uni3Exer1PolygonProperties polygon = polygonProperties[polygonNum];

		GameObject newPoint = Instantiate(PointPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		newPoint.name = "Polygon " + polygonNum + " Point " + newPointNumber;
		newPoint.transform.parent = pointParent;
		newPoint.layer = 5;
		newPoint.transform.localScale = new Vector3(1f, 1f, 1f);
		newPoint.transform.position = pinSelected_Position;

		polygon.PointSprite.Add(newPoint, newPoint.GetComponent<UISprite>());
		polygon.PointLetter_Label.Add(newPoint.transform.Find("Label - Point Letter").GetComponent<UILabel>());
		// The first point gets A, the second B; AddPolygonPoint stops at 26 points so this index
		// stays in range.
		polygon.PointLetter_Label[polygon.PointLetter_Label.Count - 1].text = alphabeticList[polygon.PointLetter_Label.Count - 1];
		// Starting from -6, n points give 3(n-2), the index count of n-2 triangles; 4 points give
		// 6.
		polygon.TriangleMinNum += 3;

		if(newElastic)
		{
			// Only the second elastic point is shifted and selected; SetPointSelected reads its
			// PointSprite entry, added just above.
			if(newPointNumber >= 1)
			{
				newPoint.transform.localPosition = new Vector3(newPoint.transform.localPosition.x + distBetweenPins, newPoint.transform.localPosition.y, 0f);
				SetPointSelected(newPoint, true, false);
			}
			if(newPoint.transform.localPosition.x >= outOfBoundsPosX)
			{
				newPoint.transform.localPosition = new Vector3(newPoint.transform.localPosition.x - distBetweenPins * 2f, newPoint.transform.localPosition.y, 0f);
			}
			polygon.PointSprite[newPoint].depth = 4;
		}
		else
		{
			Vector3 midPoint = (polygon.Points_Obj[polygon.Points_Obj.Count - 1].transform.position + polygon.Points_Obj[0].transform.position) / 2f;
			newPoint.transform.position = midPoint;
			polygon.PointSprite[newPoint].depth = 5;
			polygon.Points_Obj.Add(newPoint);
		}

		polygon.Points_Position.Add(newPoint.transform.position);
	}

	/// <summary>
	/// Stores the segment and its two end transforms at the same index, so UpdatelineRenderer can
	/// refresh the ends by index.
	/// </summary>
	void CreateLine(Transform start, Transform end, float lineSize, Transform parent, int polygonNumber)
	{
		Uni3Exer1PolygonProperties polygon = polygonProperties[polygonNumber];

		GameObject lineObj = new GameObject("Line Renderer Obj " + polygonNumber);
		lineObj.layer = 8;
		lineObj.transform.parent = parent;
		lineObj.transform.rotation = transform.rotation;

		LineRenderer lineRenderer = lineObj.AddComponent<LineRenderer>();
		polygon.LineRenderer_Obj.Add(lineObj);
		polygon.Polygon_LineRenderer.Add(lineRenderer);
		polygon.LineStart_Transform.Add(start);
		polygon.LineEnd_Transform.Add(end);

		lineRenderer.material = new Material(PolygonShader);
		lineRenderer.material.color = polygon.LineColor;
		lineRenderer.useWorldSpace = false;
		lineRenderer.SetWidth(lineSize, lineSize);
		lineRenderer.SetVertexCount(2);
		lineRenderer.SetPosition(0, start.position);
		lineRenderer.SetPosition(1, end.position);
	}

	public void AddPolygonPoint()
	{
		if(polygonSelected_Num > -1 && polygonProperties[polygonSelected_Num].Points_Obj.Count < alphabeticList.Length)
		{
			Uni3Exer1PolygonProperties polygon = polygonProperties[polygonSelected_Num];

			CreatePolygonPoint(false, polygon.Points_Obj.Count, polygon.PolygonUi_Obj.transform, polygonSelected_Num);
			CreateLine(polygon.Points_Obj[polygon.Points_Obj.Count - 1].transform, polygon.Points_Obj[0].transform, lineSize_Selected, polygon.PolygonRenderer_Obj.transform, polygonSelected_Num);

			polygon.LineStart_Transform[polygon.LineStart_Transform.Count - 2] = polygon.Points_Obj[polygon.Points_Obj.Count - 2].transform;
			polygon.LineEnd_Transform[polygon.LineEnd_Transform.Count - 2] = polygon.Points_Obj[polygon.Points_Obj.Count - 1].transform;

			UpdatelineRenderer();
		}
	}

	public void RemoveElasticPoint()
	{
		if(polygonSelected_Num > -1 && polygonProperties[polygonSelected_Num].Points_Obj.Count - 1 >= 2)
		{
			Uni3Exer1PolygonProperties polygon = polygonProperties[polygonSelected_Num];

			polygon.PointSprite.Remove(polygon.Points_Obj[polygon.Points_Obj.Count - 1]);

			GameObject objToDestroy = polygon.Points_Obj[polygon.Points_Obj.Count - 1];
			polygon.Points_Obj.RemoveAt(polygon.Points_Obj.Count - 1);
			Destroy(objToDestroy);

			objToDestroy = polygon.LineRenderer_Obj[polygon.LineRenderer_Obj.Count - 1];
			polygon.LineRenderer_Obj.RemoveAt(polygon.LineRenderer_Obj.Count - 1);
			Destroy(objToDestroy);

			polygon.Polygon_LineRenderer.RemoveAt(polygon.Polygon_LineRenderer.Count - 1);
			polygon.LineStart_Transform.RemoveAt(polygon.LineStart_Transform.Count - 1);
			polygon.LineEnd_Transform.RemoveAt(polygon.LineEnd_Transform.Count - 1);

			polygon.LineStart_Transform[polygon.LineStart_Transform.Count - 1] = polygon.Points_Obj[polygon.Points_Obj.Count - 1].transform;
			polygon.LineEnd_Transform[polygon.LineEnd_Transform.Count - 1] = polygon.Points_Obj[0].transform;

			polygon.Points_Position.RemoveAt(polygon.Points_Position.Count - 1);
			polygon.TriangleMinNum -= 3;
			polygon.PointLetter_Label.RemoveAt(polygon.PointLetter_Label.Count - 1);

			UpdatelineRenderer();
		}
	}

	/// <summary>
	/// Lines get alpha 80 and fill alpha 50; the fill alpha lasts only until UpdatelineRenderer,
	/// which keeps the RGB but sets alpha to 0 or 100.
	/// </summary>
	public void ChangePolygonColor(Color32 newColor)
	{
		Color32 lineColor = new Color32(newColor.r, newColor.g, newColor.b, 80);
		Color32 fillColor = new Color32(newColor.r, newColor.g, newColor.b, 50);

		if(polygonSelected_Num > -1)
		{
			Uni3Exer1PolygonProperties polygon = polygonProperties[polygonSelected_Num];

			polygon.LineColor = lineColor;
			polygon.meshRenderer.material.color = fillColor;

			for(int i = 0; i < polygon.Polygon_LineRenderer.Count; i ++)
			{
				polygon.Polygon_LineRenderer[i].material.color = lineColor;
			}
		}
	}

	/// <summary>
	/// Deletes the selected polygon and renumbers the rest: with polygons 0, 1, 2 and 1 deleted,
	/// the old 2 becomes index 1, is renamed to match and is re-entered in polygonNumber_Dic.
	/// </summary>
	public void DeleteElastic()
	{
		lastPolygonSelected_Num = -1;

		if(polygonSelected_Num > -1)
		{
			polygonProperties.RemoveAt(polygonSelected_Num);
			polygonNumber_Dic.Clear();

			// Found by the old index before the renaming loop, while that name belongs only to the
			// deleted polygon.
			Destroy(GameObject.Find("Panel Polygon " + polygonSelected_Num));
			Destroy(GameObject.Find("Polygon " + polygonSelected_Num));

			for(int i = 0; i < polygonProperties.Count; i ++)
			{
				polygonProperties[i].PolygonUi_Obj.name = "Panel Polygon " + i;
				polygonProperties[i].PolygonRenderer_Obj.name = "Polygon " + i;

				for(int j = 0; j < polygonProperties[i].Points_Obj.Count; j ++)
				{
					polygonProperties[i].Points_Obj[j].name = "Polygon " + i + " Point " + j;
				}

				for(int j = 0; j < polygonProperties[i].LineRenderer_Obj.Count; j ++)
				{
					polygonProperties[i].LineRenderer_Obj[j].name = "Line Renderer Obj " + i;
				}

				polygonNumber_Dic.Add(polygonProperties[i].PolygonUi_Obj, i);
			}

			SetToolsButtonsActivation(false);
			SetLabelResultText();
			polygonSelected_Num = -1;
		}
	}

	/// <summary>
	/// Sums the closed outline in local space, divides by distBetweenPins and rounds to 2 places.
	/// Two points count as one segment, not there and back: points 150 apart give 1.5.
	/// </summary>
	public void CalculatePerimeter()
	{
		if(polygonSelected_Num > -1)
		{
			List<GameObject> pointsObj = polygonProperties[polygonSelected_Num].Points_Obj;
			perimeter = 0f;

			if(pointsObj.Count == 2)
			{
				perimeter = Vector3.Distance(pointsObj[0].transform.localPosition, pointsObj[1].transform.localPosition);
				perimeter = perimeter / distBetweenPins;
			}
			else
			{
				for(int i = 0; i < pointsObj.Count; i ++)
				{
					int next = i + 1;
					if(next >= pointsObj.Count)
					{
						next = 0;
					}
					perimeter = perimeter + Vector3.Distance(pointsObj[i].transform.localPosition, pointsObj[next].transform.localPosition);
				}
				perimeter = perimeter / distBetweenPins;
			}

			perimeter = Mathf.Abs(perimeter);
			perimeter = (float)System.Math.Round(perimeter, 2);
			toolsControl.SetPerimeterResultLabel(perimeter.ToString(), false);
		}
	}

	/// <summary>
	/// Shoelace area of the selected polygon, computed only with at least three points and a
	/// complete fill; otherwise the label is cleared.
	/// </summary>
	public void CalculateArea()
	{
		if(polygonSelected_Num > -1)
		{
			Uni3Exer1PolygonProperties polygon = polygonProperties[polygonSelected_Num];

			if(polygon.Points_Obj.Count >= 3 && polygon.meshFilter.mesh.triangles.Length >= polygon.TriangleMinNum)
			{
				tempObjPositions.Clear();

				for(int i = 0; i < polygon.Points_Obj.Count; i ++)
				{
					tempObjPositions.Add(polygon.Points_Obj[i].transform.localPosition);
				}
				// Repeating the first position closes the ring, so the loops running to Count - 1
				// still include the last-to-first edge.
				tempObjPositions.Add(tempObjPositions[0]);

				float sumXY = 0f;
				float sumYX = 0f;
				float area = 0f;

				for(int i = 0; i < tempObjPositions.Count - 1; i ++)
				{
					int next = i + 1;
					if(i + 1 >= tempObjPositions.Count)
					{
						next = 0;
					}
					sumXY += tempObjPositions[i].x * tempObjPositions[next].y;
				}

				for(int i = 0; i < tempObjPositions.Count - 1; i ++)
				{
					int next = i + 1;
					if(i + 1 >= tempObjPositions.Count)
					{
						next = 0;
					}
					sumYX += tempObjPositions[i].y * tempObjPositions[next].x;
				}

				// A square with corners (0,0), (100,0), (100,100), (0,100) gives sumXY 20000 and
				// sumYX 0, so 20000 / 200 / 100 = 1.
				area = (sumXY - sumYX) / 200f / distBetweenPins;
				area = Mathf.Abs(area);
				area = (float)System.Math.Round(area, 2);
				toolsControl.SetAreaResutLabel(area.ToString(), false);
			}
			else
			{
				toolsControl.SetAreaResutLabel(string.Empty, true);
			}
		}
	}

	/// <summary>
	/// Thins the previous polygon's lines and thickens the selected one's. With false it deselects
	/// instead: buttons off, results blanked, polygonSelected_Num set to -1.
	/// </summary>
	public void CheckForElasticSelected(bool selecNewElastic)
	{
		if(lastPolygonSelected_Num > -1)
		{
			for(int i = 0; i < polygonProperties[lastPolygonSelected_Num].Polygon_LineRenderer.Count; i ++)
			{
				polygonProperties[lastPolygonSelected_Num].Polygon_LineRenderer[i].SetWidth(lineSize_Unselected, lineSize_Unselected);
			}
		}

		lastPolygonSelected_Num = -1;

		if(selecNewElastic)
		{
			if(polygonSelected_Num > -1)
			{
				for(int i = 0; i < polygonProperties[polygonSelected_Num].Polygon_LineRenderer.Count; i ++)
				{
					polygonProperties[polygonSelected_Num].Polygon_LineRenderer[i].SetWidth(lineSize_Selected, lineSize_Selected);
				}
			}
			SetToolsButtonsActivation(true);
			lastPolygonSelected_Num = polygonSelected_Num;
		}
		else
		{
			SetToolsButtonsActivation(false);
			SetLabelResultText();
			polygonSelected_Num = -1;
		}
	}

	/// <summary>
	/// Coroutine for a released point: after 0.1 s it re-enables the colliders SetPointSelected
	/// disabled, moves the point to pinSelected_Position, stops mouse following and redraws.
	/// </summary>
	public IEnumerator CorrectPointPositionDelay(GameObject pointObj)
	{
		yield return new WaitForSeconds(0.1f);

		for(int i = 0; i < polygonProperties.Count; i ++)
		{
			for(int j = 0; j < polygonProperties[i].Points_Obj.Count; j ++)
			{
				if(polygonProperties[i].Points_Obj[j] != pointObj)
				{
					polygonProperties[i].Points_Obj[j].GetComponent<Collider>().enabled = true;
				}
			}
		}

		pointObj.transform.position = pinSelected_Position;
		pointObj.GetComponent<MouseFollow>().enabled = false;
		pointObj.GetComponent<PointCollider>().SetColliderDetection(false);
		UpdatelineRenderer();
	}

	void Update () 
	{
		if(pointIsSelected && polygonSelected_Num > -1)
		{
			UpdatelineRenderer();
		}
	}

	/// <summary>
	/// Syncs the selected polygon's stored positions, segments and fill with its point objects;
	/// polygonSelected_Num must be a valid index, and Points_Position, Points_Obj and the line
	/// lists must hold one entry per point.
	/// </summary>
	void UpdatelineRenderer()
	{
		Uni3Exer1PolygonProperties polygon = polygonProperties[polygonSelected_Num];

		for(int i = 0; i < polygon.Points_Position.Count; i ++)
		{
			polygon.Points_Position[i] = polygon.Points_Obj[i].transform.position;
			polygon.Polygon_LineRenderer[i].SetPosition(0, polygon.LineStart_Transform[i].position);
			polygon.Polygon_LineRenderer[i].SetPosition(1, polygon.LineEnd_Transform[i].position);
		}

		polygon.polyMesh.keyPoints = polygon.Points_Position;
		polygon.polyMesh.curvePoints = polygon.Points_Position;
		polygon.polyMesh.isCurve.Clear();

		for(int i = 0; i < polygon.polyMesh.keyPoints.Count; i ++)
		{
			polygon.polyMesh.isCurve.Add(false);
		}

		polygon.polyMesh.BuildMesh();

		// Fewer indices than 3(n-2) means an incomplete fill: it is hidden with alpha 0 and
		// calculations are disabled; otherwise alpha is 100 and they are enabled.
		if(polygon.meshFilter.mesh.triangles.Length < polygon.TriangleMinNum)
		{
			Color32 currentColor = polygon.meshRenderer.material.color;
			polygon.meshRenderer.material.color = new Color32(currentColor.r, currentColor.g, currentColor.b, 0);
			toolsControl.ActiveCalculationButtons(false);
		}
		else
		{
			Color32 currentColor = polygon.meshRenderer.material.color;
			polygon.meshRenderer.material.color = new Color32(currentColor.r, currentColor.g, currentColor.b, 100);
			toolsControl.ActiveCalculationButtons(true);
		}
	}

	void SetToolsButtonsActivation(bool enable)
	{
		toolsControl.ActiveCalculationButtons(enable);
	}

	void SetLabelResultText()
	{
		toolsControl.SetAreaResutLabel(string.Empty, true);
		toolsControl.SetPerimeterResultLabel(string.Empty, true);
	}

	public void PinSelectPosition(Vector3 position)
	{
		pinSelected_Position = position;
	}

	/// <summary>
	/// Selects pointObj's polygon and leaves pointObj the only point with an enabled collider. Its
	/// parent must be a panel in polygonNumber_Dic, or the lookup throws KeyNotFoundException.
	/// </summary>
	public void SetPointSelected(GameObject pointObj, bool pointIsSelected, bool followMouse)
	{
		polygonSelected_Num = polygonNumber_Dic[pointObj.transform.parent.gameObject];
		CheckForElasticSelected(true);

		if(followMouse)
		{
			pointObj.GetComponent<MouseFollow>().enabled = pointIsSelected;
		}

		pointObj.GetComponent<PointCollider>().SetColliderDetection(true);

		for(int i = 0; i < polygonProperties.Count; i ++)
		{
			for(int j = 0; j < polygonProperties[i].Points_Obj.Count; j ++)
			{
				if(polygonProperties[i].Points_Obj[j] != pointObj)
				{
					polygonProperties[i].Points_Obj[j].GetComponent<Collider>().enabled = false;
				}
			}
		}

		if(polygonProperties[polygonSelected_Num].PointSprite[pointObj].depth != 4)
		{
			polygonProperties[polygonSelected_Num].PointSprite[pointObj].depth = 4;
		}

		this.pointIsSelected = pointIsSelected;
	}

	/// <summary>
	/// Per-polygon state. Points_Obj, PointLetter_Label, Points_Position and the four line lists
	/// keep one entry per point at matching indices; line i runs from LineStart_Transform[i] to
	/// LineEnd_Transform[i].
	/// </summary>
	public class Uni3Exer1PolygonProperties
	{
		public GameObject PolygonUi_Obj;
		public GameObject PolygonRenderer_Obj;
		public PolyMesh polyMesh;
		public MeshFilter meshFilter;
		public MeshRenderer meshRenderer;
		public List<GameObject> Points_Obj = new List<GameObject>();
		public List<UILabel> PointLetter_Label = new List<UILabel>();
		public Dictionary<GameObject, UISprite> PointSprite = new Dictionary<GameObject, UISprite>();
		public List<GameObject> LineRenderer_Obj = new List<GameObject>();
		public List<LineRenderer> Polygon_LineRenderer = new List<LineRenderer>();
		public List<Transform> LineStart_Transform = new List<Transform>();
		public List<Transform> LineEnd_Transform = new List<Transform>();
		public Color32 LineColor = new Color32(255, 255, 255, 80);
		public List<Vector3> Points_Position = new List<Vector3>();
		public int TriangleMinNum = -6;
	}
}
