using Microsoft.Practices.Prism.ViewModel;

namespace SM.LiveBoost
{
    /// <summary>
    /// One CPU-core square of the real-time status page: its place in the grid and the core's
    /// utilisation in percent (1 to 100), which the view draws as the square's fill.
    /// </summary>
    public class Shape : NotificationObject
    {
        private uint _percent;

        public int Row { get; set; }

        public int Column { get; set; }

        public uint Percent
        {
            get { return _percent; }
            set
            {
                if (_percent != value)
                {
                    _percent = value;
                    RaisePropertyChanged(() => this.Percent);
                }
            }
        }
    }
}
