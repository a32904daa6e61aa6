/*
 * Code-behind of the main window. At start it sets the work space's text limit from the stored
 * vipStatus, and it gives other views methods to switch menus, show or hide the synth panel, a
 * shared loading overlay, and the login and VIP popups.
 */
using System.Windows;
using 语音合成助手.Utils;

namespace 语音合成助手
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // GetSettingString returns null when vipStatus has never been saved, and that null is
            // passed on as is.
            workSpace.ChangeTextMaxLength(UserInfo.GetSettingString("vipStatus"));
        }

        //切换到配音
        public void checkedMenu_1()
        {
            menu_1.IsChecked = true;
        }

        //切换到我的作品
        public void checkedMenu_4()
        {
            menu_4.IsChecked = true;
        }

        //打开合成设置
        public void ShowSynth()
        {
            synthPanel.Visibility = Visibility.Visible;
        }

        //关闭合成设置
        public void CloseSynth()
        {
            synthPanel.Visibility = Visibility.Collapsed;
        }

        public void ShowLoadingSynth()
        {
            ShowLoading("合成中…");
        }

        public void CloseLoadingSynth()
        {
            CloseLoading();
        }

        public void ShowLoadingUpload()
        {
            ShowLoading("上传中…");
        }

        public void CloseLoadingUpload()
        {
            CloseLoading();
        }

        public void ShowLoadingSave()
        {
            ShowLoading("保存中…");
        }

        public void CloseLoadingSave()
        {
            CloseLoading();
        }

        private void ShowLoading(string text)
        {
            loadingText.Text = text;
            loading.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// All three Close methods end here, so any of them hides the overlay whatever text
        /// ShowLoading last set; for example, CloseLoadingSave hides an overlay showing 合成中….
        /// </summary>
        private void CloseLoading()
        {
            loading.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 登录服务的替身：只把输入的账号保存为 userid
        /// </summary>
        public void ShowLoginPopup(object sender, RoutedEventArgs e)
        {
            loginTip.Text = "";
            loginPopup.IsOpen = true;
        }

        private void Login(object sender, RoutedEventArgs e)
        {
            // An account made only of spaces counts as empty: the tip is shown and the popup stays
            // open.
            if (account.Text.Trim() == "")
            {
                loginTip.Text = "请输入账号";
                return;
            }
            // The trimmed account is saved as userid, which Request sends with each later call. No
            // password or server check takes part.
            UserInfo.UpdateSettingString("userid", account.Text.Trim());
            loginPopup.IsOpen = false;
        }

        /// <summary>
        /// 支付服务的替身：只作提示，会员状态不变
        /// </summary>
        public void ShowVipPopup(object sender, RoutedEventArgs e)
        {
            vipText.Text = "开通VIP后可使用该功能";
            vipPopup.IsOpen = true;
        }

        public void ShowVipPopup_Svip()
        {
            vipText.Text = "开通SVIP后可使用SVIP专属主播";
            vipPopup.IsOpen = true;
        }

        private void CloseVipPopup(object sender, RoutedEventArgs e)
        {
            vipPopup.IsOpen = false;
        }
    }
}
