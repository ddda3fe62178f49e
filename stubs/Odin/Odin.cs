// Stand-in for Odin Inspector and Serializer (Sirenix): the serialization attribute and the inspector's search hook.
using System;

namespace Sirenix.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class OdinSerializeAttribute : Attribute
    {
    }
}

namespace Sirenix.OdinInspector
{
    /// <summary>Odin's inspector search calls IsMatch with the typed search text.</summary>
    public interface ISearchFilterable
    {
        bool IsMatch(string p_searchString);
    }
}
