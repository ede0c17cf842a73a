/*
 * Exports LiveBoost as a Prism module through MEF; the constructor and Initialize are both empty,
 * so loading it runs no setup code.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.MefExtensions.Modularity;

namespace SM.LiveBoost
{
    [ModuleExport(typeof(LiveBoostModule))]
    public class LiveBoostModule : IModule
    {
        [ImportingConstructor]
        public LiveBoostModule()
        {
        }
        public void Initialize()
        {
        }
    }
}
