/*
 * Fetches the user's works again each time the control becomes visible, and lists their titles.
 */
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using 语音合成助手.Api;

namespace 语音合成助手.Views
{
    /// <summary>
    /// Works.xaml 的交互逻辑
    /// </summary>
    public partial class Works : UserControl
    {
        public Works()
        {
            InitializeComponent();
            IsVisibleChanged += Works_IsVisibleChanged;
        }

        //每次显示时重新获取作品列表，没有回复时列表为空
        private async void Works_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // IsVisibleChanged also fires when the control is hidden, and hiding must not trigger
            // a fetch.
            if (!IsVisible)
            {
                return;
            }
            JObject res = await RequestApi.getUserWorks_new(new JObject());
            // Each item's title becomes a string, and an item with no title adds a null entry.
            worksList.ItemsSource = res?["items"]?.Select(item => item["title"]?.ToString()).ToList();
        }
    }
}
