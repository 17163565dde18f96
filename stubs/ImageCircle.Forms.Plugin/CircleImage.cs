// Stand-in for the ImageCircle.Forms.Plugin package, which NuGet does not serve here: an Image with
// the border settings the XAML sets; drawing it round is the renderer's work, and there is none.
using Xamarin.Forms;

namespace ImageCircle.Forms.Plugin.Abstractions
{
    public class CircleImage : Image
    {
        public Color BorderColor { get; set; }
        public int BorderThickness { get; set; }
    }
}
