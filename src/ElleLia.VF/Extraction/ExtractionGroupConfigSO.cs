using UnityEngine;

namespace ElleLia.VF.Extraction.Data
{
    /// <summary>The settings shared by a group of extractable objects.</summary>
    [CreateAssetMenu(menuName = "Configs/Extraction/Extraction Group Config")]
    public class ExtractionGroupConfigSO : ScriptableObject
    {
    }
}
