using UnityEngine;

namespace ElleLia.Core.Save.Data
{
    /// <summary>An asset naming the kind of a runtime save register.</summary>
    [CreateAssetMenu(menuName = "Save/Register Definition")]
    public class RegisterDefinitionSO : ScriptableObject
    {
    }
}
