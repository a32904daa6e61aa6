/*
 * Lets the user preview and choose a dubbing anchor of two kinds: plain anchors as
 * DubbingAnchorModel and emotional samples as DubbingAnchorSampleModel. Each audition handler
 * plays the item's url on the shared NAudioPlayerUtil instance. Each use handler assigns the item
 * to its kind's Send field and stores the item's id and name through UserInfo.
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
    /// DubbingAnchor.xaml 的交互逻辑
    /// </summary>
    public partial class DubbingAnchor : UserControl
    {

        public DubbingAnchor()
        {
            InitializeComponent();
            DataContext = new CommonViewModel();
        }

        /// <summary>
        /// 普通发音人试听
        /// </summary>
        private void NonEmotionalAnchor_Audition(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            DubbingAnchorModel dubbingAnchor = element.DataContext as DubbingAnchorModel;
            NAudioPlayerUtil.Instance.Play(dubbingAnchor.url, false);
        }

        /// <summary>
        /// 普通发音人合成
        /// </summary>
        private void NonEmotionalAnchor_Use(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            DubbingAnchorModel dubbingAnchor = element.DataContext as DubbingAnchorModel;
            Delegate_DubbingAnchor.Send = dubbingAnchor;
            // Both use handlers write the same anchorId and anchorName keys, so the anchor chosen
            // last, plain or emotional, overwrites the other.
            UserInfo.UpdateSettingString("anchorId", dubbingAnchor.id);
            UserInfo.UpdateSettingString("anchorName", dubbingAnchor.name);
        }

        /// <summary>
        /// 情感发音人试听
        /// </summary>
        private void EmotionalAnchor_Audition(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            DubbingAnchorSampleModel dubbingAnchorSample = element.DataContext as DubbingAnchorSampleModel;
            NAudioPlayerUtil.Instance.Play(dubbingAnchorSample.url, false);
        }

        //情感发音人合成
        private void EmotionalAnchor_Use(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            DubbingAnchorSampleModel dubbingAnchorSample = element.DataContext as DubbingAnchorSampleModel;
            // The sample goes to Delegate_DubbingAnchorSample.Send, a different Send field from
            // the one the plain-anchor handler sets.
            Delegate_DubbingAnchorSample.Send = dubbingAnchorSample;

            UserInfo.UpdateSettingString("anchorId", dubbingAnchorSample.id);
            // The stored name comes from the sample's anchorName, whereas the plain handler uses
            // name.
            UserInfo.UpdateSettingString("anchorName", dubbingAnchorSample.anchorName);
        }


    }
}
