/*
 * A notification that carries only its text, fixed when it is made.
 */
namespace ElleLia.VF.Notification.Logic
{
    public class DefaultNotification
    {
        public DefaultNotification(string p_text)
        {
            Text = p_text;
        }

        public string Text { get; }
    }
}
