// Stand-in for NGUI's UILabel: the text the scripts set; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}
