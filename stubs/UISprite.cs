// Stand-in for NGUI's UISprite: the members the scripts set and read; nothing is drawn.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);
	public int depth;
}
