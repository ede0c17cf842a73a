using System.Globalization;
using System.Threading;

namespace talnenia.Resources
{
    /// <summary>
    /// The language the program shows its strings in: setting it switches the resource lookups
    /// and the calling thread's UI culture; threads started later take it from here.
    /// </summary>
    public static class CultureManager
    {
        public static CultureInfo UICulture
        {
            get { return Resources.Resources.Culture ?? Thread.CurrentThread.CurrentUICulture; }
            set
            {
                Resources.Resources.Culture = value;
                Thread.CurrentThread.CurrentUICulture = value;
            }
        }
    }
}
