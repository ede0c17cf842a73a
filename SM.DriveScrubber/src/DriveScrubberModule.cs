/*
 * Prism module exported through MEF so the module catalog can discover and load it; its
 * constructor and Initialize do nothing.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;

namespace SM.DriveScrubber
{
    [ModuleExport(typeof(DriveScrubberModule))]
    public class DriveScrubberModule : IModule
    {
        [ImportingConstructor]
        public DriveScrubberModule()
        {
        }

        public void Initialize()
        {
        }
    }
}
