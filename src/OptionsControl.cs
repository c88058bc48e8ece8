using UnityEngine;

/// <summary>
/// The options' own control; ScriptLoader hands it on as optionCtrl.
/// </summary>
public class OptionsControl : MonoBehaviour
{
}
