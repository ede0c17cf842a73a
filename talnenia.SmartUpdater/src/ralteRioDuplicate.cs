/*
 * Detects another running instance through a named mutex. If a mutex named appGuid exists, it is
 * opened and true is returned; otherwise a new mutex owned by this thread is created and false is
 * returned. Closing reports any exception as false.
 */
using System.Threading;
namespace talnenia.SmartUpdater
{
    public class ralteRioDuplicate
    {
        public static bool IsAppRunning(string appGuid, out Mutex mutex)
        {
            try
            {
                mutex = Mutex.OpenExisting(appGuid);
            }
            catch
            {
                mutex = new Mutex(true, appGuid);
                return false;
            }

            return true;
        }

        public static bool CloseCurrentMutex(Mutex mutex)
        {
            try
            {
                if (mutex != null)
                {
                    mutex.Close();
                    mutex.Dispose();
                }

                return true;
            }
            catch
            {
            }
            return false;
        }
    }
}
