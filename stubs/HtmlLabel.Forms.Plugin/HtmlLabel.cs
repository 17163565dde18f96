// Stand-in for the HtmlLabel.Forms.Plugin package, which NuGet does not serve here: a Label that holds
// the HTML text; rendering the markup is the renderer's work, and there is none.
using Xamarin.Forms;

namespace LabelHtml.Forms.Plugin.Abstractions
{
    public class HtmlLabel : Label
    {
    }
}
