/*
 * A hidden form that both shows a toast and, in a later run, reacts to a click on it. The
 * constructor turns command-line arguments of the form "-key:value" into the dictionary keys
 * NotificationFactory expects. When at least three entries parse and a notification is created, it
 * shows the toast and sets a flag so Load exits the application. Load always registers the
 * activation handler. That handler splits the toast argument on ':', then on the UI thread opens
 * the download page or starts one of two shortcut files, and closes the form. When the arguments
 * produce no notification, the form keeps running and waits for that click.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Toolkit.Uwp.Notifications;
using Notifications;

namespace unitToastNotifier
{
    /// <summary>
    /// Toast通知用フォーム
    /// Toast通知を使ってToastを通知するため、トリガーとなるフォームを作っています。
    /// トリガーから通知すると、通知のClickイベントで本モジュールに処理が飛ばされないので、
    /// バックグラウンドプロセスから通知しています。
    /// </summary>
    public partial class BackgroundForm : Form
    {
        // 引数文字列定数
        private const string NOTIFICATION_TYPE_STRING = "-nt";
        /// <summary>
        /// Each option is written as prefix, ':' and value, for example "-t:Title".
        /// </summary>
        private const string MESSAGE_TITLE_STRING = "-t";
        private const string MESSAGE_STRING = "-m";
        private const string BUTTON_ONE_STRING = "-bm1";
        private const string DOWNLOAD_PAGE_STRING = "-dl";

        private const string LNK_CLOUD_SETTINGS = "C:\\RALTENIAUp\\Resources\\CloudSettings.lnk";
        private const string LNK_OPEN_PICTUP = "C:\\RALTENIAUp\\Resources\\OpenRALTENIAUp.lnk";


        // シングルトンアプリケーション用パラメータ
        private bool mIsPassInstanceClosed = false;

        public BackgroundForm()
        {
            InitializeComponent();

            // 引数取得
            var args = Environment.GetCommandLineArgs();
            // The first element is the executable path; any entry without a recognised prefix is
            // dropped.
            var arg_dict = conv_args2dict(args);

            // バックグラウンドプロセスに渡された引数が足りなければスルー
            if (arg_dict.Count >= 3)
            {
                // ファクトリメソッドで引数から通知定義クラスを生成します。
                var assertion = new NotificationFactory().CreateInstance(arg_dict);
                // Returning here leaves mIsPassInstanceClosed false, so Load does not exit and the
                // form stays alive to receive clicks.
                if (assertion == null) return;

                // 通知を定義
                assertion.NotifyCreate();

                // シングルトンアプリなので、Exit処理に飛ばす
                mIsPassInstanceClosed = true;
            }
        }

        /// <summary>
        /// CloudSettings.lnkの呼び出し
        /// </summary>
        public void CallCloudSettingsDialog()
        {
            // Failures to start the shortcut are swallowed so that the caller still goes on to
            // close the form.
            try
            {
                // 呼び出し先URLが発行できないとエラーが発生する。
                // （実際にリンクを踏んだ場合もエラーが発生する。）
                // しかし無視してFormClosed処理が起動しない。
                Process.Start(LNK_CLOUD_SETTINGS);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// RALTENIAUpダウンロードページの呼び出し
        /// </summary>
        /// <param name="downloadPageURL"></param>
        public void OpenDownloadPage(string downloadPageURL)
        {
            // An empty page string, as produced by a bare "update:" argument, is ignored.
            if (string.IsNullOrEmpty(downloadPageURL)) return;
            try
            {
                Process.Start(downloadPageURL);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 印刷設定管理ツールを立ち上げます
        /// </summary>
        public void CallPrinterManagerDialog()
        {
            try
            {
                // 呼び出し先URLが発行できないとエラーが発生する。
                // （実際にリンクを踏んだ場合もエラーが発生する。）
                // しかし無視してFormClosed処理が起動しない。
                Process.Start(LNK_OPEN_PICTUP);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs after the constructor, so the handler is registered even in a run that exits
        /// immediately afterwards.
        /// </summary>
        private void BackgroundForm_Load(object sender, EventArgs e)
        {
            // Toast通知のクリックイベントに処理を記述します。
            ToastNotificationManagerCompat.OnActivated += toastArgs =>
            {

                // "update:a:b" splits into "update", "a" and "b"; a plain "upload" gives a single
                // element.
                string[] arg_list = toastArgs.Argument.Split(':');

                switch (arg_list[0])
                {
                    case "update":
                        string downloadPageURL = String.Join(":", arg_list.Skip(1));
                        // 更新時はダウンロードページを開く
                        Invoke(new Action<string>(OpenDownloadPage), downloadPageURL);
                        break;
                    case "upload":
                        // アップロード定型文はCloudSettingsを起動する
                        Invoke(new Action(CallCloudSettingsDialog));
                        break;
                    case "APIError":
                        // 課金エラー定型文は印刷設定管理ツールを起動する
                        Invoke(new Action(CallPrinterManagerDialog));
                        break;
                    // An unrecognised argument returns without closing the form, so the process
                    // keeps running.
                    default:
                        return;
                }

                // 通知クリック時にアプリケーションを終了させる。
                Invoke(new Action(CloseBackgroundForm));
            };

            // Ends the message loop started by Application.Run once the toast has been shown.
            if (mIsPassInstanceClosed)
                Application.Exit();
        }

        /// <summary>
        /// A repeated option makes Dictionary.Add throw ArgumentException, which nothing in the
        /// constructor catches.
        /// </summary>
        private Dictionary<string, string> conv_args2dict(string[] receiveArgArray)
        {
            // 引数を作成
            Dictionary<string, string> argValueList = new Dictionary<string, string>();

            foreach (var arg in receiveArgArray)
            {
                // For every option except -dl, only the text up to the next ':' is kept, so
                // "-t:a:b" gives the title "a". -dl rejoins the remaining segments so that a page
                // text containing ':' survives.
                string[] assign = arg.Split(':');

                // Arguments without a ':' are skipped.
                if (assign.Length < 2) continue;

                switch (assign[0])
                {
                    case NOTIFICATION_TYPE_STRING:
                        argValueList.Add("NotifyType", assign[1]);
                        break;
                    case MESSAGE_TITLE_STRING:
                        argValueList.Add("Title", assign[1]);
                        break;
                    case MESSAGE_STRING:
                        argValueList.Add("Message", assign[1]);
                        break;
                    case BUTTON_ONE_STRING:
                        argValueList.Add("Button1Msg", assign[1]);
                        break;
                    case DOWNLOAD_PAGE_STRING:
                        argValueList.Add("DownloadPage", String.Join(":", assign.Skip(1)));
                        break;
                }
            }
            return argValueList;
        }

        /// <summary>
        /// 通知クリック時にフォームを閉じるようにする
        /// </summary>
        private void CloseBackgroundForm()
        {
            // Closing the main form ends Application.Run and with it the process.
            Close();
        }
    }
}
