/*
 * Exposes an empty Prism module to MEF discovery; construction and Initialize do nothing, so
 * loading it registers nothing.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.MefExtensions.Modularity;

namespace SM.SystemMechanic
{
    [ModuleExport(typeof(SystemMechanicModule))]
    public class SystemMechanicModule : IModule
    {
        [ImportingConstructor]
        public SystemMechanicModule()
        {
        }

        public void Initialize()
        {
        }
    }
}
