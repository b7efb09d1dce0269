using UnityEngine;

/// <summary>
/// The store manager. No purchase is made here, so the stored Ads key is never set to 1.
/// </summary>
public class Purchaser : MonoBehaviour
{
}
