/*
 * Gathers the polygon, board, tools and options controllers on this same GameObject during Awake,
 * so other scripts reach them through this one component; a missing one stays null.
 */
using UnityEngine;

public class ScriptLoader:MonoBehaviour
{
	//SCRIPT DECLARATION
	[HideInInspector]
	public PolygonControl PolygonCtrl;
	[HideInInspector]
	public BoardControl BoardCtrl;
	[HideInInspector]
	public ToolsControl ToolsCtrl;
	[HideInInspector]
	public OptionsControl optionCtrl;

	//SCRIPT INSTANTIATION
	void Awake()
	{
		PolygonCtrl = gameObject.GetComponent<PolygonControl>();
		BoardCtrl = gameObject.GetComponent<BoardControl>();
		ToolsCtrl= gameObject.GetComponent<ToolsControl>();
		optionCtrl = gameObject.GetComponent<OptionsControl> ();
	}


}
