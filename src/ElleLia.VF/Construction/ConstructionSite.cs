using System;

namespace ElleLia.VF.Construction.Logic
{
    public class ConstructionSite
    {
        /// <summary>Raised once the built object is instantiated and installed.</summary>
        public event Action<FunctionalObject> OnFunctionalElementInstantiated;

        internal void FunctionalElementInstantiated(FunctionalObject p_object) => OnFunctionalElementInstantiated?.Invoke(p_object);
    }
}
