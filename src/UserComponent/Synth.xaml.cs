/*
 * Previews and saves a synthesized voice recording, optionally mixed with background music, in a
 * WPF panel. Voice data arrives through Delegate_TransferData and music picks through
 * Delegate_BackgroundMusic, and each upload or removal of music is announced through
 * Delegate_BackgroundMusic_.Send. Preview and save both first set mixUrl: to the voice's intactUrl
 * when no music is chosen, or else to the mixed file URL that AddBgm gets from the server. Save
 * then requests a subtitle file for that mix, has both files copied to storage and records the
 * work. Preview plays mixUrl with NAudio, and a half-second DispatcherTimer moves the progress
 * slider unless a drag has set _sliderLock.
 */
using NAudio.CoreAudioApi;
using NAudio.Wave;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using 语音合成助手.Api;
using 语音合成助手.Common;
using 语音合成助手.Models;
using 语音合成助手.Utils;

namespace 语音合成助手.UserComponent
{
    public partial class Synth
    {
        //音频路径
        private string mixUrl;
        //lrc路径
        private string lrcUrl;

        //背景音乐模型
        BackgroundMusicModel backgroundMusicModel = new BackgroundMusicModel("", "添加背景音乐", "");

        //传入的配音信息
        TransferData transferData;

        //主窗口
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        //播放对象
        public IWavePlayer _device;

        //音频对象
        public MediaFoundationReader _reader;

        public CancellationTokenSource _cts;

        /// <summary>
        /// Timer that refreshes the slider and position label during a preview; each new preview
        /// stops the previous timer before creating its own.
        /// </summary>
        private DispatcherTimer dt;

        /// <summary>
        /// True while the mouse is held on the progress slider, so UpdateProgress leaves the slider
        /// alone during a drag and sliderProgress_ValueChanged updates the label instead.
        /// </summary>
        public bool _sliderLock = false;

        //构造函数
        public Synth()
        {
            InitializeComponent();

            this.DataContext = new Common.CommonViewModel();

            // Handler for a music pick made elsewhere. The placeholder name "添加背景音乐" means no
            // music and resets the panel; any other name shows the music controls.
            Delegate_BackgroundMusic.Get += (backgroundMusicModel_) =>
            {
                if ("添加背景音乐" == backgroundMusicModel_.name)
                {
                    BackgroundMusic_Clear(null, null);
                }
                else
                {
                    BackgroundMusic_Choose();
                }
                selectBgm.Text = backgroundMusicModel_.name;
                // Stored after the branch, so the received model replaces the placeholder model
                // that BackgroundMusic_Clear stores. BackgroundMusic_Choose reads the earlier
                // model's name, and the line above then corrects the shown text.
                this.backgroundMusicModel = backgroundMusicModel_;
            };

            // Handler for the voice being edited. The whole TransferData is kept for AddBgm,
            // GetLrc and Save. The work name defaults to its text with line breaks and tabs
            // removed and is cut to 8 characters. For example, "Hello\r\nworld!" becomes
            // "Helloworld!" (11 characters) and is shortened to "Hellowor".
            Delegate_TransferData.Get += (TransferData transferData_) =>
            {
                this.transferData = transferData_;
                try
                {
                    if (transferData_.text.Replace("\r\n", "").Replace("\n", "").Replace("\r", "").Replace("\t", "").Length > 8)
                    {
                        // The length is tested after line breaks and tabs are removed, the same
                        // text that is cut to 8 characters, so Substring always has enough.
                        this.worksName_.Text = transferData_.text.Replace("\r\n", "").Replace("\n", "").Replace("\r", "").Replace("\t", "").Substring(0, 8);
                    }
                    else
                    {
                        this.worksName_.Text = transferData_.text.Replace("\r\n", "").Replace("\n", "").Replace("\r", "").Replace("\t", "");
                    }
                    
                }
                catch (Exception)
                {
                    // Reached when the text or the data is null, because calling Replace on it
                    // throws; the name then shows a fixed error text.
                    this.worksName_.Text = "语音合成助手-名称截取失败";
                }
            };
        }

        //背景音乐上传
        private void BackgroundMusic_Upload(object sender, RoutedEventArgs e)
        {
            // Lets the user pick one mp3 file, uploads it under a key built from the date, makes
            // it the current music and announces it through Delegate_BackgroundMusic_.Send.
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Title = "语音合成助手-选择音乐";
            dialog.RestoreDirectory = true;
            // Only one file can be chosen, because only one piece of music is used.
            dialog.Multiselect = false;
            dialog.Filter = "mp3文件|*.mp3";
            if (dialog.ShowDialog() == true)
            {
                // The loading overlay covers the upload call, which returns its Uri directly and
                // so blocks the UI thread until it finishes.
                _mainWindow.ShowLoadingUpload();
                string mp3Path = dialog.FileName;
                // The name is the file name without its extension, so "D:\bgm\my.song.mp3" gives
                // "my.song".
                string mp3Name = System.IO.Path.GetFileNameWithoutExtension(mp3Path);
                DateTime dateTime = DateTime.Now;
                // The object key is "web2/music/", then year/month/day without zero padding, then
                // the user id, "_" and the Unix time in milliseconds, and ".mp3". For example,
                // user id 42 gives a file name such as "42_1796640000000.mp3".
                Uri intactUrl = AliyunOssUtil.upload("web2/music/" + dateTime.Year  + "/" + dateTime.Month + "/" + dateTime.Day  + "/" + APP.UserId + "_" + DateTimeOffset.Now.ToUnixTimeMilliseconds() + ".mp3", mp3Path);

                _mainWindow.CloseLoadingUpload();

                // The id stays empty. The URL is the one the upload returned, and AddBgm later
                // sends it as musicUrl.
                this.backgroundMusicModel = new BackgroundMusicModel("", mp3Name, intactUrl.ToString());

                BackgroundMusic_Choose();

                Delegate_BackgroundMusic_.Send = this.backgroundMusicModel;
            }
            // Runs whether or not a file was picked, so any music preview stops once the dialog
            // closes.
            BackgroundMusic_StopPlayMusic();
        }

        //变更背景音乐
        private void BackgroundMusic_Choose()
        {
            // Always shows the chosen name. The add control is swapped for change and remove, and
            // the cycle and volume controls are shown, only when text cycling is off; with cycling
            // on, only the name changes.
            selectBgm.Text = backgroundMusicModel.name;

            if (textCycleControl.IsChecked == false)
            {
                preSelectBgm.Visibility = Visibility.Hidden;
                changeBgm.Visibility = Visibility.Visible;
                removeBgm.Visibility = Visibility.Visible;
                bgmSetLine.Visibility = Visibility.Visible;
                //文本循环
                CloseTextCycle(null, null);
                // CloseTextCycle has just reset the cycle switch, so the cycle section appears in
                // its off state.
                textCycle.Visibility = Visibility.Visible;
                showTextCycle.Visibility = Visibility.Hidden;
                showCycleTimes.Visibility = Visibility.Hidden;
                showAfterText.Visibility = Visibility.Hidden;
                showBeforeText.Visibility = Visibility.Hidden;
                showAnchorVoiceLow.Visibility = Visibility.Hidden;
                //锚点调整
                showAnchorVoice.Visibility = Visibility.Visible;
                showBgmVoice.Visibility = Visibility.Visible;
                voiceLine.Visibility = Visibility.Visible;
            }

            
        }

        //移除背景音乐
        private void BackgroundMusic_Clear(object sender, RoutedEventArgs e)
        {
            // Returns the panel to its no-music state. Every cycle and volume control is hidden, a
            // placeholder model with an empty URL is stored, and that model is announced through
            // Delegate_BackgroundMusic_.Send.
            preSelectBgm.Visibility = Visibility.Visible;
            removeBgm.Visibility = Visibility.Hidden;
            changeBgm.Visibility = Visibility.Hidden;
            bgmSetLine.Visibility = Visibility.Hidden;
            //文本循环
            CloseTextCycle(null, null);
            textCycle.Visibility = Visibility.Hidden;
            showTextCycle.Visibility = Visibility.Hidden;
            showCycleTimes.Visibility = Visibility.Hidden;
            showCycleInterval.Visibility = Visibility.Hidden;
            showAfterText.Visibility = Visibility.Hidden;
            showBeforeText.Visibility = Visibility.Hidden;
            showAnchorVoiceLow.Visibility = Visibility.Hidden;
            //锚点调整
            showAnchorVoice.Visibility = Visibility.Hidden;
            showBgmVoice.Visibility = Visibility.Hidden;
            voiceLine.Visibility = Visibility.Hidden;

            selectBgm.Text = "添加背景音乐";

            backgroundMusicModel = new BackgroundMusicModel("", "添加背景音乐", "");

            Delegate_BackgroundMusic_.Send = this.backgroundMusicModel;
            
            //停止播放音乐
            BackgroundMusic_StopPlayMusic();
        }

        //背景音乐停止播放
        private void BackgroundMusic_Stop(object sender, RoutedEventArgs e)
        {
            BackgroundMusic_StopPlayMusic();
        }

        //背景音乐停止播放
        private void BackgroundMusic_StopPlayMusic()
        {
            // Stops whatever the shared NAudioPlayerUtil instance is playing. The preview device
            // and reader held in this class are separate objects and are not touched here.
            NAudioPlayerUtil.Instance.DisPose();
        }

        //开启文本循环
        private void OpenTextCycle(object sender, RoutedEventArgs e)
        {
            // Turning cycling on starts in loop-to-end mode. textCycleToEnd is checked, the
            // interval and before-text fields are shown, and the times and after-text fields are
            // hidden.
            textCycleContent.Text = "文本循环已开启";
            textCycleControl.IsChecked = true;
            showCycleTimes.Visibility = Visibility.Hidden;
            showCycleInterval.Visibility = Visibility.Visible;
            showAfterText.Visibility = Visibility.Hidden;
            showBeforeText.Visibility = Visibility.Visible;
            showTextCycle.Visibility = Visibility.Visible;
            showAnchorVoiceLow.Visibility = Visibility.Visible;
            textCycleToEnd.IsChecked = true;
        }

        //关闭文本循环
        private void CloseTextCycle(object sender, RoutedEventArgs e)
        {
            textCycleContent.Text = "文本循环已关闭";
            textCycleControl.IsChecked = false;
            showCycleTimes.Visibility = Visibility.Hidden;
            showCycleInterval.Visibility = Visibility.Hidden;
            showAfterText.Visibility = Visibility.Hidden;
            showBeforeText.Visibility = Visibility.Hidden;
            showTextCycle.Visibility = Visibility.Hidden;
            showAnchorVoiceLow.Visibility = Visibility.Hidden;
        }

        //设置有文本循环
        private void TextCycleChecked(object sender, RoutedEventArgs e)
        {
            // Loop-to-end mode. A cycleTimes of "0" is sent as loopTime "-1" by AddBgm, GetLrc and
            // Save, and the interval starts at 1.
            textCycleToEnd.IsChecked = true;
            showCycleInterval.Visibility = Visibility.Visible;
            showCycleTimes.Visibility = Visibility.Hidden;
            showAfterText.Visibility = Visibility.Hidden;
            cycleTimes.Text = "0";
            afterText.Text = "0";
            cycleInterval.Text = "1";
        }

        //设置无文本循环
        private void TextCycleUnchecked(object sender, RoutedEventArgs e)
        {
            // Fixed-count mode with one loop. The interval "0" is sent as textInterval "1" by the
            // requests.
            textCycleToEnd.IsChecked = false;
            showCycleInterval.Visibility = Visibility.Hidden;
            showCycleTimes.Visibility = Visibility.Visible;
            showAfterText.Visibility = Visibility.Visible;
            cycleTimes.Text = "1";
            afterText.Text = "0";
            cycleInterval.Text = "0";
        }

        //输入间隔时间过滤
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Limits the field to at most three digits. Text that matches the pattern is left
            // alone; anything else loses its non-digits and is cut to three characters. For
            // example, "12a34" becomes "123". A single "0" fails the pattern but has only digits,
            // so it stays "0".
            var textBox = sender as TextBox;
            var currentText = textBox.Text;

            // 正则表达式模式，匹配1到3位的正整数，不允许以0开头
            string pattern = @"^[1-9]$|^[1-9][0-9]$|^[1-9][0-9][0-9]$";

            if (!string.IsNullOrWhiteSpace(currentText) && !Regex.IsMatch(currentText, pattern))
            {
                // 如果不匹配则移除非法字符并限制长度
                string inputText = Regex.Replace(currentText, @"[^0-9]", "");
                textBox.Text = inputText.Substring(0, Math.Min(inputText.Length, 3));
            }
        }

        //输入间隔时间失去焦点检查
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            // A blank field becomes "0", so the requests never send an empty value. For
            // cycleTimes, "0" means loop to the end; for cycleInterval it is sent as 1.
            if (string.IsNullOrWhiteSpace(textBox.Text))
            {
                textBox.Text = "0";
            }
        }

        //预览播放
        private async void PrePlay_(object sender, RoutedEventArgs e)
        {
            // 先判断登录
            if (!CheckLoginAndVip())
            {
                return;
            }

            // 判断音频设备是否可用
            if (!this.CheckAudioDevice())
            {
                return;
            }

            // Shows the loading state while the mix is fetched. Each failure path after this
            // resets the buttons through Playing_.
            ChangePlayStatus("0");

            if ("添加背景音乐" == selectBgm.Text)
            {
                // With no music, the voice audio plays as it is, without a server request.
                this.mixUrl = this.transferData.intactUrl;
            }
            else if (!await this.AddBgm())
            {
                Playing_(null, null);
                return;
            }

            // Stops the shared music player so that it and the preview do not play at the same
            // time.
            NAudioPlayerUtil.Instance.DisPose();

            try
            {
                // 释放上一次预览的播放设备、音频和定时器
                if (this._device != null)
                {
                    // Unhooked before disposal, so the handler stays attached only to the current
                    // device.
                    this._device.PlaybackStopped -= Device_OnPlaybackStopped_;
                    this._device.Dispose();
                }
                this._reader?.Dispose();
                this.dt?.Stop();

                // 读取音频文件
                this._reader = new MediaFoundationReader(this.mixUrl);
                this._device = new WaveOutEvent();

                // 设置播放设备
                this._device.Init(this._reader);

                TimeSpan duration = this._reader.TotalTime;
                // The slider works in whole milliseconds. A clip of 3 min 5 s gives a Maximum of
                // 185000, and the label shows "03:05".
                this.sliderProgress.Maximum = (int)duration.TotalMilliseconds;
                this.lblDuration.Text = duration.ToString(@"mm\:ss");

                this._cts = new CancellationTokenSource();

                // 设置定时器更新进度条和时间
                this.dt = new DispatcherTimer();
                // Ticks come every half second, so the label can trail the audio by up to that
                // much.
                this.dt.Interval = TimeSpan.FromSeconds(0.5);
                this.dt.Tick += (tickSender, tickArgs) =>
                {
                    this.UpdateProgress();
                };
                this.dt.Start();

                // 注册播放结束事件
                this._device.PlaybackStopped += Device_OnPlaybackStopped_;
            }
            catch (Exception exception)
            {
                Playing_(null, null);
                MessageBox.Show(exception.ToString());
                return;
            }

            // Reached only when setup succeeded, since the catch returns.
            this._device?.Play();

            ChangePlayStatus("1");
        }

        //暂停播放
        private void Playing_(object sender, RoutedEventArgs e)
        {
            // Pauses rather than disposes, so the device and reader stay open. A later PrePlay_
            // still builds a new reader that starts from the beginning.
            this._device?.Pause();

            ChangePlayStatus("-1");
        }

        //播放结束
        private async void Device_OnPlaybackStopped_(object sender, StoppedEventArgs e)
        {
            // 重置播放状态
            ChangePlayStatus("-1");

            // Raised by NAudio when playback ends, whether at the end of the audio or on an error.
            // The play button is shown again before the device is stopped.
            this._device?.Stop();
        }

        //预览保存
        private void PreSave(object sender, RoutedEventArgs e)
        {
            
        }

        //添加背景音乐-请求
        private async Task<bool> AddBgm()
        {
            // Mix options for the server. A cycleTimes of "0" becomes loopTime "-1", and a
            // cycleInterval of "0" becomes textInterval "1". The music always runs from 0 to -1,
            // and the volume ratios are the slider values as text.
            Newtonsoft.Json.Linq.JObject advance = new Newtonsoft.Json.Linq.JObject() {
                { "afterTextTime",  afterText.Text },
                { "beforeTextTime", beforeText.Text },
                { "bgMusicLow", bgMusicLow.IsChecked == true ? "1" : "0" },
                { "loopTime", cycleTimes.Text == "0" ? "-1" : cycleTimes.Text },
                { "musicEndTime", -1 },
                { "musicStartTime", 0 },
                { "musicVolumeRatio", bgmVoice.Value.ToString() },
                { "textInterval", cycleInterval.Text == "0" ? "1" : cycleInterval.Text },
                { "textVolumeRatio", anchorVoice.Value.ToString() },
            };

            // Returns true when a reply arrives whose code, if it has one, is "200"; mixUrl then
            // holds the server's mixed file. On false, the user has already seen a message.
            var synthRes = await RequestApi.SynthUrlApi(new Newtonsoft.Json.Linq.JObject() {
                { "advance", advance },
                { "musicUrl", backgroundMusicModel.url },
                { "textUrl", transferData.intactUrl },
            });

            // 没有回复
            if (null == synthRes)
            {
                MessageBox.Show("添加背景音乐失败，请重试！");
                return false;
            }

            // 判断请求状态码
            if (synthRes.ContainsKey("code") && "200" != synthRes["code"].ToString())
            {
                // 请求失败
                MessageBox.Show(synthRes["message"].ToString());
                return false;
            }

            this.mixUrl = synthRes["mixUrl"].ToString();

            return true;
        }

        //保存
        private async void Save(object sender, RoutedEventArgs e)
        {
            // A blank name is rejected before anything else happens, so the panel stays open.
            if (worksName_.Text.Trim() == "")
            {
                MessageBox.Show("请输入作品名");
                return;
            }
            // Pauses the preview and closes the panel before the slow requests. From here on, each
            // failure hides the loading overlay before returning.
            Playing_(null, null);
            _mainWindow.CloseSynth();
            _mainWindow.ShowLoadingSave();

            if ("添加背景音乐" == selectBgm.Text)
            {
                this.mixUrl = this.transferData.intactUrl;
            }
            else if (!await this.AddBgm())
            {
                Playing_(null, null);
                _mainWindow.CloseLoadingSave();
                return;
            }

            // Subtitles are requested for the final mix, so this waits until mixUrl is set.
            var lrcUrl = await GetLrc(mixUrl);
            if (null == lrcUrl)
            {
                _mainWindow.CloseLoadingSave();
                MessageBox.Show("获取字幕失败，请重试！");
                return;
            }

            //合并文件上传oss
            Newtonsoft.Json.Linq.JObject reqData = new Newtonsoft.Json.Linq.JObject();
            Newtonsoft.Json.Linq.JArray files = new Newtonsoft.Json.Linq.JArray();
            files.Add(mixUrl);
            files.Add(lrcUrl);
            reqData.Add("files", files);

            // The two URLs are read back by position: index 0 as the audio and index 1 as the
            // subtitles. With no reply, the original URLs are kept and saved.
            var uploadOssRes = await RequestApi.uploadFileToOss(reqData);
            if (uploadOssRes != null)
            {
                this.mixUrl = uploadOssRes["ossUrl"][0].ToString();
                lrcUrl = uploadOssRes["ossUrl"][1].ToString();
            }
   

            // Record of the work. The loop and interval fields repeat the mapping in AddBgm.
            // musicname is empty when no music was chosen, and musicurl then holds the
            // placeholder's empty URL.
            Newtonsoft.Json.Linq.JObject saveReqData = new Newtonsoft.Json.Linq.JObject
            {
                { "title", worksName_.Text },
                { "audiourl", this.mixUrl },
                { "lrcurl", lrcUrl },
                { "degree", 1 },
                { "anchorstyle", "anchorst" },
                { "anchordegree", 1 },
                { "speed", transferData.speed },
                { "musicname", selectBgm.Text == "添加背景音乐" ? "" : selectBgm.Text },
                { "musicurl", backgroundMusicModel.url },
                { "text", transferData.text },
                { "textlength", transferData.text.Length },
                { "anchorid", transferData.anchorId },
                { "anchor", transferData.anchorName },
                { "anchorVolume", 100 },
                { "totaltime", 100 },
                { "afterTextTime", afterText.Text },
                { "beforeTextTime", beforeText.Text },
                { "loopTime", cycleTimes.Text == "0" ? "-1" : cycleTimes.Text },
                { "musicEndTime", "-1" },
                { "musicStartTime", 0 },
                { "musicVolumeRatio", bgmVoice.Value },
                { "textInterval", cycleInterval.Text == "0" ? "1" : cycleInterval.Text },
                { "textVolumeRatio", anchorVoice.Value },
                { "iconurl", "" },
                { "description", "语音合成助手专业配音软件" },
                { "type", "0" },
                { "fee", "10" },
            };
            

            var managerRes = await RequestApi.managerUserWorks(saveReqData);

            _mainWindow.CloseLoadingSave();

            // Only a reply with code "200" switches the main window to another menu. A null reply
            // or any other code just leaves the overlay closed.
            if ("200" == managerRes?["code"]?.ToString())
            {
                _mainWindow.checkedMenu_4();
            }
        }

        //获取lrc文件
        private async Task<string> GetLrc(string url)
        {
            // The timing values are the loop and pause settings that AddBgm sends for the mix.
            Newtonsoft.Json.Linq.JObject lrcReqData = new Newtonsoft.Json.Linq.JObject
            {
                { "text", transferData.text },
                { "loopTime", cycleTimes.Text == "0" ? "-1" : cycleTimes.Text },
                { "beforeTextTime", beforeText.Text },
                { "afterTextTime", afterText.Text },
                { "audioUrl", url },
                { "textInterval", cycleInterval.Text == "0" ? "1" : cycleInterval.Text },
            };

            var lrcRes = await RequestApi.GetLrc(lrcReqData);

            // Without a reply or an lrcUrl in it, this gives null.
            return lrcRes?["lrcUrl"]?.ToString();
        }

        //更新播放进度条
        private void UpdateProgress()
        {
            try
            {
                // Before any preview has opened a reader, the position reads as zero.
                var currentTime = this._reader?.CurrentTime ?? TimeSpan.Zero;

                Console.WriteLine(currentTime);

                // Skipped during a drag so the thumb is not pulled back to the playing position.
                if (!this._sliderLock)
                {
                    this.sliderProgress.Value = (int)currentTime.TotalMilliseconds;

                    this.lblPosition.Text = currentTime.ToString(@"mm\:ss");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        // 在代码中添加 Slider 值更改事件处理程序  
        private void sliderProgress_ValueChanged(object sender, EventArgs e)
        {
            // 如果滑动条被拖动，则禁用自动更新滑块位置  
            if (this._sliderLock)
            {
                // While dragging, the label follows the thumb; for example, a Value of 65000 shows
                // "01:05". Outside a drag, UpdateProgress sets the label instead.
                this.lblPosition.Text = TimeSpan.FromMilliseconds(this.sliderProgress.Value).ToString(@"mm\:ss");
            }
        }

        //滑动进度条-鼠标按下
        private void sliderProgress_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this._sliderLock = true;
        }

        //滑动进度条-鼠标抬起
        private void sliderProgress_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Without a reader there is nothing to seek, but the lock is still released so later
            // ticks can move the slider.
            if (this._reader == null)
            {
                this._sliderLock = false;
                return;
            }
                

            // Seeks the open reader to the position where the thumb was dropped; later ticks move
            // the slider on from there.
            this._reader.CurrentTime = TimeSpan.FromMilliseconds(this.sliderProgress.Value);

            this.UpdateProgress();

            this._sliderLock = false;
        }

        //更改播放状态
        private void ChangePlayStatus(string status)
        {
            // "-1" shows the play button, "0" the loading indicator and "1" the pause control; any
            // other value changes nothing.
            if(status == "-1")
            {
                this.prePlay_.Visibility = Visibility.Visible;
                this.playLoading_.Visibility = Visibility.Hidden;
                this.playing_.Visibility = Visibility.Hidden;
            }

            if (status == "0")
            {
                this.prePlay_.Visibility = Visibility.Hidden;
                this.playLoading_.Visibility = Visibility.Visible;
                this.playing_.Visibility = Visibility.Hidden;
            }

            if (status == "1")
            {
                this.prePlay_.Visibility = Visibility.Hidden;
                this.playLoading_.Visibility = Visibility.Hidden;
                this.playing_.Visibility = Visibility.Visible;
            }
        }

        //检查登录和会员
        private bool CheckLoginAndVip()
        {
            // A missing or empty user id opens the login popup. Otherwise, vipStatus or isinsvip
            // equal to "1" is enough. Each failure opens its popup and returns false, so callers
            // only need to return.
            if (UserInfo.GetSettingString("userid") == null || "" == UserInfo.GetSettingString("userid"))
            {
                _mainWindow.ShowLoginPopup(null, null);
                return false;
            }
            else if (UserInfo.GetSettingString("vipStatus") != "1" && UserInfo.GetSettingString("isinsvip") != "1")
            {
                _mainWindow.ShowVipPopup(null, null);
                return false;
            }
            return true;
        }

        // 判断音频设备是否可用
        public bool CheckAudioDevice()
        {
            using MMDeviceEnumerator enumerator = new MMDeviceEnumerator();
            using MMDeviceCollection mmDevices = enumerator.EnumerateAudioEndPoints(DataFlow.Render, DeviceState.Active);
            // Counts the active output endpoints. The using declarations dispose the enumerator
            // and the collection when the method returns.
            if (mmDevices.Count > 0)
            {
                return true;
            }
            else
            {
                MessageBox.Show("系统暂无可用音频设备导致本次播放失败，建议检查耳机等设备是否接入、检查声卡驱动、重启客户端或重启电脑");
                return false;
            }
        }

        //关闭
        private void Close(object sender, RoutedEventArgs e)
        {
            // Pauses the preview before closing the panel, so audio does not keep playing after it
            // is gone.
            this.Playing_(null, null);
            _mainWindow.CloseSynth();
        }
    }
}
