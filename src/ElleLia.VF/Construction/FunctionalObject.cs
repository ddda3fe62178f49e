/*
 * Wraps the GameObject a construction instantiated. The construction reaches it through References
 * to destroy it on deconstruct.
 */
using UnityEngine;

namespace ElleLia.VF.Construction.Logic
{
    /// <summary>The object a construction builds.</summary>
    public class FunctionalObject
    {
        public FunctionalObject(GameObject p_object)
        {
            References = new FunctionalObjectReferences(p_object);
        }

        public FunctionalObjectReferences References { get; }
    }

    public class FunctionalObjectReferences
    {
        public FunctionalObjectReferences(GameObject p_object)
        {
            Object = p_object;
        }

        public GameObject Object { get; }
    }
}
