/*
 * Inspector asset holding a save register ID, turned into a SaveContainerElementRef by implicit
 * conversion.
 */
using UnityEngine;

namespace ElleLia.Core.Save.Data
{
    /// <summary>An asset naming a top-level save register.</summary>
    [CreateAssetMenu(menuName = "Save/Save Container Element Ref")]
    public class SaveContainerElementRefSO : ScriptableObject
    {
        [SerializeField]
        private string _id;

        public static implicit operator SaveContainerElementRef(SaveContainerElementRefSO p_ref)
        {
            // Unity's == also treats a destroyed asset as null, so both cases give null; otherwise
            // each conversion makes a new ref.
            return p_ref == null ? null : new SaveContainerElementRef(p_ref._id);
        }
    }
}
