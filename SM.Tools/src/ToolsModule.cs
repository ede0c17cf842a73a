/*
 * Declares a Prism module that is exported through MEF so the module manager can load it. Its
 * constructor and Initialize are empty, so loading it runs no setup.
 */
#region

using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.MefExtensions.Modularity;

#endregion

namespace SM.Tools
{
    [ModuleExport(typeof (ToolsModule))]
    public class ToolsModule : IModule
    {
        [ImportingConstructor]
        public ToolsModule()
        {
        }

        #region Implementation of IModule

        public void Initialize()
        {
        }

        #endregion
    }
}
