/*
 * Zenject installer that registers GodsSceneManager as the scene's single IGodsSceneManager.
 * NonLazy builds it immediately, and it receives this asset's decay percentage, decay cycle length
 * in hours and save reference.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Data;
using ElleLia.Helpers;
using ElleLia.VF.Gods.Data;
using ElleLia.VF.Gods.Presentation;
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Gods.Logic
{
    [CreateAssetMenu(menuName = "Installers/Gods Scene Installer")]
    public class GodsSceneInstallerSO : ScriptableObjectInstaller
    {
        [SerializeField] 
        private float _percentageReducedPerCycle;
        [SerializeField] 
        private ulong _cycleTimeInHours;
        [SerializeField] 
        private SaveContainerElementRefSO _saveRef;
        
        public override void InstallBindings()
        {
            // WithArguments supplies the three inspector values, and the container resolves the
            // remaining constructor parameter.
            Container.Bind<IGodsSceneManager>()
                .To<GodsSceneManager>()
                .AsSingle()
                .WithArguments(_percentageReducedPerCycle, _cycleTimeInHours, _saveRef)
                .NonLazy();
        }
    }
}
