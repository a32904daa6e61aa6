// Stand-in for HandyControl's TextBox (HandyControl is not served by NuGet here): a plain WPF TextBox.
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://handyorg.github.io/handycontrol", "HandyControl.Controls")]

namespace HandyControl.Controls
{
    public class TextBox : System.Windows.Controls.TextBox
    {
    }
}
