// Stand-in for WPFDevelopers' BreathLamp (WPFDevelopers is not served by NuGet here): a plain ContentControl.
using System.Windows.Controls;

namespace WPFDevelopers.Controls
{
    public class BreathLamp : ContentControl
    {
    }
}
