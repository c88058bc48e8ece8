using UnityEngine;

/// <summary>
/// The board's own control; ScriptLoader hands it on as BoardCtrl.
/// </summary>
public class BoardControl : MonoBehaviour
{
}
