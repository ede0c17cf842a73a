/*
 * Checks for a newer version and, if one exists, installs it through a Relocator built with true,
 * logging any exception; the process then exits with code 0 in every case.
 */
namespace talnenia.SmartUpdater
{
    public class ForceInstaller
    {

        public void RunUpdater()
        {
            if (UpdaterUtil.IsNewVersionAvailable())
            {
                try
                {

                    Relocator relocator = new Relocator(true);
                    relocator.InstallUpdates();
                }
                catch (System.Exception e)
                {
                    UpdaterUtil.Log("SmartUpdater InstallUpdates Exception: ", e);
                }
            }
            System.Environment.Exit(0);
        }
    }
}
