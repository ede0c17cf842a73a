/*
 * Holds one shared set of four on/off feature flags and two counters as a NotificationObject, so
 * any view or view model bound to Instance sees the same values. Every setter stores the new value
 * and raises PropertyChanged only when it differs from the stored one; there is no other logic,
 * and no order of calls is needed.
 */
using Microsoft.Practices.Prism.ViewModel;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// The one place where LiveBoost's real-time features (OptiCore, PowerSense, RAMJet,
    /// AcceleWrite) and their counters are kept, so the dashboard reads what LiveBoost set and the
    /// other way round.
    /// </summary>
    public class AppMessanger : NotificationObject
    {
        /// <summary>
        /// Created once by the static initializer; with the constructor private, Instance always
        /// returns this same object.
        /// </summary>
        private static readonly AppMessanger instance = new AppMessanger();

        private AppMessanger()
        {
        }

        public static AppMessanger Instance
        {
            get { return instance; }
        }

        private bool isOptiCoreEnabled;
        public bool IsOptiCoreEnabled
        {
            get { return isOptiCoreEnabled; }
            set
            {
                // Setting the value already held does nothing, so listeners are told only of real
                // changes; for example, setting true twice raises one notification, not two.
                if (isOptiCoreEnabled != value)
                {
                    isOptiCoreEnabled = value;
                    // The lambda names the property by expression, so renaming the property keeps
                    // the notification's name in step.
                    RaisePropertyChanged(() => IsOptiCoreEnabled);
                }
            }
        }

        private bool isPowerSenseEnabled;
        public bool IsPowerSenseEnabled
        {
            get { return isPowerSenseEnabled; }
            set
            {
                if (isPowerSenseEnabled != value)
                {
                    isPowerSenseEnabled = value;
                    RaisePropertyChanged(() => IsPowerSenseEnabled);
                }
            }
        }

        private bool isRamJetEnabled;
        public bool IsRamJetEnabled
        {
            get { return isRamJetEnabled; }
            set
            {
                if (isRamJetEnabled != value)
                {
                    isRamJetEnabled = value;
                    RaisePropertyChanged(() => IsRamJetEnabled);
                }
            }
        }

        private bool isAcceleWriteEnabled;
        public bool IsAcceleWriteEnabled
        {
            get { return isAcceleWriteEnabled; }
            set
            {
                if (isAcceleWriteEnabled != value)
                {
                    isAcceleWriteEnabled = value;
                    RaisePropertyChanged(() => IsAcceleWriteEnabled);
                }
            }
        }

        private int lagsPrevented;
        public int LagsPrevented
        {
            get { return lagsPrevented; }
            set
            {
                if (lagsPrevented != value)
                {
                    lagsPrevented = value;
                    RaisePropertyChanged(() => LagsPrevented);
                }
            }
        }

        /// <summary>
        /// Kept as a long, unlike LagsPrevented, so this count can go past int's limit of
        /// 2,147,483,647.
        /// </summary>
        private long fileFragmentsPrevented;
        public long FileFragmentsPrevented
        {
            get { return fileFragmentsPrevented; }
            set
            {
                if (fileFragmentsPrevented != value)
                {
                    fileFragmentsPrevented = value;
                    RaisePropertyChanged(() => FileFragmentsPrevented);
                }
            }
        }
    }
}
