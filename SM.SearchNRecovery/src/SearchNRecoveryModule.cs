/*
 * Exports the module through ModuleExport so that Prism's MEF support can find and load it.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.MefExtensions.Modularity;



namespace SM.SearchNRecovery
{
    [ModuleExport(typeof(SearchNRecoveryModule))]

    public class SearchNRecoveryModule : IModule
    {
        [ImportingConstructor]
        public SearchNRecoveryModule()
        {
        }

        /// <summary>
        /// Empty, so loading this module runs no setup.
        /// </summary>
        public void Initialize()
        {
        }
    }
}
