using UnityEngine;

/// <summary>
/// The type of myItem.shopSc; myItem uses none of its members.
/// </summary>
[System.Serializable]
public class shopScript : MonoBehaviour{
}
