/*
 * Entry point that maps the command line to a cleanup run: the first argument picks pre-install or
 * post-uninstall, and a "-prodid" anywhere supplies the product ID.
 */
using System;

namespace SMInstallerHelper
{
    class Program
    {
        private static string PreInstall = "-preinstall";
        private static string PostUninstall = "-postuninstall";
        private static string ProdGUID = "-prodid";

        static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                string prodID = "";
                // The first "-prodid" wins; as the last argument it has no value, so prodID stays
                // "".
                for (int i = 0; i < args.Length; i++)
                {
                    if (args[i].Equals(ProdGUID, StringComparison.OrdinalIgnoreCase) && i + 1 < args.Length)
                    {
                        prodID = args[i + 1];
                        break;
                    }
                }

                InstallerHelper installHelper = new InstallerHelper(prodID);

                // The mode must be args[0]; any other first argument runs nothing, though the
                // constructor has already logged.
                if (args[0].Equals(PreInstall, StringComparison.OrdinalIgnoreCase))
                {
                    installHelper.PreInstall();
                }

                if (args[0].Equals(PostUninstall, StringComparison.OrdinalIgnoreCase))
                {
                    installHelper.PostUninstall();
                }
            }
        }
    }
}
