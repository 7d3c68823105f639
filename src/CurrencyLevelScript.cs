using UnityEngine;

/// <summary>
/// BoxScript only declares a field of this type; it holds nothing yet.
/// </summary>
public class CurrencyLevelScript : MonoBehaviour
{
}
