/*
 * Exports a Prism module through MEF whose constructor and Initialize are both empty, so loading
 * it runs no setup of its own.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using System.ComponentModel.Composition;

namespace talnenia.Infrastructure
{
    [ModuleExport(typeof(InfrastructureModule))]
    public class InfrastructureModule :IModule
    {

        [ImportingConstructor]
        public InfrastructureModule()
        {

        }

        #region Implementation of IModule

        public void Initialize()
        {

          
        }

       
        #endregion
    }

   
}
