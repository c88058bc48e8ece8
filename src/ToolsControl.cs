/*
 * Links scene UI to polygon drawing: Awake finds the elastic follow widget, the result labels and
 * the calculation buttons by name, and Start fetches the ScriptLoader. SetElasticFollow switches
 * following and collider detection together. When switched off, it recentres the widget and, after
 * a short delay, asks the polygon controller for a new polygon. ActiveCalculationButtons dims and
 * disables both buttons together, and the label setters write either a result or a placeholder.
 */
using UnityEngine;
using System.Collections;

public class ToolsControl : MonoBehaviour {

	private ScriptLoader loader;	//Referenciator, para obtener scripts invocables

	private MouseFollow elasticFollow;
	private PointCollider elasticCollider;
	private GameObject elasticObj;

	private UILabel perimeterResult_Label;
	private UILabel areaResult_Label;

	private UISprite perimeterButton_Sprite;
	private UISprite areaButton_Sprite;


	void Awake () {
		//Recuperar Referencias de Objetos
		elasticObj = GameObject.Find ("Widget - Elastic Follow");
		elasticCollider = elasticObj.GetComponent<PointCollider> ();
		elasticFollow = elasticObj.GetComponent<MouseFollow> ();
		// Following stays off until SetElasticFollow(true) is called.
		elasticFollow.enabled = false;

		perimeterResult_Label = GameObject.Find("Label - Perimeter Result").GetComponent<UILabel>();
		areaResult_Label = GameObject.Find("Label - Area Result").GetComponent<UILabel>();

		perimeterButton_Sprite = GameObject.Find("Button - Calculate Perimeter").GetComponent<UISprite>();
		areaButton_Sprite =  GameObject.Find("Button - Calculate Area").GetComponent<UISprite>();
	}
	void Start () {
		// loader is only set here, after Awake, and NewElasticDelay dereferences it.
		loader = GetComponent<ScriptLoader>();
	}


	//Activa o desactiva Elastic Follow
	public void SetElasticFollow (bool active) {
		elasticFollow.enabled = active;
		elasticCollider.SetColliderDetection (active);

		//Una vez apagado Elastic, crear nuevo poligon listo para recibir puntos
		if(!active){
			elasticObj.transform.localPosition = Vector3.zero;
			StartCoroutine (NewElasticDelay ());
		}
	}
	IEnumerator NewElasticDelay(){
		// The new polygon is created only after the 0.1 s wait, not in the same frame as the
		// reset.
		yield return new WaitForSeconds (0.1f);
		loader.PolygonCtrl.CreateNewPolygon();
	}



	//Habilitar o desahbilitar botones de calculo
	public void ActiveCalculationButtons(bool active){
		if(active){
			perimeterButton_Sprite.color = new Color(perimeterButton_Sprite.color.r, perimeterButton_Sprite.color.g, perimeterButton_Sprite.color.b, 1);
			areaButton_Sprite.color = new Color(areaButton_Sprite.color.r, areaButton_Sprite.color.g, areaButton_Sprite.color.b, 1);
		}else{
			perimeterButton_Sprite.color = new Color(perimeterButton_Sprite.color.r, perimeterButton_Sprite.color.g, perimeterButton_Sprite.color.b, 0.2f);
			areaButton_Sprite.color = new Color(areaButton_Sprite.color.r, areaButton_Sprite.color.g, areaButton_Sprite.color.b, 0.2f);
		}
		// The colliders follow the same flag, so the dimmed buttons (alpha 0.2) also stop
		// receiving clicks.
		perimeterButton_Sprite.GetComponent<Collider>().enabled = active;
		areaButton_Sprite.GetComponent<Collider>().enabled = active;
	}

	//Setear valor resultante de labels
	public void SetPerimeterResultLabel(string text, bool refresh){
		// refresh takes priority over text: when it is true, "--" is shown and text is ignored.
		if(!refresh){
			perimeterResult_Label.text = text;
		}else{
			perimeterResult_Label.text = "--";
		}
	}
	public void SetAreaResutLabel(string text, bool refresh){
		if(!refresh){
			areaResult_Label.text = text;
		}else{
			areaResult_Label.text = "--";
		}
	}
}
