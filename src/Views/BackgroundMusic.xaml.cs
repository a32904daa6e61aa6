/*
 * Handles clicks on background-music items. Each handler reads the BackgroundMusicModel from the
 * clicked element's DataContext, then either plays its url through the shared NAudioPlayerUtil
 * instance as a preview or assigns the item to Delegate_BackgroundMusic.Send.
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
    /// BackgroundMusic.xaml 的交互逻辑
    /// </summary>
    public partial class BackgroundMusic : UserControl
    {

        public BackgroundMusic()
        {
            InitializeComponent();
            // The handlers below expect the clicked element's DataContext to be a
            // BackgroundMusicModel, not this view model.
            DataContext = new CommonViewModel();
        }

        //试听背景音乐
        private void BackgroundMusic_Audition(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            BackgroundMusicModel backgroundMusic = element.DataContext as BackgroundMusicModel;
            NAudioPlayerUtil.Instance.Play(backgroundMusic.url, false);
        }

        //使用背景音乐
        private void BackgroundMusic_Use(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            BackgroundMusicModel backgroundMusic = element.DataContext as BackgroundMusicModel;
            Delegate_BackgroundMusic.Send = backgroundMusic;
        }
    }
}
