/*
 * Joins ActiveProtection's detection and settings-change handlers to an engine protection object
 * and removes them again, so both methods should be given the same instance.
 */
using vsecapi;

namespace SM.SystemShield
{
    /// <summary>
    /// The engine's events joined to the handlers of ActiveProtection.cs.
    /// </summary>
    public partial class ActiveProtection
    {
        private void HookEvents(CVSEActiveProtection activeProtection)
        {
            activeProtection.OnDetect += Protection_OnDetect;
            activeProtection.OnSettingsChange += Protection_OnSettingsChange;
        }

        /// <summary>
        /// Removing both handlers stops that engine object from calling back into this instance.
        /// </summary>
        private void UnhookEvents(CVSEActiveProtection activeProtection)
        {
            activeProtection.OnDetect -= Protection_OnDetect;
            activeProtection.OnSettingsChange -= Protection_OnSettingsChange;
        }
    }
}
