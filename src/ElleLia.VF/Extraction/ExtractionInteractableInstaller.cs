/*
 * Inspector base for an extractable object: it holds the group config and the ordered stage
 * objects set in the editor. On Install it builds the manager through the subclass's CreateManager
 * and only then raises OnInitialize. Manager stays null until Install runs, so listeners should
 * read it from OnInitialize or later; each further Install replaces it with a new manager.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Extraction.Data;
using UnityEngine;

namespace ElleLia.VF.Extraction.Logic
{
    /// <summary>Makes the extraction manager of its object when the object is installed.</summary>
    public abstract class ExtractionInteractableInstaller<TManager, TConfig> : ObjectContainerInstaller
        where TManager : ExtractionInteractableManager
        where TConfig : ExtractionGroupConfigSO
    {
        [SerializeField]
        private TConfig _config;

        [SerializeField]
        private List<ExtractionStageObject> _stagesObjects = new List<ExtractionStageObject>();

        /// <summary>Raised once the manager is made.</summary>
        public event Action OnInitialize;

        public TManager Manager { get; private set; }

        protected TConfig Config => _config;

        protected List<ExtractionStageObject> StagesObjects => _stagesObjects;

        public sealed override void Install()
        {
            Manager = CreateManager();
            OnInitialize?.Invoke();
        }

        protected abstract TManager CreateManager();
    }
}
