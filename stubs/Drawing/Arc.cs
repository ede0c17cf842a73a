// Stand-in for the Blend drawing library's Arc (Microsoft.Expression.Drawing), which no registry
// serves: a bare Shape that draws nothing, for the placeholder gear art of the splash screens.
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/drawing", "Microsoft.Expression.Shapes")]

namespace Microsoft.Expression.Shapes
{
    public sealed class Arc : Shape
    {
        protected override Geometry DefiningGeometry
        {
            get { return Geometry.Empty; }
        }
    }
}
