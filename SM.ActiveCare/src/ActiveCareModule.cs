/*
 * Exports a Prism module through MEF so the module catalog can discover and load it; construction
 * and initialization do no work.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;

namespace SM.ActiveCare
{
    [ModuleExport(typeof(ActiveCareModule))]
    public class ActiveCareModule : IModule
    {
        [ImportingConstructor]
        public ActiveCareModule()
        {

        }

        public void Initialize()
        {

        }
    }
}
