/*
 * Exposes a Prism module to MEF discovery through ModuleExport, under its own type.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.MefExtensions.Modularity;


namespace SM.Dashboard
{
    [ModuleExportAttribute(typeof(DashboardModule))]
    public class DashboardModule : IModule
    {
        [System.ComponentModel.Composition.ImportingConstructor]
        public DashboardModule()
        {
        }
        /// <summary>
        /// Prism calls Initialize once the module is created; it is empty, so loading this module
        /// registers no views or services.
        /// </summary>
        public void Initialize()
        {
        }
    }
}
