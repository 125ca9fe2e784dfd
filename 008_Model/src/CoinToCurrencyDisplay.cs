using UnityEngine;

/// <summary>
/// SlotOnlineCalls keeps a reference of this type but never reads or sets it.
/// </summary>
public class CoinToCurrencyDisplay : MonoBehaviour
{
}
