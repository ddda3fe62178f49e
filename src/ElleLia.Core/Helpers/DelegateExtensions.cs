using System;

namespace ElleLia.Helpers
{
    public static class DelegateExtensions
    {
        /// <summary>Invokes every subscriber and returns the sum of what they return.</summary>
        public static float InvokeAllMembers(this FloatDelegate p_delegate)
        {
            float sum = 0;

            foreach (Delegate member in p_delegate.GetInvocationList())
            {
                sum += ((FloatDelegate)member)();
            }

            return sum;
        }
    }
}
