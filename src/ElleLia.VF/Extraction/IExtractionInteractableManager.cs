/*
 * Lets listeners learn which extractable object has just been fully extracted.
 */
using System;

namespace ElleLia.VF.Extraction.Logic
{
    public interface IExtractionInteractableManager
    {
        event Action<IExtractionInteractableManager> OnExtract;
    }
}
