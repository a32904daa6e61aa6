/*
 * Shows the copy templates and, on a mouse button event on one of them, sends its text through
 * Delegate_Text.
 */
using 语音合成助手.Common;
using 语音合成助手.Models;
using 语音合成助手.Utils;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace 语音合成助手.Views
{
    /// <summary>
    /// Template.xaml 的交互逻辑
    /// </summary>
    public partial class Template : UserControl
    {

        public Template()
        {
            InitializeComponent();
            DataContext = new CommonViewModel();
        }

        //使用文案模板
        private void Template_Use(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            // The element's DataContext must be a TemplateModel; otherwise template is null and
            // the next line throws.
            TemplateModel template = element.DataContext as TemplateModel;
            Delegate_Text.Send = template.text;
        }
    }
}
