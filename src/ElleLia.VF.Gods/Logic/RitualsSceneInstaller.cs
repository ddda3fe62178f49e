/*
 * A Zenject installer asset that binds the rituals manager interface to a single
 * RitualsSceneManager created at once rather than on first use. It passes the end-of-effect
 * notification text, its Wwise sound event and the save reference as constructor arguments.
 */
using AK.Wwise;
using ElleLia.Core.Save.Data;
using UnityEngine;
using UnityEngine.Localization;
using Zenject;

namespace ElleLia.VF.Gods.Logic
{
    [CreateAssetMenu(menuName = "Installers/Rituals Scene Installer")]
    internal class RitualsSceneInstaller : ScriptableObjectInstaller
    {
        [SerializeField]
        private LocalizedString _endRitualEffectNotification;
        
        [SerializeField]
        private AK.Wwise.Event _endRitualEffectNotificationSfx;

        [SerializeField]
        private SaveContainerElementRefSO _saveRef;
        
        
        public override void InstallBindings()
        {
            Container.Bind<IRitualsSceneManager>().To<RitualsSceneManager>().AsSingle().WithArguments(_endRitualEffectNotification, _endRitualEffectNotificationSfx, _saveRef).NonLazy();
        }
    }
}
