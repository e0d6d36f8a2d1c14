using UnityEngine;

/// <summary>
/// Keeps this object last among its siblings.
/// </summary>
public class subUI_ControlLastChild : MonoBehaviour
{
    public void UpdateIndex()
    {
        transform.SetAsLastSibling();
    }
}
