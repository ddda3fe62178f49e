using System;
using UnityEngine;

namespace ElleLia.VF.Extraction.Data
{
    /// <summary>What an extractable object shows until the stage is extracted.</summary>
    [Serializable]
    public class ExtractionStageObject
    {
        [SerializeField]
        private GameObject _object;

        public GameObject Object => _object;
    }
}
