/*
 * Records every notification it receives, in the order of the Print calls, and keeps duplicates.
 * Nothing is ever removed, so Printed grows for the whole life of the manager.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Notification.Logic
{
    /// <summary>Keeps the notifications printed to the player, newest last.</summary>
    public class NotificationSceneManager : LogicManager<ISceneContainer>, INotificationSceneManager
    {
        private readonly List<DefaultNotification> _printed = new List<DefaultNotification>();

        public NotificationSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        public IReadOnlyList<DefaultNotification> Printed => _printed;

        public void Print(DefaultNotification p_notification)
        {
            _printed.Add(p_notification);
        }
    }
}
