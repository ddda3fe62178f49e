/*
 * Exposes a Transform that detection code can read from an object.
 */
using UnityEngine;

namespace ElleLia.Core.Detection.Data
{
    public interface IDetectable
    {
        Transform DetectableTransform { get; }
    }
}
