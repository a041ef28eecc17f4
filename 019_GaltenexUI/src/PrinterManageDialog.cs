/*
 * Main window of a tray-resident application. It lists registered printers, lets the user add,
 * delete, rename, configure and copy settings between them, and shows cloud sign-in, network and
 * subscription status. Add and delete paths update RegdDeviceInfo, save it and then call
 * available_connection_added, which rebuilds the ListView. ApprovalStatusUpdate then recolours
 * each row on a background task that marshals back through Invoke. Three System.Timers.Timer
 * instances drive periodic work (a 30 s status refresh, a 5 min connectivity check and a daily
 * sync from 01:00), and FileSystemWatchers re-check sign-in state when data files change. Requests
 * raised through PHOperationEventManager enter through public methods that check their input, run
 * UI work on the form's thread and report an enum result; closing the window only hides it, and
 * the tray Quit item ends the application.
 */
using Microsoft.Win32;
using Galtenex.Data.Settings;
using Galtenex.UI.AppLinkage;
using Galtenex.UI.Common;
using Galtenex.UI.Properties;
using Galtenex.UI.Sources;
using Galtenex.UI.Tools;
using MainCtrl;
using MainCtrl.Printer;
using prtPHEventCtrl;
using prtStatusPortMgr.SearchPrinter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using ConnectionInfo = prtStatusPortMgr.SearchPrinter.SearchPrinter.ConnectionInfo;

namespace Galtenex.UI
{
	public class PrinterManageDialog : Form
	{
		private const string TASK_TRAY_TOOLTIP = "RALTENIA Up";
		private const string RELOAD_BUTTON_NORMAL = "Reload_Online.png";
		private const string RELOAD_BUTTON_UPDATE_READY = "Reload_DataExist.png";
		private const string RELOAD_BUTTON_OFFLINE = "Reload_Offline.png";
		private const string DEVICE_CACHE_SAVE_FILE_NAME = "ZenravikDeviceParam.dat";
		private const string TASKTRAY_OPEN_PICTUP_SHORTCUT = "OpenRALTENIAUp.lnk";
		/// <summary>
		/// Interval in milliseconds for the status refresh timer created in
		/// PrinterManageDialog_Load: 30000 ms gives 30 seconds between calls to
		/// StatusCheckTimer_Elapsed.
		/// </summary>
		private const int STATUS_CHECK_INTERVAL = 30000;
		private const string SCREEN_TYPE_DEVICE_SETTING = "RALTENIAUp_DeviceSetting";

		/// <summary>
		/// One day. InitialSetupTimer adds it to the first wait when 01:00 has already passed, and
		/// UpdateSchedulerTimer_Elapsed uses it as the repeating interval after the first tick.
		/// </summary>
		private readonly TimeSpan SCHEDULER_UPDATE_INTERVAL = new TimeSpan(1, 0, 0, 0);

		private RegdDeviceInfo deviceRegisterInfo = new RegdDeviceInfo();
		/// <summary>
		/// Settings captured by Ctrl+C or the Copy menu item. It stays null until the first copy,
		/// and Ctrl+V and the context menu's Paste item act only once it is set. It is kept after a
		/// paste, so one copy can be pasted many times.
		/// </summary>
		private DeviceInfoSettings copySetting;
		private FileSystemWatcher dataWatcher;
		private FileSystemWatcher cloudDataWatcher;
		private FileSystemWatcher cloudSettingsWatcher;
		private FileSystemWatcher signFileWatcher;
		private NotifyIcon notifyIcon = new NotifyIcon();
		private System.Timers.Timer statusCheckTimer;
		private System.Timers.Timer updateSchedulerTimer;
		private System.Timers.Timer networkTimer;
		/// <summary>
		/// Static flag that SignOut sets while the sign-in dialog is open. While it is true,
		/// AuthFileWatcher_Changed returns at once, so files written during sign-in do not start a
		/// nested sign-out or status redraw.
		/// </summary>
		private static bool isDontWatch;

		private IContainer components;
		private Label labelPrinterList;
		private ListView listViewPrinterList;
		private ColumnHeader columnHeaderIcon;
		private ColumnHeader columnHeaderPrinterName;
		private ColumnHeader columnHeaderModelName;
		private ColumnHeader columnHeaderSerialNo;
		private ColumnHeader columnHeaderIPAddress;
		private Button buttonAdd;
		private Button buttonDel;
		private Button buttonView;
		private Button buttonClose;
		private CustomToolStrip menuStrip;
		private ToolStripMenuItem helpHToolStripMenuItem;
		private ToolStripMenuItem aboutAToolStripMenuItem;
		private ContextMenuStrip contextMenuStrip1;
		private ToolStripMenuItem copyCToolStripMenuItem;
		private ToolStripMenuItem pasteVToolStripMenuItem;
		private ToolStripMenuItem settingToolStripMenuItem;
		private ToolStripMenuItem cloudSettingToolStripMenuItem;
		private GroupBox gbDashBoardStatus;
		private Label lblLastUploadDate;
		private LinkLabel linkSignInStatus;
		private Button btnReload;
		private Label lblSignInStatus;
		private Label lblUpdateStatus;
		private Label lblOrganization;
		private ToolTip toolTip1;
		private Button btnImgAuthError;
		private ToolStripMenuItem consentFormToolStripMenuItem;
		private LinkLabel linklblOpenRALTENIA;
		private ToolStripMenuItem checkNewVerToolStripMenuItem;
		private ToolStripMenuItem onlineManualToolStripMenuItem;
		private ToolStripMenuItem preferencesToolStripMenuItem;
		private FlowLayoutPanel flowLayoutPanel_ErrorBtn;
		private Button btnImgInternetOff;
		private ColumnHeader columnHeaderLimit;
		private ToolStripMenuItem startSubscriptionSettingToolStripMenuItem;
		private ToolStripMenuItem writePasskeyToolStripMenuItem;
		private ToolStripMenuItem uploadPriorityToolStripMenuItem;
		private Label printerSubscriptionExpireLabel;
		private Button subscriptionUpdateButton;
		private Button openManagementLinkageButton;
		private ToolStripMenuItem outputLocalDataToolStripMenuItem;
		private Button buttonCamera;
		private ToolStripMenuItem appLinkageToolStripMenuItem;


		/// <summary>
		/// Once the native window exists, sets a DWM window attribute on it. Attribute 19 is tried
		/// first; if that call returns a non-zero result, attribute 20 is tried with the same
		/// single 4-byte value of 1.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);

			if(NativeFunctions.DwmSetWindowAttribute(this.Handle, 19, new[] { 1 }, 4) != 0)
			{
				NativeFunctions.DwmSetWindowAttribute(this.Handle, 20, new[] { 1 }, 4);
			}
		}
		/// <summary>
		/// Builds the designer controls and fills the list from the registered devices. It then
		/// subscribes to Windows session events and the hub operation events, and starts an
		/// external helper executable in the background without waiting for it.
		/// </summary>
		public PrinterManageDialog()
		{
			this.InitializeComponent();
			this.Icon = Galtenex.UI.Common.Resource.Icon;
			/* entry state image for listview*/
			this.listViewPrinterList.StateImageList = new ImageList();
			// Each state image from CreateImageListSmall is added at 20x20 pixels. The image order
			// must match the StateColor values, because rows set StateImageIndex by casting a
			// StateColor to int.
			foreach (var image in Common.StateImage.CreateImageListSmall())
			{
				this.listViewPrinterList.StateImageList.ImageSize = new Size(20, 20);
				this.listViewPrinterList.StateImageList.Images.Add(image);
			}

			// The list is filled and the button state computed before the form is shown, so with
			// nothing selected buttonView and buttonDel start disabled.
			ReadRegisteredDevices();
			SetButtonState();
			SetSubscriptionStatusDisplay();

			// Register events.
			SystemEvents.SessionEnding += SystemEvents_SessionEnding;
			SystemEvents.SessionSwitch += SystemEvents_SessionSwitch;

			// The event manager calls these handlers and reads their results from out parameters.
			// Each of them checks InvokeRequired before it touches controls.
			PHOperationEventManager.GetInstance().OnAddPrinterFromRALTENIAHub += AddPrinterFromRALTENIAHub;
			PHOperationEventManager.GetInstance().OnDeletePrinterFromRALTENIAHub += DeletePrinterFromRALTENIAHub;
			PHOperationEventManager.GetInstance().OnChangeAuthFromRALTENIAHub += ChangeAuthFromRALTENIAHub;

			string appPath = Path.Combine(PathDefine.TelsaTec, "TelsaTec.exe");

			// The external app is started on a pool thread and the returned task is discarded, so
			// a slow or failing start does not delay construction.
			Task.Run(() =>
			{
				return prtMainCtrl.ExternalAppManager.StartExternalApp(appPath, "");
			});

			PHOperationEventManager.GetInstance().OnShowScreenFromRALTENIAHub += ShowScreenFromRALTENIAHub;
		}

		/// <summary>
		/// Create task tray resident.
		/// </summary>
		private void CreateTasktrayResident()
		{
			// Puts the application icon in the notification area with a three-item context menu.
			// Load calls this, and the NotifyIcon lives in a field so TasktrayContext_Quit can
			// dispose it.
			Log.InfoLog("task tray create.");

			notifyIcon.Icon = Resource.Icon;
			notifyIcon.Visible = true;
			notifyIcon.Text = TASK_TRAY_TOOLTIP;

			// Create context menu
			ContextMenuStrip appContextMenuStrip = new ContextMenuStrip();

			// To RALTENIA Up
			ToolStripMenuItem openRALTENIAMenuItem = new ToolStripMenuItem();
			openRALTENIAMenuItem.Text = LocalizeResource.TasktrayContextOpenRaltenia;
			openRALTENIAMenuItem.Click += TasktrayContext_OpenRALTENIA;
			appContextMenuStrip.Items.Add(openRALTENIAMenuItem);

			// RALTENIA Up
			ToolStripMenuItem openRALTENIAUpMenuItem = new ToolStripMenuItem();
			openRALTENIAUpMenuItem.Text = LocalizeResource.TasktrayContextOpenRalteniaUp;
			openRALTENIAUpMenuItem.Click += TasktrayContext_OpenRALTENIAUp;
			appContextMenuStrip.Items.Add(openRALTENIAUpMenuItem);

			// 終了
			ToolStripMenuItem endMenuItem = new ToolStripMenuItem();
			endMenuItem.Text = LocalizeResource.TasktrayContextQuit;
			endMenuItem.Click += TasktrayContext_Quit;
			appContextMenuStrip.Items.Add(endMenuItem);

			notifyIcon.ContextMenuStrip = appContextMenuStrip;
		}
		/// <summary>
		/// Quit button from task tray resident
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TasktrayContext_Quit(object sender, EventArgs e)
		{
			// Disposing the NotifyIcon removes the tray icon before exit. The shutdown event is
			// raised next. Application.Exit then closes forms with
			// CloseReason.ApplicationExitCall, which PrinterManageDialog_FormClosing does not
			// cancel.
			if (notifyIcon != null)
			{
				notifyIcon.Dispose();
			}

			prtMainCtrl.DashBoardDataEventManager.GetInstance().CallShutdownEvent();

			Application.Exit();
		}

		/// <summary>
		/// Open from RALTENIA Up from task tray resident.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TasktrayContext_OpenRALTENIAUp(object sender, EventArgs e)
		{
			// Opens the shortcut file in the resources folder if it exists. When the file is
			// missing, the click does nothing and logs nothing.
			string openProcPath = Path.Combine(PathDefine.Resources, TASKTRAY_OPEN_PICTUP_SHORTCUT);
			if (File.Exists(openProcPath) == false)
			{
				// nothing
			}
			else
			{
				Process.Start(openProcPath);
			}
		}

		/// <summary>
		/// Open from RALTENIA Up from task tray resident.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TasktrayContext_OpenRALTENIA(object sender, EventArgs e)
		{
			OpenRALTENIA();
		}

		/// <summary>
		/// Form Load Event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void PrinterManageDialog_Load(object sender, EventArgs e)
		{
			// Runs the startup steps in order: tray icon, command-line switches, optional sign-in
			// and printer search dialogs, status display, file watchers, timers, then a background
			// sync. The dialogs are modal, so the later steps wait until the user closes them.
			CreateTasktrayResident();

			string[] cArgs = Environment.GetCommandLineArgs();
			// The /h switch starts the form hidden and out of the taskbar, leaving only the tray
			// icon. The rest of Load still runs.
			if (0 <= Array.IndexOf<string>(cArgs, "/h"))
			{
				Visible = false;
				ShowInTaskbar = false;
			}

			/***************************************/
			/* Show Cloud Setting Dialog if /config.
			 */

			if (0 <= Array.IndexOf<string>(cArgs, "/config"))
			{
				// The /config switch opens CloudSettingsDialog modally before anything else in
				// Load is set up.
				CloudSettingsDialog dlg = new CloudSettingsDialog(true);
				dlg.ShowDialog();
			}

			// If the hub info file exists, the sign-in and startup printer search dialogs are
			// skipped. The status display below still reflects whatever authentication is stored.
			bool fromRALTENIAHub = File.Exists(prtMainCtrl.PathDefine.RALTENIAHubInfoFile);

			/***************************************/
			/* If authentication file does not exsit,
			   show sign-in dialog before startup RALTENIA Up.
			 */
			if (!CloudAuthenticationManager.GetInstance().IsAuthenticated() && !fromRALTENIAHub)
			{
				SignInDialog signInDialog = new SignInDialog();
				signInDialog.ShowDialog();
			}

			/***************************************/
			/* If the option is startup printer search dialog, show printer search dialog.
			 */
			if (StartupPrinterSettings.CreateInstance().StartupPrinterSearch && !fromRALTENIAHub)
			{
				// The list is rebuilt afterwards so that printers registered by the startup dialog
				// appear in the ListView.
				OpenStartupPrinterAddDialog();
				ReadRegisteredDevices();
			}

			/***************************************/
			/* Update status display
			 */
			if (CloudAuthenticationManager.GetInstance().IsAuthenticated())
			{
				// Picks the panel layout from the stored authentication, which the sign-in dialog
				// above may have just changed.
				SetStatusDisplayForSignin();
			}
			else
			{
				SetStatusDisplayForSignout();
			}

			/***************************************/
			/* Start status checking watcher
			 */
			if (this.signFileWatcher == null)
			{
				// These watchers go through CreateFileChangeWatcher to AuthFileWatcher_Changed. A
				// write, creation or deletion in the watched data folders therefore re-checks the
				// sign-in state on the UI thread.
				this.cloudSettingsWatcher = new FileSystemWatcher();
				this.CreateFileChangeWatcher(ref this.cloudSettingsWatcher, prtMainCtrl.PathDefine.StatusData);
			}

			if (this.signFileWatcher == null)
			{
				this.signFileWatcher = new FileSystemWatcher();
				this.CreateFileChangeWatcher(ref this.signFileWatcher, prtMainCtrl.PathDefine.PeriodicData);
			}

			if (this.cloudDataWatcher == null)
			{
				this.cloudDataWatcher = new FileSystemWatcher();
				this.CreateFileChangeWatcher(ref this.cloudDataWatcher, prtMainCtrl.PathDefine.JobData);
			}

			if (this.cloudDataWatcher == null)
			{
				this.cloudDataWatcher = new FileSystemWatcher();
				this.CreateFileChangeWatcher(ref this.cloudDataWatcher, prtMainCtrl.PathDefine.CutJobData);
			}

			// The device cache watcher is narrowed to one file name in the work directory. The
			// folder watchers above are created without a filter argument.
			if (this.dataWatcher == null)
			{
				this.dataWatcher = new FileSystemWatcher();
				this.CreateFileChangeWatcher(ref this.dataWatcher, prtMainCtrl.PathDefine.GetWorkDirectoryPath(), DEVICE_CACHE_SAVE_FILE_NAME);
			}

			// This timer has no SynchronizingObject, so Elapsed runs on a pool thread and
			// StatusCheckTimer_Elapsed marshals its work with Invoke. It repeats every 30 seconds.
			this.statusCheckTimer = new System.Timers.Timer(STATUS_CHECK_INTERVAL);
			this.statusCheckTimer.Elapsed += StatusCheckTimer_Elapsed;
			this.statusCheckTimer.Start();

			// Starts the 5-minute connectivity check and the daily sync timer, then sets the
			// linkage button image from the registered devices.
			NetworkTimer();
			InitialSetupTimer();
			SetOpenLinkageSetting();

			// The first environment check that matches wins, so at most one environment suffix is
			// appended to the group box title.
			if (SettingConfigurator.IsConnectDevEnv())
			{
				this.gbDashBoardStatus.Text += "(Development Environment)";
			}
			else if (SettingConfigurator.IsConnectPrdTest())
			{
				this.gbDashBoardStatus.Text += "(Production Test Environment)";
			}
			else if (SettingConfigurator.IsConnectNewFeature())
			{
				this.gbDashBoardStatus.Text += "(New Feature Environment)";
			}

			// The first sync runs off the UI thread, so the window can appear while the cloud
			// printer list is fetched. SyncRegisteredDevices marshals its closing status refresh
			// back with Invoke.
			Task.Run(() =>
			{
				SyncRegisteredDevices();
			});

		}

		/// <summary>
		/// Sets a watcher to report name, directory, write and access changes under path, with
		/// events raised on this form's thread through SynchronizingObject. Changed, Created and
		/// Deleted share one handler; renames are not subscribed. The ref parameter lets the caller
		/// pass its field directly.
		/// </summary>
		private void CreateFileChangeWatcher(ref FileSystemWatcher watcher, string path, string filter = "")
		{
			watcher.Path = path;
			watcher.NotifyFilter = NotifyFilters.FileName
				 | NotifyFilters.DirectoryName | NotifyFilters.LastWrite | NotifyFilters.LastAccess;
			watcher.Filter = filter;
			// Because of SynchronizingObject, the handler can update labels and buttons without
			// calling Invoke.
			watcher.SynchronizingObject = this;
			watcher.Changed += AuthFileWatcher_Changed;
			watcher.Created += AuthFileWatcher_Changed;
			watcher.Deleted += AuthFileWatcher_Changed;
			watcher.EnableRaisingEvents = true;
		}

		/// <summary>
		/// Set account button and status discription on UI.
		/// </summary>
		private void SetStatusDisplayForSignin()
		{
			// Shows the signed-in layout: address line, organization, warning icons, sign-out link
			// text and reload image. When the stored authentication is flagged as failed, the
			// address switches to the error format in red.
			string mailaddress = string.Format(LocalizeResource.SignedInMailAddressFormat,
				CloudAuthenticationManager.GetInstance().GetStoredAuthEmailAddresss());

			Color color = Color.Black;
			Dictionary<Button, string> addIcons = new Dictionary<Button, string>();

			// All warning buttons are removed first so icons from an earlier state do not linger.
			// SetUpdateStatusIcon then adds back only the ones that apply now.
			ReleaseUpdateStatusIcon();

			// The authentication error and the disabled-upload case share btnImgAuthError but use
			// different tooltips. The two branches exclude each other, so the dictionary never
			// gets that key twice.
			if (CloudAuthenticationManager.GetInstance().GetIsAuthenticationError())
			{
				addIcons.Add(btnImgAuthError, LocalizeResource.AuthErrorTipsMessage);
				mailaddress = string.Format(LocalizeResource.AuthErrorMailAddressFormat,
					CloudAuthenticationManager.GetInstance().GetStoredAuthEmailAddresss());
				color = Color.Red;
			}
			else if (!CloudSettings.Instance.UploadEnable)
			{
				addIcons.Add(btnImgAuthError, LocalizeResource.UnuploadCloudSettingTipsMessage);
			}

			// When InternetGetConnectedState returns false, the offline icon is added. The
			// connection flags it outputs are discarded.
			if (!NativeFunctions.InternetGetConnectedState(out int _, 0))
			{
				addIcons.Add(btnImgInternetOff, LocalizeResource.NetworkErrorMsg);
			}

			SetUpdateStatusIcon(addIcons);
			SetAuthMailAddress(mailaddress, CloudAuthenticationManager.GetInstance().GetStoredAuthOrganizaionName(), color);
			this.linkSignInStatus.Text = LocalizeResource.LinkSignInStatus_SignOut;

			// The label is stamped with the current local time each time this runs, not with a
			// stored upload time. For example, a redraw at five past nine in the evening ends with
			// 21:05.
			this.lblLastUploadDate.Text = string.Format(LocalizeResource.LastUploadDateTime,
						DateTime.Now.ToString("yyyy/MM/dd HH:mm"));

			// The reload button image shows whether data is still waiting to be uploaded. Each
			// call loads a fresh Image from the images folder.
			if (DashBoardDataUploader.GetInstance().IsExistsUnuploadedData())
			{
				this.btnReload.BackgroundImage = Image.FromFile(Path.Combine(PathDefine.Images, RELOAD_BUTTON_UPDATE_READY));
			}
			else
			{
				this.btnReload.BackgroundImage = Image.FromFile(Path.Combine(PathDefine.Images, RELOAD_BUTTON_NORMAL));
			}
		}

		/// <summary>
		/// Displays update status icon in mult singed-in icon area.
		/// </summary>
		private void SetUpdateStatusIcon(Dictionary<Button, string> iconList)
		{
			// Keeps lblUpdateStatus as the last control in the flow panel: the label is removed,
			// the new icon buttons are appended, and the label is added back. A button already in
			// the panel is skipped, so its tooltip is not replaced.
			if (flowLayoutPanel_ErrorBtn.Controls.Contains(lblUpdateStatus))
			{
				flowLayoutPanel_ErrorBtn.Controls.Remove(lblUpdateStatus);
			}

			foreach (KeyValuePair<Button, string> icon in iconList)
			{
				Button button = icon.Key;
				if (!flowLayoutPanel_ErrorBtn.Controls.Contains(button))
				{
					ToolTip tooltip = new ToolTip();
					tooltip.SetToolTip(button, icon.Value);
					button.Enabled = true;
					button.Visible = true;
					flowLayoutPanel_ErrorBtn.Controls.Add(button);
				}
			}
			// Adding the label back after the buttons places it after them in the FlowLayoutPanel
			// order.
			flowLayoutPanel_ErrorBtn.Controls.Add(lblUpdateStatus);
		}

		/// <summary>
		/// Erase all update status icons.
		/// </summary>
		private void ReleaseUpdateStatusIcon()
		{
			// The buttons are copied to a list first, because removing controls would change the
			// live collection during the loop.
			IEnumerable<Button> controlsToRemove = flowLayoutPanel_ErrorBtn.Controls.OfType<Button>().ToList();
			foreach (Button button in controlsToRemove)
			{
				flowLayoutPanel_ErrorBtn.Controls.Remove(button);
			}

			// The status label is put back if it is missing, so after this call the panel holds
			// the label even with no icons.
			if (!flowLayoutPanel_ErrorBtn.Controls.Contains(lblUpdateStatus))
			{
				flowLayoutPanel_ErrorBtn.Controls.Add(lblUpdateStatus);
			}
		}

		/// <summary>
		/// Displays update status icon in single singned-in icon area.
		/// </summary>
		private void SetUpdateStatusIcon(Button icon, string message)
		{
			// Single-icon version used by the network timer. It orders the label the same way as
			// the dictionary overload, but for one button and message.
			if (flowLayoutPanel_ErrorBtn.Controls.Contains(lblUpdateStatus))
			{
				flowLayoutPanel_ErrorBtn.Controls.Remove(lblUpdateStatus);
			}

			if (!flowLayoutPanel_ErrorBtn.Controls.Contains(icon))
			{
				ToolTip tooltip = new ToolTip();
				tooltip.SetToolTip(icon, message);
				icon.Enabled = true;
				icon.Visible = true;
				flowLayoutPanel_ErrorBtn.Controls.Add(icon);
			}
			flowLayoutPanel_ErrorBtn.Controls.Add(lblUpdateStatus);
		}

		/// <summary>
		/// Erase update status icon in single singned-in icon area.
		/// </summary>
		private void ReleaseUpdateStatusIcon(Button icon)
		{
			// A button that is not in the panel is skipped, so repeated calls on every online tick
			// have no effect after the first.
			if (flowLayoutPanel_ErrorBtn.Controls.Contains(icon))
			{
				flowLayoutPanel_ErrorBtn.Controls.Remove(icon);
			}
		}


		/// <summary>
		/// Set account button and status discription on UI.
		/// </summary>
		private void SetStatusDisplayForSignout()
		{
			// Signed-out layout: hides the auth error icon, shows the not-signed-in text with no
			// organization, sets the link to the sign-in text and loads the offline reload image.
			// The internet-off icon is left as it is.
			btnImgAuthError.Enabled = false;
			btnImgAuthError.Visible = false;
			SetAuthMailAddress(LocalizeResource.NotSignedIn, string.Empty, Color.Black);
			this.linkSignInStatus.Text = LocalizeResource.LinkSignInStatus_SignIn;
			this.lblLastUploadDate.Text = string.Format(LocalizeResource.LastUploadDateTime,
				DateTime.Now.ToString("yyyy/MM/dd HH:mm"));
			this.btnReload.BackgroundImage = Image.FromFile(Path.Combine(PathDefine.Images, RELOAD_BUTTON_OFFLINE));
		}

		/// <summary>
		/// Display mail address and organization name.
		/// </summary>
		/// <param name="address">E-Mail address</param>
		/// <param name="organization">Organization name</param>
		/// <param name="color">Text color</param>
		private void SetAuthMailAddress(string address, string organization, Color color)
		{
			// A null or empty address falls back to the not-signed-in text, so the label is never
			// left blank.
			address = string.IsNullOrEmpty(address) ? LocalizeResource.NotSignedIn : address;
			this.lblSignInStatus.Text = address;
			this.lblOrganization.Text = organization;
			this.lblSignInStatus.ForeColor = color;
		}

		/// <summary>
		/// AboutDialogを表示する。
		/// バージョン情報を表示する。
		/// </summary>
		private void ShowAboutDialog(object sender, EventArgs e)
		{
			// Any exception while showing the About dialog is logged and replaced by the generic
			// error dialog with code 1, the same fallback most handlers here use.
			try
			{
				AboutDialog dlg = new AboutDialog();
				dlg.ShowDialog();
			}
			catch (Exception ex)
			{
				Log.ExcepionLog(ex);
				ErrorWarningDialog mySseDlg = new ErrorWarningDialog(ErrorWarningDialog.ErrorWarningType.Error, 1);
				mySseDlg.ShowDialog();
			}

		}

		/// <summary>
		/// Double-click SettingDialog, show detail device information on panel.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void listViewPrinterList_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			try
			{
				// A double-click opens the settings dialog only for a single selected row whose
				// device is set for priority upload and is not flagged deleted. Any other row does
				// nothing.
				if (this.listViewPrinterList.SelectedItems.Count == 0)
				{
					//選択が無い場合は何もしない
					return;
				}
				// Row Index is zero-based, but the registry lookup takes a one-based display
				// number, so the first row (Index 0) maps to display number 1.
				Device device = RegdDeviceInfo.Instance.GetDeviceByDispNo(this.listViewPrinterList.SelectedItems[0].Index + 1);

				if (device == null)
				{
					return;
				}

				if ((this.listViewPrinterList.SelectedItems.Count == 1) &&
					 device.IsPriorityUpload && (!device.IsDeletedPrinter))
				{

					ShowDeviceConfig();
				}
			}
			catch (Exception ex)
			{
				Log.ExcepionLog(ex);
				ErrorWarningDialog mySseDlg = new ErrorWarningDialog(ErrorWarningDialog.ErrorWarningType.Error, 1);
				mySseDlg.ShowDialog();
			}
		}

		/// <summary>
		/// Handle the event when a mouse button is clicked.
		/// </summary>
		/// 
		/// <param name = "sender" > The object that raised the event.</param>
		/// <param name="e">The event data.</param>
		private void listViewPrinterList_MouseClick(object sender, MouseEventArgs e)
		{

			try
			{
				// Only right clicks are handled. The menu opens only when the click lands inside
				// the focused row, so a click on empty space shows no menu.
				if (e.Button != MouseButtons.Right)
				{
					return;
				}
				// Copy needs exactly one selected row. Paste needs a setting copied earlier and
				// applies it to every selected row.
				this.copyCToolStripMenuItem.Enabled = this.listViewPrinterList.SelectedItems.Count == 1;
				this.pasteVToolStripMenuItem.Enabled = this.copySetting != null;
				ListViewItem focused = this.listViewPrinterList.FocusedItem;
				if (focused.Bounds.Contains(e.Location))
				{
					this.contextMenuStrip1.Show(Cursor.Position);
				}
			}
			catch (Exception ex)
			{
				Log.InfoLog(ex.ToString());
			}
		}

		/// <summary>
		/// Handle the event when a list is selected.
		/// </summary>
		private void listViewPrinterList_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			// Re-evaluates the buttons on every selection change, including deselection, which
			// disables both buttons when nothing remains selected.
			SetButtonState();
		}

		/// <summary>
		/// Keyboard copy and paste match the context menu: Ctrl+C captures the selected device's
		/// settings, and Ctrl+V applies them to each selected row.
		/// </summary>
		private void listViewPrinterList_KeyDown(object sender, KeyEventArgs e)
		{
			// データをコピーする。
			if (e.KeyData == (Keys.Control | Keys.C))
			{
				// With zero or several rows selected, Ctrl+C is ignored and the earlier copy stays
				// in copySetting.
				if (this.listViewPrinterList.SelectedItems.Count == 1)
				{
					int deviceNo = RegdDeviceInfo.Instance.GetDeviceNo(this.listViewPrinterList.SelectedItems[0].Index + 1);
					Dictionary<int, DeviceInfoSettings> dic = RegdDeviceInfo.Instance.GetSettings();
					this.copySetting = new DeviceInfoSettings(dic[deviceNo]);
				}
				return;
			}
			// データを貼り付ける。
			if ((e.KeyData == (Keys.Control | Keys.V)) && (this.copySetting != null))
			{
				for (int i = 0; i < this.listViewPrinterList.SelectedItems.Count; i++)
				{
					ListViewPasteCopySetting(i);
				}
			}
		}

		/// <summary>
		/// Add printer Button, search printers which connected on network and register it.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnAdd_Click(object sender, EventArgs e)
		{
			// PrinterAddDialog fills returnList in place. If the list is still empty when the
			// dialog closes, nothing was chosen and registration is skipped.
			try
			{
				List<ConnectionInfo> returnList = new List<ConnectionInfo>();
				PrinterAddDialog printerAddDialog = new PrinterAddDialog(returnList);
				printerAddDialog.ShowDialog(this);
				if (returnList.Count != 0)
				{
					RegistDeviceInformation(returnList, false);
				}
			}
			catch (Exception ex)
			{
				Log.ExcepionLog(ex);
				ErrorWarningDialog mySseDlg = new ErrorWarningDialog(ErrorWarningDialog.ErrorWarningType.Error, 1);
				mySseDlg.ShowDialog();
			}
		}

		/// <summary>
		/// Register device information.
		/// </summary>
		/// <param name="connectionList">Printer connection information</param>
		/// <param name="fromRALTENIAHub">The flag indicating whether the registration request came from RALTENIA HUB.</param>
		private void RegistDeviceInformation(List<ConnectionInfo> connectionList, bool fromRALTENIAHub = false)
		{
			// Shows the uploading text and forces a repaint with Update, so the text appears
			// before the blocking work below. It is cleared once the sync is done.
			this.lblUpdateStatus.Text = LocalizeResource.MsgDataUploading;
			this.Update();

			if (!AddDeviceData(connectionList))
			{
				ErrorWarningDialog errorDialog = new ErrorWarningDialog(ErrorWarningDialog.ErrorWarningType.Error, 10003);
				errorDialog.ShowDialog();
				return;
			}

			// UpdateDatabasePrinterList receives a separate list rather than the caller's list
			// object.
			List<ConnectionInfo> connList = new List<ConnectionInfo>();
			foreach (ConnectionInfo info in connectionList)
			{
				connList.Add(info);
			}
			PrinterRegisterManager.GetInstance().UpdateDatabasePrinterList(connList);

			// The sync runs synchronously here, so any multiple-registration prompts appear before
			// the time-settings warning.
			SyncRegisteredDevices();

			this.lblUpdateStatus.Text = string.Empty;
			this.Update();

			SetOpenLinkageSetting();

			// Registrations from the hub skip the time-settings message box, so a hub request does
			// not wait on a modal dialog.
			if (fromRALTENIAHub)
			{
				return;
			}

			string msg = LocalizeResource.MsgCheckPrinterTimeSettings;
			string title = LocalizeResource.MsgCheckPrinterTimeSettingsTitle;

			MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Add printer button from RALTENIA HUB
		/// </summary>
		/// <param name="cInfo">Printer connection information</param>
		/// <param name="rResult">Registration request result</param>
		public bool AddPrinterFromRALTENIAHub(ConnectionInfo cInfo, out RegisterResult rResult)
		{
			// Checks a hub registration request and reports the outcome through rResult. The
			// checks run in order (capacity, missing info, duplicate model and serial, dashboard
			// support), and the first failure returns false with its code. Any exception becomes
			// InternalError.
			rResult = RegisterResult.NoError;

			try
			{
				// For example, with the maximum set to 10 and 10 devices registered, the request
				// fails as ExceedMaxPrinterCount before any other check runs.
				if (RegdDeviceInfo.Instance.GetDeviceCount() >= AppSetting.Instance.MaxRegisteredPrinters)
				{
					rResult = RegisterResult.ExceedMaxPrinterCount;
					return false;
				}

				if (cInfo == null)
				{
					rResult = RegisterResult.MissingPrinterInformation;
					return false;
				}

				if (RegdDeviceInfo.Instance.IsExistModel(cInfo.modelName, cInfo.serialNo))
				{
					rResult = RegisterResult.DuplicatePrinter;
					return false;
				}

				// The support check also fills cInfo.modelFullName, which AddDeviceData later
				// requires to be non-empty.
				if (!JudgePrintarSupportsDashBoard(cInfo))
				{
					rResult = RegisterResult.UnsupportModel;
					return false;
				}

				List<ConnectionInfo> connList = new List<ConnectionInfo>();
				connList.Add(cInfo);

				// When the call arrives off the UI thread, Invoke runs the registration on the
				// form's thread and blocks until it finishes, so the result below comes after the
				// work is done.
				if (InvokeRequired)
				{
					Invoke(new Action(() => { RegistDeviceInformation(connList, fromRALTENIAHub: true); }));
				}
				else
				{
					RegistDeviceInformation(connList, fromRALTENIAHub: true);
				}

				rResult = RegisterResult.NoError;
			}
			catch (Exception ex)
			{
				Log.ExcepionLog(ex);
				rResult = RegisterResult.InternalError;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Check if the printer supports dash board or not
		/// </summary>
		/// <param name="info">Printer connection information</param>
		/// <returns>true: Supported model, false: Unsupported model</returns>
		private bool JudgePrintarSupportsDashBoard(ConnectionInfo info)
		{
			// Queries the printer at info.ipAddress. It counts as supported only when the device
			// reports support, returns model name bytes, and those bytes convert into a full model
			// name. IPAddress.Parse throws on a malformed address, and the caller's catch turns
			// that into InternalError.
			byte[] modelNameBytes;
			if (SearchModelFunctions.GetInstance().IsSupportDashBoard(IPAddress.Parse(info.ipAddress), out modelNameBytes) && (modelNameBytes != null))
			{
				string modelFullName;
				if (PrinterRegisterManager.GetInstance().TakeModelName(modelNameBytes, out modelFullName))
				{
					info.modelFullName = modelFullName;
					return true;
				}
			}

			return false;

		}

		/// <summary>
		/// Get the list of registered printers, searches subnets, and synchronizes
		/// the results to retrieve the latest printer information.
		/// </summary>
		private void SyncRegisteredDevices()
		{
			// Refreshes the cloud printer list, then walks the devices flagged for a
			// multiple-registration warning. It returns early when not signed in or when the cloud
			// update fails. The finally block still raises the printer info event and refreshes
			// row status in every case.
			try
			{
				Log.InfoLog("Synchronize Registered Printers");

				if (!CloudAuthenticationManager.GetInstance().IsAuthenticated())
				{
					return;
				}

				if (!PrinterRegisterManager.GetInstance().UpdateCloudPrinterList())
				{
					return;
				}

				// For each flagged device that is not the priority upload target, the user is
				// asked whether to make it one. Yes updates priority and leaves the flag set. No,
				// or a device that already has priority, clears the flag so the question is not
				// asked again.
				foreach (int deviceNo in RegdDeviceInfo.Instance.GetDeviceNoList())
				{
					Device device =
						 RegdDeviceInfo.Instance.GetDeviceByDeviceNo(deviceNo);

					// 警告フラグがないデバイスは何もしない
					if (!device.IsNeedWarningMultipleRegister)
					{
						continue;
					}

					// 警告フラグオン＆データ送信先ではない
					if (!device.IsPriorityUpload)
					{
						// メッセージを作成する
						string confirmText = "[" + device.ModelFullName + "_" + device.Serial + "]" + Environment.NewLine;

						// The prompt text is the localized question, a blank line, then the model
						// name and serial in brackets, for example "[ModelX_12345]".
						confirmText = LocalizeResource.MsgAllowPriorityUploadSetting + Environment.NewLine + Environment.NewLine + confirmText;

						// メッセージを表示する
						DialogResult dr = MessageBox.Show(confirmText, LocalizeResource.MsgErrorTitlePrinterMultipleRegistration, MessageBoxButtons.YesNo);
						if (dr == DialogResult.Yes)
						{
							PrinterRegisterManager.GetInstance().UpdatePriorityUpload(device);
							continue;
						}
					}

					// どちらでもない場合は、警告フラグをクリアする
					RegdDeviceInfo.Instance.UpdateIsNeedWarningMultipleRegister(device.DeviceNo, false);
				}
			}
			catch (Exception ex)
			{
				Log.ExcepionLog(ex);
				ErrorWarningDialog mySseDlg = new ErrorWarningDialog(ErrorWarningDialog.ErrorWarningType.Error, 1);
				mySseDlg.ShowDialog();
			}
			finally
			{
				// Runs after success, early return or exception. StatusCheckTimer_Elapsed is
				// called directly with null arguments and reaches the UI thread through Invoke.
				prtMainCtrl.Printer.PrinterRegisterManager.GetInstance().UpdatePrinterInfoEvent();

				StatusCheckTimer_Elapsed(null, null);
			}

		}

		// 名称を変更
		private void buttonView_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.listViewPrinterList.SelectedItems.Count == 0)
				{
					//選択が無い場合は何もしない
					return;
				}

				// Opens the name dialog for the first selected row only; other selected rows are
				// ignored.
				PrinterNameDialog printerNameDialog = new PrinterNameDialog(this.listViewPrinterList.SelectedItems[0]);
				printerNameDialog.ShowDialog();
			}
			catch (Exception ex)
			{
				Log.ExcepionLog(ex);
				ErrorWarningDialog mySseDlg = new ErrorWarningDialog(ErrorWarningDialog.ErrorWarningType.Error, 1);
				mySseDlg.ShowDialog();
			}
		}

		private void btnDel_Click(object sender, EventArgs e)
		{
			try
			{
				// The first string is passed as the message box text and the second as its
				// caption.
				string title = Common.Localize.CommonlMessage(LocalizeResource.MsgKeyDeletePrinter);
				string msg = Common.Localize.CommonlMessage(LocalizeResource.MsgKeyDeletePrinterTitle);

				DialogResult dr = MessageBox.Show(title, msg, MessageBoxButtons.OKCancel);
				if (dr == DialogResult.OK)
				{
					// RemovePrinters changes the registry and the list in memory.
					// CreateDeviceRegisterInfo then saves the registration file and shows its own
					// error dialog if the save fails.
					RemovePrinters();
					if (!CreateDeviceRegisterInfo())
					{
						return;
					}
				}
			}
			catch (Exception ex)
			{
				Log.ExcepionLog(ex);
				ErrorWarningDialog mySseDlg = new ErrorWarningDialog(ErrorWarningDialog.ErrorWarningType.Error, 1);
				mySseDlg.ShowDialog();
			}
		}

		/// <summary>
		/// Change authentication from RALTENIA HUB
		/// </summary>
		/// <param name="authConfig">Authentication configuration</param>
		/// <param name="result">Authentication change request result</param>
		public bool ChangeAuthFromRALTENIAHub(AuthConfig authConfig, out AuthChangeResult result)
		{
			// Applies a sign-in or sign-out request from the hub. If the Updated value needs no
			// update, it returns true with NoNeedUpdate. Sign-in may first ask for consent, then
			// loads the shared authentication, stores it and signs in; sign-out signs out without
			// a dialog. The panel is redrawn on the UI thread at the end. SignInFailed and
			// SignOutFailed still return true, with the reason in result.
			result = AuthChangeResult.NoError;
			Action updateDisplay = null;

			try
			{
				if (authConfig == null)
				{
					result = AuthChangeResult.InvalidParameter;
					return false;
				}

				if (!CloudAuthenticationManager.GetInstance().IsNeedUpdate(authConfig.Updated))
				{
					result = AuthChangeResult.NoNeedUpdate;
					return true;
				}

				if (authConfig.Request == AuthConfig.RequestType.SignIn)
				{
					// If consent is not stored, the consent form is shown topmost on the UI
					// thread. Any result other than OK aborts sign-in with InternalError; after
					// OK, the agreement is saved before continuing.
					if (!CloudSettings.Instance.ConsentFormAgreed)
					{
						DialogResult consentResult = DialogResult.Cancel;

						if (InvokeRequired)
						{
							Invoke(new Action(() =>
							{
								ConsentFormDialog consentDialog = new ConsentFormDialog(true);
								consentDialog.TopMost = true;
								consentResult = consentDialog.ShowDialog();
							}));
						}
						else
						{
							ConsentFormDialog consentDialog = new ConsentFormDialog(true);
							consentDialog.TopMost = true;
							consentResult = consentDialog.ShowDialog();
						}

						if (consentResult != DialogResult.OK)
						{
							result = AuthChangeResult.InternalError;
							return false;
						}

						CloudSettings.Instance.ConsentFormAgreed = true;
						CloudSettings.Instance.SaveFile();
					}

					CloudAuthentication sharedAuth;
					if (!CloudAuthenticationManager.GetInstance().LoadSharedAuthFile(out sharedAuth))
					{
						result = AuthChangeResult.AuthFileLoadError;
						return false;
					}

					// When the shared authentication matches the current one, only its timestamp
					// is recorded and no sign-in is attempted.
					if (CloudAuthenticationManager.GetInstance().IsAuthEqualToCurrent(sharedAuth))
					{
						CloudAuthenticationManager.GetInstance().UpdateAuthDateTime(sharedAuth.Updated);
						result = AuthChangeResult.NoNeedUpdate;
						return true;
					}

					if (!CloudAuthenticationManager.GetInstance().UpdateAuthentication(sharedAuth))
					{
						result = AuthChangeResult.InternalError;
						return false;
					}

					string mailAddress = CloudAuthenticationManager.GetInstance().GetStoredAuthEmailAddresss();
					string password = CloudAuthenticationManager.GetInstance().GetStoredAuthPassword();
					// A failed sign-in returns true with SignInFailed. The authentication stored
					// in the previous step stays in place, and the panel is not redrawn.
					if (!CloudAuthenticationManager.GetInstance().TrySignIn(mailAddress, password, false))
					{
						result = AuthChangeResult.SignInFailed;
						return true;
					}

					// After a successful sign-in, uploading is switched on and saved if it was
					// off.
					if (!CloudSettings.Instance.UploadEnable)
					{
						CloudSettings.Instance.UploadEnable = true;
						CloudSettings.Instance.SaveFile();
					}

					// The redraw is stored in a delegate so both branches can share the single
					// Invoke below.
					updateDisplay = () => SetStatusDisplayForSignin();
				}
				else if (authConfig.Request == AuthConfig.RequestType.SignOut)
				{
					if (!CloudAuthenticationManager.GetInstance().IsAuthenticated())
					{
						result = AuthChangeResult.NoNeedUpdate;
						return true;
					}

					if (!CloudAuthenticationManager.GetInstance().SignOut(false))
					{
						result = AuthChangeResult.SignOutFailed;
						return true;
					}

					updateDisplay = () => SetStatusDisplayForSignout();
				}
				else
				{
					result = AuthChangeResult.InvalidParameter;
					return false;
				}

				// Control.Invoke runs the delegate on the UI thread and waits for it, so NoError
				// is set only after the panel has been redrawn.
				if (InvokeRequired)
				{
					Invoke(updateDisplay);
				}
				else
				{
					updateDisplay();
				}

				result = AuthChangeResult.NoError;
			}
			catch (Exception ex)
			{
				Log.ExcepionLog(ex);
				result = AuthChangeResult.InternalError;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Show screen from RALTENIA HUB
		/// </summary>
		/// <param name="screenType">Screen type</param>
		/// <param name="serial">Printer serial number</param>
		/// <param name="name">Printer name</param>
		/// <param name="result">Show screen request result</param>
		public bool ShowScreenFromRALTENIAHub(string screenType, string serial, string name, out ShowScreenResult result)
		{
			// Opens a screen requested by the hub. Only SCREEN_TYPE_DEVICE_SETTING is handled. An
			// empty type or serial gives InvalidParameter, and any other type gives
			// UnsupportedScreenType.
			result = ShowScreenResult.InternalError;

			try
			{
				Log.InfoLog("ShowScreenFromRALTENIAHub ENTER. Type=" + screenType + ", Serial=" + serial + ", Name=" + name);

				if (string.IsNullOrEmpty(screenType))
				{
					Log.InfoLog("ScreenType is empty.");
					result = ShowScreenResult.InvalidParameter;
					return false;
				}

				if (string.IsNullOrEmpty(serial))
				{
					Log.InfoLog("Serial is empty.");
					result = ShowScreenResult.InvalidParameter;
					return false;
				}

				if (screenType == SCREEN_TYPE_DEVICE_SETTING)
				{
					return ShowDeviceSettingsFromRALTENIAHub(serial, name, out result);
				}

				Log.InfoLog("Unsupported screen type. Type=" + screenType);
				result = ShowScreenResult.UnsupportedScreenType;
				return false;
			}
			catch (Exception ex)
			{
				Log.ExcepionLog(ex);
				result = ShowScreenResult.InternalError;
				return false;
			}
		}

		/// <summary>
		/// Select the printer and show its device settings screen.
		/// </summary>
		/// <param name="serial">Printer serial number</param>
		/// <param name="name">Printer name</param>
		/// <param name="result">Show screen request result</param>
		private bool ShowDeviceSettingsFromRALTENIAHub(string serial, string name, out ShowScreenResult result)
		{
			// Brings this form forward, selects the row whose serial column matches, and opens
			// that device's settings dialog. All of this runs in one delegate on the UI thread,
			// and the delegate reports its outcome through the captured showResult.
			result = ShowScreenResult.InternalError;

			try
			{
				bool showResult = false;

				Action showAction = () =>
				{
					try
					{
						// A form hidden by /h or the close button is shown again and put back in
						// the taskbar, and a minimized one is restored.
						if (!Visible)
						{
							Show();
							ShowInTaskbar = true;
						}

						if (WindowState == FormWindowState.Minimized)
						{
							WindowState = FormWindowState.Normal;
						}

						Activate();
						BringToFront();

						ListViewItem targetItem = null;
						foreach (ListViewItem item in this.listViewPrinterList.Items)
						{
							// Column 3 holds the serial in rows built by CreateListViewItem, and
							// the SubItems count check skips rows with fewer columns. The first
							// matching row wins.
							if (item.SubItems.Count > 3 && item.SubItems[3].Text == serial)
							{
								targetItem = item;
								break;
							}
						}

						if (targetItem == null)
						{
							Log.InfoLog("ListView item not found. Serial=" + serial + ", Name=" + name);
							showResult = false;
							return;
						}

						// Clearing the selection first makes the target the only selected row,
						// which ShowDeviceSettingsDialogFromRALTENIAHub reads as SelectedItems[0].
						this.listViewPrinterList.SelectedItems.Clear();
						targetItem.Selected = true;
						targetItem.Focused = true;
						targetItem.EnsureVisible();

						SetButtonState();

						showResult = ShowDeviceSettingsDialogFromRALTENIAHub();
					}
					catch (Exception ex)
					{
						Log.ExcepionLog(ex);
						showResult = false;
					}
				};

				if (InvokeRequired)
				{
					Invoke(showAction);
				}
				else
				{
					showAction();
				}

				// showResult is false when the row or dialog was not found or the delegate threw,
				// and that maps to InternalError.
				if (!showResult)
				{
					result = ShowScreenResult.InternalError;
					return false;
				}

				result = ShowScreenResult.NoError;
				return true;
			}
			catch (Exception ex)
			{
				Log.ExcepionLog(ex);
				result = ShowScreenResult.InternalError;
				return false;
			}
		}

		/// <summary>
		/// Show device settings dialog of the selected printer without blocking.
		/// </summary>
		/// <returns>True: shown, False: not shown</returns>
		private bool ShowDeviceSettingsDialogFromRALTENIAHub()
		{
			// Opens the settings dialog for the first selected row with Show, unlike
			// ShowDeviceConfig, which uses ShowDialog, so the hub request can return while the
			// dialog stays open. If the selection, device, settings entry or dialog is missing,
			// that is logged and the method returns false.
			try
			{
				if (this.listViewPrinterList.SelectedItems.Count == 0)
				{
					Log.InfoLog("ShowDeviceSettingsDialogFromRALTENIAHub: no selected printer.");
					return false;
				}

				ListViewItem selectedItem = this.listViewPrinterList.SelectedItems[0];
				// Display number Index + 1 maps to the device number, which keys both the settings
				// dictionary and the device lookup.
				int deviceNo = RegdDeviceInfo.Instance.GetDeviceNo(selectedItem.Index + 1);
				Dictionary<int, DeviceInfoSettings> settings = RegdDeviceInfo.Instance.GetSettings();
				Device dev = RegdDeviceInfo.Instance.GetDeviceByDeviceNo(deviceNo);

				if (dev == null)
				{
					Log.InfoLog(string.Format("ShowDeviceSettingsDialogFromRALTENIAHub: device is null. deviceNo={0}", deviceNo));
					return false;
				}

				if (!settings.ContainsKey(deviceNo))
				{
					Log.InfoLog(string.Format("ShowDeviceSettingsDialogFromRALTENIAHub: settings not found. deviceNo={0}", deviceNo));
					return false;
				}

				DeviceInfoSettings setting = new DeviceInfoSettings(settings[deviceNo]);
				DeviceSettingsDialog deviceControlsDialog = DeviceSettingsDialog.GetInstance(dev, setting);
				if (deviceControlsDialog == null)
				{
					Log.InfoLog("ShowDeviceSettingsDialogFromRALTENIAHub: DeviceSettingsDialog is null.");
					return false;
				}

				deviceControlsDialog.Show();
				deviceControlsDialog.Activate();
				deviceControlsDialog.BringToFront();
				return true;
			}
			catch (Exception ex)
			{
				Log.ExcepionLog(ex);
				return false;
			}
		}

		/// <summary>
		/// Delete printer from RALTENIA HUB
		/// </summary>
		/// <param name="cInfo">Printer connection information</param>
		/// <param name="uResult">Unregistration request result</param>
		public bool DeletePrinterFromRALTENIAHub(ConnectionInfo cInfo, out UnregisterResult uResult)
		{
			// Removes a printer on hub request, looked up by serial number. Deletion and the
			// registration save run together on the UI thread, and because of && the save is
			// skipped when DeletePrinter fails. Missing info, an unknown serial or a failure each
			// return false with their own code.
			uResult = UnregisterResult.NoError;

			try
			{
				if (cInfo == null)
				{
					uResult = UnregisterResult.MissingPrinterInformation;
					return false;
				}

				Device device = RegdDeviceInfo.Instance.GetDeviceBySerial(cInfo.serialNo);
				if (device == null)
				{
					uResult = UnregisterResult.TargetNotExist;
					return false;
				}

				bool deleteResult = false;

				if (InvokeRequired)
				{
					Invoke(new Action(() =>
					{
						deleteResult = DeletePrinter(device.Model, device.Serial) && CreateDeviceRegisterInfo();
					}));
				}
				else
				{
					deleteResult = DeletePrinter(device.Model, device.Serial) && CreateDeviceRegisterInfo();
				}


				if (!deleteResult)
				{
					uResult = UnregisterResult.InternalError;
					return false;
				}

				uResult = UnregisterResult.NoError;
			}
			catch (Exception ex)
			{
				Log.ExcepionLog(ex);
				uResult = UnregisterResult.InternalError;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Handler for buttonView's Click, as wired in InitializeComponent. It opens the modal
		/// settings dialog for the first selected row.
		/// </summary>
		private void buttonCamera_Click(object sender, EventArgs e)
		{
			try
			{
				ShowDeviceConfig();
			}
			catch (Exception ex)
			{
				Log.ExcepionLog(ex);
				ErrorWarningDialog mySseDlg = new ErrorWarningDialog(ErrorWarningDialog.ErrorWarningType.Error, 1);
				mySseDlg.ShowDialog();
			}
		}

		/// <summary>
		/// Handler for buttonCamera. It launches the external executable, polls IsRunning once per
		/// second up to 10 times (about 10 seconds), then sends an activation message with a 10000
		/// ms timeout. It shows error dialog code 3 when the app never reports running and code 4
		/// when the message is not sent. The awaited delays keep the UI responsive while it waits.
		/// </summary>
		private async void buttonCamera_ClickAsync(object sender, EventArgs e)
		{
			string appPath = Path.Combine(PathDefine.TelsaTec, "TelsaTec.exe");
			ExternalAppManager.StartExternalApp(appPath, "");

			// 1秒間隔で最大10回試行（計10秒間）、10秒経過後も成功しない場合はエラー表示
			bool pipeReady = false;

			// An exception from IsRunning is logged and counts as not running, so the loop keeps
			// trying until the tenth attempt.
			for (int retryCount = 0; retryCount < 10; retryCount++)
			{
				try
				{
					if (prtMainCtrl.ExternalAppManager.IsRunning() == true)
					{
						pipeReady = true;
						break;
					}
				}
				catch (Exception ex)
				{
					Log.ExcepionLog(ex);
				}

				await Task.Delay(1000);
			}

			if (!pipeReady)
			{
				Log.InfoLog("External app did not become running within timeout: " + appPath);
				ErrorWarningDialog pipeErrorDialog = new ErrorWarningDialog(ErrorWarningDialog.ErrorWarningType.Error, 3);
				pipeErrorDialog.ShowDialog();
				return;
			}

			string pipeName = "PLSAPipe";
			string message = "ACTIVATE_WINDOW";

			if (!prtMainCtrl.ExternalAppManager.SendExternalAppNotification(pipeName, message, 10000))
			{
				Log.InfoLog("SendExternalAppNotification failed: pipe=" + pipeName + ", message=" + message);
				ErrorWarningDialog pipeErrorDialog = new ErrorWarningDialog(ErrorWarningDialog.ErrorWarningType.Error, 4);
				pipeErrorDialog.ShowDialog();
			}
		}

		/// <summary>
		/// Hides the window instead of closing it, so the timers, watchers and tray icon keep
		/// working.
		/// </summary>
		private void buttonClose_Click(object sender, EventArgs e)
		{
			this.Visible = false;
			ShowInTaskbar = false;
		}

		private void PrinterManageDialog_FormClosed(object sender, FormClosedEventArgs e)
		{
		}

		/// <summary>
		/// A close by the user (title-bar X, Alt+F4) is cancelled and turned into hiding. Other
		/// close reasons, such as Application.Exit from the tray Quit item or Windows shutdown, go
		/// ahead normally.
		/// </summary>
		private void PrinterManageDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			//画面を閉じないようにする
			try
			{
				if (e.CloseReason == CloseReason.UserClosing)
				{
					e.Cancel = true;
					Visible = false;
					ShowInTaskbar = false;
				}
			}
			catch (Exception ex)
			{
				Log.ExcepionLog(ex);
			}
		}

		/// <summary>
		/// Read Registerd device information.
		/// </summary>
		private void ReadRegisteredDevices()
		{
			// Rebuilds the ListView from the registry with every row gray, then starts
			// ApprovalStatusUpdate to recolour them. It first sets whether the app linkage menu
			// item is visible; an error there hides the item but does not stop the rebuild.
			try
			{
				if (AppDataReceiveSettings.Instance.HasAnyEnabledApplication())
				{
					List<string> applicationCodes = Galtenex.Data.AppLinkage.LinkageAppDefinitions.GetAllApplicationCodes();
					// Code "3101" is left out of the count, so the menu item appears only when an
					// application is enabled and at least one other code is defined.
					applicationCodes.Remove("3101");

					if (applicationCodes.Count > 0)
					{
						appLinkageToolStripMenuItem.Visible = true;
					}
					else
					{
						appLinkageToolStripMenuItem.Visible = false;
					}
				}
				else
				{
					appLinkageToolStripMenuItem.Visible = false;
				}
			}
			catch (Exception ex)
			{
				Log.ExcepionLog(ex);
				appLinkageToolStripMenuItem.Visible = false;
			}

			this.listViewPrinterList.Items.Clear();
			foreach (Device device in RegdDeviceInfo.Instance.GetDeviceRegisterList().Devices)
			{
				// build view
				// 起動直後はグレーアイコン固定
				CreateListViewItem(device);
			}

			ApprovalStatusUpdate();
		}

		/// <summary>
		/// Builds one row with sub-items in column order: icon column (empty text), display name,
		/// model, serial, IP address, then subscription limit. Other methods read the serial from
		/// index 3, the IP from 4 and the limit from 5, so this order must stay as it is.
		/// </summary>
		private void CreateListViewItem(Device dev, StateColor color = StateColor.Gray)
		{
			ListViewItem item = new ListViewItem();
			item.StateImageIndex = (int)color;

			// プリンタ名
			string[] nameArray = dev.DeviceName.Split('_');
			// A name such as "ABC_123" splits into model "ABC" and serial "123" and is shown as
			// the model passed through ModelNameRemoveH plus "_123". With more parts, as in
			// "A_B_C", only the first two are used. A name without an underscore is shown
			// unchanged.
			if ((nameArray != null) && (nameArray.Length > 1))
			{
				string model = nameArray[0];
				string serial = nameArray[1];
				string modelNameDisp = CheckModelNameUtility.ModelNameRemoveH(model);

				item.SubItems.Add(modelNameDisp + "_" + serial);
			}
			else
			{
				item.SubItems.Add(dev.DeviceName);
			}

			// 型式
			string modelFullName = CheckModelNameUtility.ModelNameRemoveH(dev.ModelFullName);
			item.SubItems.Add(modelFullName);

			// シリアル番号
			item.SubItems.Add(dev.Serial);

			// IP address
			item.SubItems.Add(dev.Address);

			// If a subscription expiry exists and is not DateTime.MinValue, the column shows the
			// short date, or "Locked" when its date equals printForceLockKeyDateTime's date.
			// Otherwise the column is blank.
			DateTime subscriptionExpireDate;
			if (RemotePrintLockManager.GetInsntance().GetSubscriptionPrinterExpire(dev.Serial, out subscriptionExpireDate))
			{
				if (subscriptionExpireDate != DateTime.MinValue)
				{
					string print = subscriptionExpireDate.ToShortDateString();
					if (DateTime.Compare(subscriptionExpireDate.Date, RemotePrintLockManager.printForceLockKeyDateTime.Date) == 0)
					{
						print = "Locked";
					}
					item.SubItems.Add(print);
				}
				else
				{
					item.SubItems.Add("");
				}
			}
			else
			{
				item.SubItems.Add("");
			}

			this.listViewPrinterList.Items.Add(item);
		}

		/// <summary>
		/// Add device information to device information file.
		/// </summary>
		/// <param name="connectionList">セットアップで選択したデバイス</param>
		/// <returns>記述に成功したかどうか</returns>
		private bool AddDeviceData(List<ConnectionInfo> connectionList)
		{
			// Registers each selected printer: checks its names, adds it to the registry, adds a
			// green row, creates its log folders, database and essential files, and registers its
			// schedule. Both registry files are saved only after the loop, and then the list is
			// rebuilt. A bad entry or any exception returns false.
			try
			{
				// An empty model name or full name, or one that contains a NUL character, stops
				// the loop and returns false at that entry.
				for (int i = 0; i < connectionList.Count; i++)
				{
					// 不正文字チェック
					if ((connectionList[i].modelName == "") || connectionList[i].modelName.Contains('\0'))
					{
						Log.ExcepionLog(new ArgumentException("The modelName contains invalid characters."));
						return false;
					}

					if ((connectionList[i].modelFullName == "") || connectionList[i].modelFullName.Contains('\0'))
					{
						Log.ExcepionLog(new ArgumentException("The modelFullName contains invalid characters."));
						return false;
					}

					// New devices start flagged for the multiple-registration warning, so the next
					// SyncRegisteredDevices looks at them.
					var newDevice = new Device
					{
						Model = connectionList[i].modelName,
						ModelFullName = connectionList[i].modelFullName,
						Serial = connectionList[i].serialNo,
						Address = connectionList[i].ipAddress,
						IsNeedWarningMultipleRegister = true,
						IsSupportDashBoard = true
					};

					// AddDevice takes the device by ref, so the DeviceNo read below is the value
					// assigned during registration.
					RegdDeviceInfo.Instance.AddDevice(ref newDevice);
					CreateListViewItem(newDevice, StateColor.Green);

					this.CreateDeviceLogFolder(newDevice.DeviceNo);

					prtMainCtrl.LogDataController.GetInstance().CreateDatabase(newDevice.DeviceNo);

					PrinterRegisterManager.GetInstance().CreateEssentialFiles(newDevice.Serial);

					// The first two entries of the time span list go to the schedule manager.
					// RemovePrinters, DeletePrinter and ListViewPasteCopySetting use the same pair
					// to remove or replace the slot.
					List<TimeSpan> ts = RegdDeviceInfo.Instance.GetTimeSpanList(newDevice.DeviceNo);
					prtMainCtrl.AcqDevInfoScheduleManager.GetInstance().Add(ts[0], ts[1]);
				}

				// 登録機器を保存する
				RegdDeviceInfo.Instance.SaveDeviceRegisterInfo();
				RegdDeviceInfo.Instance.SaveDeviceSetting();
				// Rebuilding the list here discards the green rows added above. The new rows start
				// gray until ApprovalStatusUpdate recolours them.
				available_connection_added();

				return true;
			}
			catch (Exception e)
			{
				Log.ExcepionLog(e);
				return false;
			}
		}

		/// <summary>
		/// Create a folder to store various logs by device.
		/// </summary>
		/// <param name="deviceNo">デバイスNo.</param>
		private void CreateDeviceLogFolder(int deviceNo)
		{
			// Creates the logs, history and settings folders for the device.
			// Directory.CreateDirectory leaves existing folders as they are, and failures are
			// logged without stopping registration.
			try
			{
				Directory.CreateDirectory(PathDefine.DeviceLogs(deviceNo));
				Directory.CreateDirectory(PathDefine.DeviceHistory(deviceNo));
				Directory.CreateDirectory(PathDefine.DeviceSettings(deviceNo));
			}
			catch (Exception ex)
			{
				Log.InfoLog(ex.ToString());
			}
		}


		/// <summary>
		/// Create Device information.
		/// </summary>
		/// <returns>True：成功、False：失敗</returns>
		private bool CreateDeviceRegisterInfo()
		{
			try
			{
				// Saves the registration file. On failure it shows error dialog code 2 and returns
				// false.
				RegdDeviceInfo.Instance.SaveDeviceRegisterInfo();
				return true;
			}
			catch (Exception e)
			{
				Log.ExcepionLog(e);
				ErrorWarningDialog ecrDlg =
					 new ErrorWarningDialog(ErrorWarningDialog.ErrorWarningType.Error, 2);
				ecrDlg.ShowDialog();
				return false;
			}
		}

		/// <summary>
		/// 印刷装置をスケジュールと設定から削除して機器情報一覧から削除する。
		/// </summary>
		private void RemovePrinters()
		{
			// Selected rows are processed from last to first, so removing a row does not shift the
			// Index of the selected rows still waiting.
			List<ListViewItem> removeItems =
					this.listViewPrinterList.SelectedItems.Cast<ListViewItem>().Reverse().ToList();

			foreach (ListViewItem litem in removeItems)
			{
				string modelName = litem.SubItems[2].Text;
				string serialNo = litem.SubItems[3].Text;
				// スケジュールを削除する。
				int deviceNo = RegdDeviceInfo.Instance.GetDeviceNo(litem.Index + 1);
				// The schedule slot is removed only when IsExistSameSchedule reports that no other
				// device uses it.
				if (!RegdDeviceInfo.Instance.IsExistSameSchedule(deviceNo))
				{
					List<TimeSpan> ts = RegdDeviceInfo.Instance.GetTimeSpanList(deviceNo);
					prtMainCtrl.AcqDevInfoScheduleManager.GetInstance().Delete(ts[0], ts[1]);
				}

                // 削除対象のデバイスの定期送信タスクを中止する
                prtMainCtrl.AcqDevInfoTaskManager.GetInstance().CancelTaskByDeviceNo(deviceNo);

                // Observer and registry entries are removed only when the serial is found. The
                // printer settings, the row and the lock database entry are deleted either way.
                Device device = RegdDeviceInfo.Instance.GetDeviceBySerial(serialNo);
                if(device != null)
                {
                    prtMainCtrl.Printer.PrinterRegisterManager.GetInstance().DeletePrinterObserverList(device);
                    RegdDeviceInfo.Instance.DeleteDeviceInfo(device.DisplayOrder);
                }

				SettingManager.DeletePrinterSetting(modelName, serialNo);
				this.listViewPrinterList.Items.Remove(litem);
				RemotePrintLockManager.GetInsntance().DeletePrinterToDB(serialNo);
			}

			// The list is rebuilt from the updated registry once, after all rows are processed.
			available_connection_added();
		}

		/// <summary>
        /// 印刷装置をスケジュールと設定から削除して機器情報一覧から削除する。
        /// </summary>
        private bool DeletePrinter(string modelName, string serialNo)
		{
			// Deletes one printer by model and serial. It follows the same steps as RemovePrinters
			// but finds the row by the serial in column 3. Any exception shows error dialog code 2
			// and returns false, which DeletePrinterFromRALTENIAHub reports as InternalError.
			try
			{
				Device device = RegdDeviceInfo.Instance.GetDeviceBySerial(serialNo);

				// スケジュールを削除する。
				int deviceNo = device.DeviceNo;
				if (!RegdDeviceInfo.Instance.IsExistSameSchedule(deviceNo))
				{
					List<TimeSpan> ts = RegdDeviceInfo.Instance.GetTimeSpanList(deviceNo);
					prtMainCtrl.AcqDevInfoScheduleManager.GetInstance().Delete(ts[0], ts[1]);
				}

				if(device != null)
				{
					prtMainCtrl.Printer.PrinterRegisterManager.GetInstance().DeletePrinterObserverList(device);
				}

				RegdDeviceInfo.Instance.DeleteDeviceInfo(device.DisplayOrder);
				SettingManager.DeletePrinterSetting(modelName, serialNo);
				this.listViewPrinterList.Items.Remove(
				 this.listViewPrinterList.Items.Cast<ListViewItem>().FirstOrDefault(x => x.SubItems[3].Text == serialNo));
				RemotePrintLockManager.GetInsntance().DeletePrinterToDB(serialNo);
				available_connection_added();
			}
			catch (Exception e)
			{
				Log.ExcepionLog(e);
				ErrorWarningDialog ecrDlg =
					 new ErrorWarningDialog(ErrorWarningDialog.ErrorWarningType.Error, 2);
				ecrDlg.ShowDialog();
				return false;
			}

			return true;
		}

		/// <summary>
		/// プリンタ一覧の情報を更新する。
		/// </summary>
		private void available_connection_added()
		{
			// プリンタの情報更新
			RegdDeviceInfo.Instance.UpdateDeviceInformation();

			// プリンタ一覧表示を更新
			ReadRegisteredDevices();

			Log.InfoLog("Update device information view.");
		}

		/// <summary>
		/// 詳細設定表示を行う
		/// </summary>
		private void ShowDeviceConfig()
		{
			// 画面を表示する。
			int deviceNo = RegdDeviceInfo.Instance.GetDeviceNo(this.listViewPrinterList.SelectedItems[0].Index + 1);

			// Opens the modal settings dialog for the first selected row, with a
			// DeviceInfoSettings built from the stored entry. If GetInstance returns null, error
			// code 13 is shown instead. A row must already be selected, since SelectedItems[0] is
			// read directly.
			Dictionary<int, DeviceInfoSettings> d = RegdDeviceInfo.Instance.GetSettings();
			Device dev = RegdDeviceInfo.Instance.GetDeviceByDeviceNo(deviceNo);
			DeviceInfoSettings setting = new DeviceInfoSettings(d[deviceNo]);
			DeviceSettingsDialog deviceControlsDialog =
				 DeviceSettingsDialog.GetInstance(dev, setting);
			if (deviceControlsDialog == null)
			{
				ErrorWarningDialog errorDialog = new ErrorWarningDialog(ErrorWarningDialog.ErrorWarningType.Error, 13);
				errorDialog.ShowDialog();
				return;
			}
			else
			{
				deviceControlsDialog.ShowDialog();
			}
		}

		/// <summary>
		/// ボタンの表示を変更する。
		/// </summary>
		private void SetButtonState()
		{
			// With no selection, both buttons are disabled. With several rows selected, only
			// deletion is allowed. With exactly one, buttonView is enabled for a priority-upload
			// device that is not flagged deleted.
			if (this.listViewPrinterList.SelectedItems.Count == 0)
			{
				this.buttonView.Enabled = false;
				this.buttonDel.Enabled = false;
				return;
			}

			this.buttonDel.Enabled = true;

			if (this.listViewPrinterList.SelectedItems.Count > 1)
			{
				this.buttonView.Enabled = false;
				return;
			}

			Device device = RegdDeviceInfo.Instance.GetDeviceByDispNo(this.listViewPrinterList.SelectedItems[0].Index + 1);
			if (device == null)
			{
				return;
			}

			if (device.IsPriorityUpload && (!device.IsDeletedPrinter))
			{
				this.buttonView.Enabled = true;
			}
		}

		private void copyCToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Same capture as Ctrl+C. This item is enabled only when exactly one row is selected,
			// so SelectedItems[0] is that row.
			int no = RegdDeviceInfo.Instance.GetDeviceNo(this.listViewPrinterList.SelectedItems[0].Index + 1);
			Dictionary<int, DeviceInfoSettings> d = RegdDeviceInfo.Instance.GetSettings();
			this.copySetting = new DeviceInfoSettings(d[no]);
		}

		private void pasteVToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Applies the copied settings to each selected row in turn.
			for (int i = 0; i < this.listViewPrinterList.SelectedItems.Count; i++)
			{
				this.ListViewPasteCopySetting(i);
			}
		}

		/// <summary>
		/// コピー＆ペーストを実行する。
		/// </summary>
		/// <param name="index">選択リストのインデックス</param>
		private void ListViewPasteCopySetting(int index)
		{
			// A device whose settings already match the copy is left alone. Otherwise the old
			// schedule slot is removed unless it is shared, the settings are replaced, and the
			// slot for the new settings is added, so the schedule manager follows the change.
			int deviceNo = RegdDeviceInfo.Instance.GetDeviceNo(this.listViewPrinterList.SelectedItems[index].Index + 1);
			if (!RegdDeviceInfo.Instance.IsMatchSetting(this.copySetting, deviceNo))
			{
				// 更新前の退避・取得時間の情報を戻しておく。
				if (!RegdDeviceInfo.Instance.IsExistSameSchedule(deviceNo))
				{
					List<TimeSpan> beforeTs = RegdDeviceInfo.Instance.GetTimeSpanList(deviceNo);
					prtMainCtrl.AcqDevInfoScheduleManager.GetInstance().Delete(beforeTs[0], beforeTs[1]);
				}

				RegdDeviceInfo.Instance.UpdateDeviceSetting(deviceNo, this.copySetting);

				// 更新後の退避・取得時間の情報を戻しておく。
				List<TimeSpan> afterTs = RegdDeviceInfo.Instance.GetTimeSpanList(deviceNo);
				prtMainCtrl.AcqDevInfoScheduleManager.GetInstance().Add(afterTs[0], afterTs[1]);
			}
		}

		private void uploadCloudSettingToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// After the dialog closes, the panel is redrawn only while signed in; a signed-out
				// panel is left as it is.
				CloudSettingsDialog dialog = new CloudSettingsDialog(true);
				dialog.ShowDialog();

				if (CloudAuthenticationManager.GetInstance().IsAuthenticated())
				{
					SetStatusDisplayForSignin();
				}
			}
			catch (Exception ex)
			{
				Log.ExcepionLog(ex);
				ErrorWarningDialog mySseDlg = new ErrorWarningDialog(ErrorWarningDialog.ErrorWarningType.Error, 1);
				mySseDlg.ShowDialog();
			}
		}

		private bool SignOut(bool dialogMode = true)
		{
			try
			{
				// Signs out when signed in, or offers sign-in when not; the panel switches to
				// signed-out first either way. On sign-out, every device is set to priority upload
				// and the deleted flags are cleared; the external app is notified only if some
				// device lacked priority before. When dialogMode is false and nobody is signed in,
				// it returns right after updating the panel.
				SetStatusDisplayForSignout();


				if (CloudAuthenticationManager.GetInstance().IsAuthenticated())
				{
					CloudAuthenticationManager.GetInstance().SignOut(true);

					// This has to be computed before UpdateIsPriorityUploadAll, because afterwards
					// every device reports priority.
					bool isAvailable = RegdDeviceInfo.Instance.GetDeviceNoList().Any(val => !RegdDeviceInfo.Instance.GetDeviceByDeviceNo(val).IsPriorityUpload);

					// 全機器のデータ送信を有効にする
					RegdDeviceInfo.Instance.UpdateIsPriorityUploadAll(true);

					if (isAvailable)
					{
						prtMainCtrl.ExternalAppManager.NotifyPriorityPrinterChanged();
					}

					// 全機器の削除フラグをクリアする
					RegdDeviceInfo.Instance.UpdateIsDeletedPrinterAll(false);

					MessageBox.Show(LocalizeResource.MsgSignOut);
				}
				else
				{
					if (!dialogMode)
					{
						return true;
					}

					// Watch suppression is on while the modal sign-in dialog is open. The catch
					// block also resets it, so an exception does not leave file watching off.
					SignInDialog signInDialog = new SignInDialog();

					// ファイル更新検出での自動読み込みを止める
					isDontWatch = true;
					signInDialog.ShowDialog();
					isDontWatch = false;

					if (prtMainCtrl.CloudAuthenticationManager.GetInstance().IsAuthenticated())
					{
						SetStatusDisplayForSignin();
						Upload();
					}
				}


				// Reached after a sign-out or a sign-in attempt, so the device list is synced with
				// the new account state.
				SyncRegisteredDevices();
			}
			catch (Exception ex)
			{
				isDontWatch = false;
				Log.ExcepionLog(ex);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Show startup printer add dialog and register the selected printers.
		/// </summary>
		private void OpenStartupPrinterAddDialog()
		{
			try
			{
				// Startup version of the add flow. It shows StartupPrinterAddDialog, registers the
				// chosen printers, syncs, adds them to the observer list, warns about printer time
				// settings and then opens the shortcut if it exists. If the dialog returns an
				// empty list, nothing happens.
				var cplist = new List<ConnectionInfo>();
				StartupPrinterAddDialog dialog = new StartupPrinterAddDialog(cplist);
				dialog.ShowDialog();

				if (cplist.Count != 0)
				{
					if (!AddDeviceData(cplist))
					{
						ErrorWarningDialog errorDialog = new ErrorWarningDialog(ErrorWarningDialog.ErrorWarningType.Error, 10003);
						errorDialog.ShowDialog();
						return;
					}

					List<ConnectionInfo> connList = new List<ConnectionInfo>();
					foreach (ConnectionInfo info in cplist)
					{
						connList.Add(info);
					}

					PrinterRegisterManager.GetInstance().UpdateDatabasePrinterList(connList);

					SyncRegisteredDevices();

					// Observer registration runs after the sync. RegistDeviceInformation does not
					// call AddPrinterObserverList.
					PrinterRegisterManager.GetInstance().AddPrinterObserverList(connList);

					string msg = LocalizeResource.MsgCheckPrinterTimeSettings;
					string title = LocalizeResource.MsgCheckPrinterTimeSettingsTitle;

					MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);

					string openProcPath = Path.Combine(PathDefine.Resources, TASKTRAY_OPEN_PICTUP_SHORTCUT);
					if (File.Exists(openProcPath) == false)
					{
						// nothing
					}
					else
					{
						Process.Start(openProcPath);
					}
				}
			}
			catch (Exception ex)
			{
				Log.ExcepionLog(ex);
				ErrorWarningDialog mySseDlg = new ErrorWarningDialog(ErrorWarningDialog.ErrorWarningType.Error, 1);
				mySseDlg.ShowDialog();
			}
		}

		/// <summary>
		/// When authentication has changed, display update.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AuthFileWatcher_Changed(object sender, FileSystemEventArgs e)
		{
			// Runs on the UI thread through the watchers' SynchronizingObject. A change while
			// signed out goes to SignOut(false), which only resets the panel; while signed in, the
			// signed-in panel is redrawn.
			if (isDontWatch)
			{
				return;
			}

			if (CloudAuthenticationManager.GetInstance().IsAuthenticated() == false)
			{
				SignOut(false);
				return;
			}

			SetStatusDisplayForSignin();
		}

		/// <summary>
		/// Signin/Signout.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void linklblSignInStatus_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The same link signs in or out depending on the current state, as SignOut decides.
			// The two status display methods set its text.
			SignOut();

		}

		/// <summary>
		/// Reload button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnReload_Click(object sender, EventArgs e)
		{
			// Manual refresh: device sync, immediate dashboard upload and panel redraw.
			Upload();
		}

		/// <summary>
		/// Upload the latest printer status.
		/// </summary>
		private void Upload()
		{
			try
			{
				// The uploading text stays until the finally block clears it, including when
				// signed out or when an exception is logged.
				this.lblUpdateStatus.Text = LocalizeResource.MsgDataUploading;

				if (!CloudAuthenticationManager.GetInstance().IsAuthenticated())
				{
					SetStatusDisplayForSignout();
					return;
				}

				// Synchronize device and printer list
				SyncRegisteredDevices();

				// The dashboard upload is requested after the device sync, so it covers the
				// devices just synced.
				DashBoardDataEventManager.GetInstance().ImmediateUpdateDashBoardData();

				SetStatusDisplayForSignin();

				SetSubscriptionStatusDisplay();
			}
			catch (Exception ex)
			{
				Log.ExcepionLog(ex);
			}
			finally
			{
				this.lblUpdateStatus.Text = string.Empty;
			}
		}

		/// <summary>
		/// Poll date on Control.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void StatusCheckTimer_Elapsed(Object sender, ElapsedEventArgs e)
		{
			try
			{
				// Both updates go through Invoke, which blocks this pool thread until they finish.
				// Invoke fails, for example, while the window handle does not exist yet; that
				// exception is logged at info level and the next tick tries again.
				this.Invoke(new StatusCheckDelegate(ApprovalStatusUpdate));
				this.Invoke(new StatusCheckDelegate(SetSubscriptionStatusDisplay));
			}
			catch (Exception ex)
			{
				Log.InfoLog(ex.ToString());
			}
		}
		/// <summary>
        /// Check open status for all registered devices.
        /// </summary>
        private void ApprovalStatusUpdate()
		{
			// Starts one background task per row without awaiting any of them, so rows update
			// independently and this method returns at once. Each task resets its row to gray,
			// sets the state icon and text colour, checks dashboard support at the latest IP
			// address, and applies the subscription state.
			foreach (ListViewItem item in this.listViewPrinterList.Items)
			{
				// The device is looked up on the UI thread, by display number Index + 1, before
				// the task starts.
				Device device = RegdDeviceInfo.Instance.GetDeviceByDispNo(item.Index + 1);
				var task = Task.Run(() =>
				{
					string serialNo = item.SubItems[3].Text;

					// すべてのステータスが不明だったならグレーにする。
					if (InvokeRequired)
					{
						// Each change to the row goes through Invoke when off the UI thread,
						// because ListViewItem properties belong to the ListView's thread.
						Invoke(new ChangeListViewColorDelegate(ChangeListViewColor),
							item, StateColor.Gray, null, default(Color), null);
					}
					else
					{
						ChangeListViewColor(item, StateColor.Gray, null, default(Color), null);
					}

					// 最新のIPアドレスを取得する
					string ipAddress = SearchModelFunctions.GetInstance().GetCurrentIpAddress(serialNo);

					// A row without a registry entry keeps the gray icon and gets no state image
					// update.
					if (device != null)
					{
						if (InvokeRequired)
						{
							Invoke(new ChangeListViewStateImageDelegate(ChangeListViewStateImage),
								item, device.IsPriorityUpload, device.IsDeletedPrinter);
						}
						else
						{
							ChangeListViewStateImage(item, device.IsPriorityUpload, device.IsDeletedPrinter);
						}
					}

					// ダッシュボード対応プリンターかを確認する
					if (!string.IsNullOrEmpty(ipAddress) &&
						 device != null &&
						 device.IsPriorityUpload &&
						 (!device.IsDeletedPrinter))
					{
						IPAddress iPAddress = IPAddress.Parse(ipAddress);
						// Only a priority, non-deleted device with a known current IP is checked.
						// When it is supported, the row turns green and the IP column takes the
						// latest address.
						if (SearchModelFunctions.GetInstance().IsSupportDashBoard(iPAddress, serialNo))
						{
							if (InvokeRequired)
							{
								Invoke(new ChangeListViewColorDelegate(ChangeListViewColor),
									item, StateColor.Green, ipAddress, default(Color), null);
							}
							else
							{
								item.StateImageIndex = (int)StateColor.Green;
							}
						}
					}

					DateTime printSubscriptionExpireDate;

					// Subscription state for the row: an expiry of MinValue shows "-" and keeps
					// the icon. Otherwise an unpaid subscription shows ErrorKey, a paid one
					// already past DateTime.UtcNow shows LockedKey, and any other case keeps the
					// icon, because StateColor.None leaves StateImageIndex unchanged.
					if (RemotePrintLockManager.GetInsntance().GetSubscriptionPrinterExpire(serialNo, out printSubscriptionExpireDate))
					{
						string expireDate = printSubscriptionExpireDate.ToShortDateString();
						if (!string.IsNullOrEmpty(expireDate))
						{
							StateColor printerStateColor = StateColor.None;
							DateTime payTime;
							bool IsChargePayment;
							RemotePrintLockManager.GetInsntance().GetSubscriptionPrinterApplyTime(serialNo, out payTime, out IsChargePayment);

							if (printSubscriptionExpireDate != DateTime.MinValue)
							{
								if (!IsChargePayment)
								{
									printerStateColor = StateColor.ErrorKey;
								}
								else if (printSubscriptionExpireDate < DateTime.UtcNow)
								{
									printerStateColor = StateColor.LockedKey;
								}

								// An expiry on printForceLockKeyDateTime's date shows "Locked" in
								// the limit column instead of the date.
								if (DateTime.Compare(printSubscriptionExpireDate.Date, RemotePrintLockManager.printForceLockKeyDateTime.Date) == 0)
								{
									expireDate = "Locked";
								}
							}
							else
							{
								expireDate = "-";
							}

							if (InvokeRequired)
							{
								Invoke(new ChangeListViewColorDelegate(ChangeListViewColor), item, printerStateColor,null,Color.Empty, expireDate);
							}
							else
							{
								ChangeListViewColor(item, printerStateColor, null,Color.Empty, expireDate);
							}
						}
					}
				});

			}
		}

		/// <summary>
		/// Delegate types for the Invoke calls. Each call passes every argument explicitly, so the
		/// defaults declared on ChangeListViewColorDelegate are not relied on.
		/// </summary>
		private delegate void StatusCheckDelegate();

		private delegate void ChangeListViewColorDelegate(
			ListViewItem item, Common.StateColor color, string ip, Color textColor = default, string expire = "");

		private delegate void ChangeListViewStateImageDelegate(
			ListViewItem item, bool isPriority, bool isDeleted);


		/// <summary>
		/// Changes only what the arguments ask for: StateColor.None keeps the icon, a null or empty
		/// ip or expire keeps that column, and Color.Empty (which default(Color) equals) keeps the
		/// text colour. Columns 4 and 5 are written only when the text differs.
		/// </summary>
		private void ChangeListViewColor(ListViewItem item, StateColor color, string ip, Color textColor = default, string expire="")
		{
			if (color != Common.StateColor.None)
			{
				item.StateImageIndex = (int)color;
			}
			if (!string.IsNullOrEmpty(ip) && item.SubItems[4].Text != ip)
			{
				item.SubItems[4].Text = ip;
			}
			if (!string.IsNullOrEmpty(expire) && item.SubItems[5].Text != expire)
			{
				item.SubItems[5].Text = expire;
			}

			if (textColor != Color.Empty)
			{
				item.ForeColor = textColor;
			}
		}

		/// <summary>
		/// Maps the device flags to the row's look. Deleted gives the delete icon, gray text and
		/// the deleted tooltip; priority and not deleted gives the gray icon, black text and no
		/// tooltip; no priority gives the disabled icon, gray text and the upload-disabled tooltip.
		/// </summary>
		private void ChangeListViewStateImage(ListViewItem item, bool isPriority, bool isDeleted)
		{
			Color color = !isDeleted && isPriority ? Color.Black : Color.Gray;
			var state = isDeleted ? StateColor.DeletePrinterKey : isPriority ? StateColor.Gray : StateColor.DisabledKey;

			ChangeListViewColor(item, state, null, color);
			item.ToolTipText = isDeleted ? LocalizeResource.DeletePrinterToolTipText : isPriority ? "" : LocalizeResource.UploadDisabledToolTipText;
		}


		/// <summary>
		/// Display terms of service information.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void linkTermsOfServiceReadMore_LinkClicked(object sender, EventArgs e)
		{
			// Read-only consent view. It passes false, while hub sign-in passes true when it asks
			// for consent.
			ConsentFormDialog dlg = new ConsentFormDialog(false);
			dlg.ShowDialog();
		}

		/// <summary>
		/// Disposal tasktray resident before system shutdown and logoff.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs e)
		{
			// Only logoff and system shutdown raise the shutdown event; other reasons for the
			// session ending are ignored.
			if (e.Reason == SessionEndReasons.Logoff || e.Reason == SessionEndReasons.SystemShutdown)
			{
				prtMainCtrl.DashBoardDataEventManager.GetInstance().CallShutdownEvent();
			}
		}

		/// <summary>
		/// スリープ・休止状態から復帰した場合の処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
		{
			// ロックを解除したときのイベント
			if (e.Reason == SessionSwitchReason.SessionUnlock)
			{
				// A session unlock is treated as a wake-up and passed to both schedule managers. A
				// lock or any other switch is ignored.
				Log.InfoLog("Recovered from sleep mode.");
				prtMainCtrl.AcqDevInfoScheduleManager.GetInstance().CallSleepWakeupEvent();
				prtMainCtrl.DashBoardDataEventManager.GetInstance().CallSleepWakeupEvent();
			}
		}


		/// <summary>
		///  Open RALTENIA Up. open with user status.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void linklblOpenRALTENIA_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			OpenRALTENIA();
		}

		private void OpenRALTENIA()
		{
			// The sign-in page URL is opened with UseShellExecute so the default browser handles
			// it. An empty URL does nothing, and a failure to start is logged.
			string url = WebAccessUtility.GetSignInPageUrl();

			try
			{
				if (string.IsNullOrEmpty(url) == false)
				{
					ProcessStartInfo processStartInfo = new ProcessStartInfo
					{
						FileName = url,
						UseShellExecute = true,
					};
					Process.Start(processStartInfo);
				}
			}
			catch (Exception ex)
			{
				Log.InfoLog(ex.ToString());
			}
		}

		/// <summary>
		/// RALTENIA UPのアップデート確認ツールを呼び出す
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnCheckNewVersioinClicked(object sender, EventArgs e)
		{
			// 起動
			int updateExitCode;
			// The update tool's exit code is read only after a successful launch. Any non-negative
			// code resets the next update check time.
			bool updateResult = prtMainCtrl.Toast.UpdateConfirmUtility.CallUpdateConfirmerForm(out updateExitCode);
			if (!updateResult)
			{
				Log.InfoLog("Failed to launch update confirmation module.");
				return;
			}
			else
			{
				if (updateExitCode >= 0)
				{
					ToastNotifyEventManger.GetInstance().ResetUpdateVerCheckTimeEvent();
				}
			}
		}

		/// <summary>
		/// Show preferences dialog.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void preferencesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				PreferencesDialog dlg = new PreferencesDialog();
				dlg.ShowDialog();
			}
			catch (Exception ex)
			{
				Log.ExcepionLog(ex);
				ErrorWarningDialog mySseDlg = new ErrorWarningDialog(ErrorWarningDialog.ErrorWarningType.Error, 1);
				mySseDlg.ShowDialog();
			}
		}

		/// <summary>
		/// Open online manual page.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void onlineManualToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// The Japanese page is chosen only for the exact culture name ja-JP; any other
				// culture, including plain "ja", gets the English URL.
				string url = CultureInfo.CurrentCulture.ToString() == "ja-JP"
					? AppSetting.Instance.OnlineHelpPageUrl
					: AppSetting.Instance.OnlineHelpPageUrlEn;
				Process.Start(url);
			}
			catch (Exception ex)
			{
				Log.ExcepionLog(ex);
				ErrorWarningDialog mySseDlg = new ErrorWarningDialog(ErrorWarningDialog.ErrorWarningType.Error, 1);
				mySseDlg.ShowDialog();
			}
		}

		private void InitialSetupTimer()
		{
			// Sets the first interval to end one second after 01:00 local time. At 14:30, 01:00
			// minus 14:30 is minus 13.5 hours, so one day is added to give 10.5 hours plus 1 s. At
			// 00:30 it is 30 minutes plus 1 s, and at exactly 01:00 it is one day plus 1 s.
			DateTime dt = DateTime.Now;
			DateTime nextExecute = new DateTime(dt.Year, dt.Month, dt.Day, 1, 0, 0);

			// 起動時間までの残り時間を計算
			TimeSpan remainingTime = nextExecute - dt;
			if (remainingTime <= TimeSpan.Zero)
			{
				//もう過ぎていたら翌日
				remainingTime += SCHEDULER_UPDATE_INTERVAL;
			}

			//1秒足しておく
			double interval = remainingTime.TotalMilliseconds + 1000;

			//次の実行時間になったら処理を実行
			this.updateSchedulerTimer = new System.Timers.Timer(interval);
			this.updateSchedulerTimer.Elapsed += UpdateSchedulerTimer_Elapsed;
			this.updateSchedulerTimer.Start();
		}

		/// <summary>
		///  登録プリンターを定期的に同期する。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void UpdateSchedulerTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			try
			{
				// On the first tick the interval becomes one day and the timer keeps repeating.
				// Only direct calls pass a null e, and they leave the interval as it is.
				if (e != null)
				{
					// タイマーを実行間隔２４時間にして、以後はこの間隔で実行を繰り返す。
					this.updateSchedulerTimer.Interval = this.SCHEDULER_UPDATE_INTERVAL.TotalMilliseconds;
				}

				//プリンターを更新
				SyncRegisteredDevices();
			}
			catch (Exception err)
			{
				Log.InfoLog(err.ToString());
			}
		}


		private void NetworkTimer()
		{
			// 300000 ms is 5 minutes between connectivity checks. Until the first tick, only
			// SetStatusDisplayForSignin updates the offline icon.
			this.networkTimer = new System.Timers.Timer(300000);
			this.networkTimer.Elapsed += NetworkTimer_Elapsed;
			this.networkTimer.Start();

		}

		/// <summary>
		/// ネットが繋がっているかどうか確認して表示を更新する。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void NetworkTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Runs on a pool thread, so each branch uses Invoke to add or remove btnImgInternetOff
			// on the UI thread.
			if (!NativeFunctions.InternetGetConnectedState(out int _, 0))
			{
				this.Invoke(new Action(() => SetUpdateStatusIcon(this.btnImgInternetOff, LocalizeResource.NetworkErrorMsg)));
			}
			else
			{
				this.Invoke(new Action(() => ReleaseUpdateStatusIcon(this.btnImgInternetOff)));
			}
		}

		/// <summary>
		/// check open the startup printer add dialogs.
		/// </summary>
		/// <returns>True open； False not open</returns>
		public bool IsOpenStartupPrinterAddDialogCount()
		{
			// True when at least one StartupPrinterAddDialog is among the application's open
			// forms.
			return Application.OpenForms.OfType<StartupPrinterAddDialog>().Count() > 0;
		}

		/// <summary>
		/// サブスクリプション制限情報の更新ボタンのイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnClickSubscriptionUpdate(object sender, EventArgs e)
		{
			//用意された関数を実行
			RemotePrintLockManager.GetInsntance().WritePasskeyImmediate();

			//プリンター上の制限日表示
			SetSubscriptionStatusDisplay();
		}

		/// <summary>
		/// サブスクリプション制限情報の大枠を表示する
		/// </summary>
		private void SetSubscriptionStatusDisplay()
		{
			DateTime leatestSubscriptionExpireDate;
			// Picks one of three layouts from the latest subscription expiry. With no expiry, or
			// one equal to DateTime.MaxValue or MinValue, the label, buttons, menu items and limit
			// column are hidden. Otherwise the label and an 80-pixel column are shown, and the
			// buttons and menu items appear only when IsRegistryPrintLockV2StartPrinter returns
			// true.
			bool leatestSubscriptionExpireDateResult = RemotePrintLockManager.GetInsntance().GetLeatestSubscriptionExpire(out leatestSubscriptionExpireDate);

			if (leatestSubscriptionExpireDateResult)
			{
				if (leatestSubscriptionExpireDate == DateTime.MaxValue || leatestSubscriptionExpireDate == DateTime.MinValue)
				{
					this.printerSubscriptionExpireLabel.Visible = false;
					this.subscriptionUpdateButton.Visible = false;
					this.openManagementLinkageButton.Visible = false;
					// Width 0 hides the column but keeps its index, so rows still write their
					// limit into sub-item 5.
					listViewPrinterList.Columns[columnHeaderLimit.Index].Width = 0;
					listViewPrinterList.Columns[columnHeaderLimit.Index].Text = "";

					startSubscriptionSettingToolStripMenuItem.Visible = false;
					writePasskeyToolStripMenuItem.Visible = false;

				}
				else
				{
					if (RemotePrintLockManager.GetInsntance().IsRegistryPrintLockV2StartPrinter())
					{

						// A date equal to printForceLockKeyDateTime's date reads "Locked"; any
						// other expiry is formatted as yyyy/MM/dd.
						if (DateTime.Compare(leatestSubscriptionExpireDate.Date, RemotePrintLockManager.printForceLockKeyDateTime.Date) == 0)
						{
							this.printerSubscriptionExpireLabel.Text = string.Format(LocalizeResource.printerSubscriptionExpire, "Locked");
						}
						else
						{
							this.printerSubscriptionExpireLabel.Text = string.Format(LocalizeResource.printerSubscriptionExpire, leatestSubscriptionExpireDate.ToString("yyyy/MM/dd"));
						}

						this.printerSubscriptionExpireLabel.Visible = true;
						this.subscriptionUpdateButton.Visible = true;
						this.openManagementLinkageButton.Visible = true;
						listViewPrinterList.Columns[columnHeaderLimit.Index].Width = 80;
						listViewPrinterList.Columns[columnHeaderLimit.Index].Text = LocalizeResource.PasskeyExpire;

						startSubscriptionSettingToolStripMenuItem.Visible = true;
						writePasskeyToolStripMenuItem.Visible = true;

					}
					else
					{
						if (DateTime.Compare(leatestSubscriptionExpireDate.Date, RemotePrintLockManager.printForceLockKeyDateTime.Date) == 0)
						{
							this.printerSubscriptionExpireLabel.Text = string.Format(LocalizeResource.printerSubscriptionExpire, "Locked");
						}
						else
						{
							this.printerSubscriptionExpireLabel.Text = string.Format(LocalizeResource.printerSubscriptionExpire, leatestSubscriptionExpireDate.ToString("yyyy/MM/dd"));
						}

						this.printerSubscriptionExpireLabel.Visible = true;
						this.subscriptionUpdateButton.Visible = false;
						this.openManagementLinkageButton.Visible = false;
						listViewPrinterList.Columns[columnHeaderLimit.Index].Width = 80;
						listViewPrinterList.Columns[columnHeaderLimit.Index].Text = LocalizeResource.PasskeyExpire;

						startSubscriptionSettingToolStripMenuItem.Visible = false;
						writePasskeyToolStripMenuItem.Visible = false;
					}
				}
			}
			else
			{
				this.printerSubscriptionExpireLabel.Visible = false;
				this.subscriptionUpdateButton.Visible = false;
				this.openManagementLinkageButton.Visible = false;
				listViewPrinterList.Columns[columnHeaderLimit.Index].Width = 0;
				listViewPrinterList.Columns[columnHeaderLimit.Index].Text = "";

				startSubscriptionSettingToolStripMenuItem.Visible = false;
				writePasskeyToolStripMenuItem.Visible = false;
			}
		}

		/// <summary>
		///  設定メニューの「制限情報設定画面」を呼び出したときのイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnClickOpenStartSubscriptionSetting(object sender, EventArgs e)
		{
			// Does the same as the linkage button next to the expiry label.
			OpenPrintLink();
		}

		/// <summary>
		///  設定メニューの「鍵情報書き込み」を呼び出したときのイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnClickWritePasskey(object sender, EventArgs e)
		{
			// Opens WritePasskeyDialog modally; the list is not refreshed afterwards.
			var writePasskeyDialog = new WritePasskeyDialog();
			writePasskeyDialog.ShowDialog();
		}

		/// <summary>
		/// 設定メニューの「優先アップロード」を呼び出したときのイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnClickUploadPriority(object sender, EventArgs e)
		{
			var dialog = new UploadPrioritySettings();
			dialog.ShowDialog();

			// Only an OK result refreshes the rows, because the priority flags set their icons and
			// colours.
			if (dialog.DialogResult == DialogResult.OK)
			{
				//プリンター一覧の表示を更新
				StatusCheckTimer_Elapsed(null, null);
			}
		}

		private void openManagementLinkageButton_Click(object sender, EventArgs e)
		{
			OpenPrintLink();
		}

		private void OpenPrintLink()
		{
			string errorMessage;
			// If the organization is already linked, the message shows the returned text and the
			// button switches to the link image. Otherwise LinkManagementServiceDialog decides: OK
			// gives the link image, and any other result gives the caution image.
			if (RemotePrintLockManager.GetInsntance().GetLinkageOrganizationStatus(true, out errorMessage))
			{
				MessageBox.Show(string.Format(LocalizeResource.AlreadyLinkageOrganization, errorMessage));
				Bitmap link = new Bitmap(Path.Combine(PathDefine.Images, "link.png"));
				this.openManagementLinkageButton.BackgroundImage = link;
			}
			else
			{
				LinkManagementServiceDialog dialog = new LinkManagementServiceDialog(true);

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					//プリンターのステータス表示更新
					Bitmap link = new Bitmap(Path.Combine(PathDefine.Images, "link.png"));
					this.openManagementLinkageButton.BackgroundImage = link;
					
				}
				else
				{
					Bitmap linkError = new Bitmap(Path.Combine(PathDefine.Images, "link_caution.png"));
					this.openManagementLinkageButton.BackgroundImage = linkError;
				}
			}
		}

		private void SetOpenLinkageSetting()
		{
			//デバイス情報取得
			foreach (Device device in RegdDeviceInfo.Instance.GetDeviceRegisterList().Devices)
			{
				// Only the first device that supports the dashboard and is a subscription printer
				// by its address sets the button image, and then the loop stops. With no such
				// device, the image is left unchanged.
				if (device.IsSupportDashBoard && RemotePrintLockManager.GetInsntance().IsExistSubsriptionPrinter(device.Address))
				{
					string errorMessage;
					if (RemotePrintLockManager.GetInsntance().GetLinkageOrganizationStatus(false, out errorMessage))
					{
						Bitmap link = new Bitmap(Path.Combine(PathDefine.Images, "link.png"));
						this.openManagementLinkageButton.BackgroundImage = link;
					}
					else
					{
						Bitmap linkError = new Bitmap(Path.Combine(PathDefine.Images, "link_caution.png"));
						this.openManagementLinkageButton.BackgroundImage = linkError;
					}
					break;
				}
			}
		}


		/// <summary>
		///  設定メニューの「出力仕様」を呼び出したときのイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnOutputLocalDataSetting(object sender, EventArgs e)
		{
			// Modal settings dialog; nothing on this form is refreshed after it closes.
			var dialog = new OutputLocalDataSettingsDialog();
			dialog.ShowDialog();		
		}


		private void OnAppLinkageToolStripMenu(object sender, EventArgs e)
		{
			// Modal list of app linkages. Whether its menu item is visible is decided in
			// ReadRegisteredDevices.
			var dialog = new AppLinkageListDialog();
			dialog.ShowDialog();
		}

		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container, which holds contextMenuStrip1 and toolTip1, both
			// created with this.components in InitializeComponent.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: texts, sizes and positions come from the form's resources through
		/// ApplyResources. The six columns are added in the order CreateListViewItem fills
		/// sub-items. buttonView's Click goes to buttonCamera_Click, which opens device settings,
		/// and buttonCamera's Click goes to buttonCamera_ClickAsync. Load, FormClosing and
		/// FormClosed are wired at the end.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(PrinterManageDialog));
			this.labelPrinterList = new Label();
			this.listViewPrinterList = new ListView();
			this.columnHeaderIcon = new ColumnHeader();
			this.columnHeaderPrinterName = new ColumnHeader();
			this.columnHeaderModelName = new ColumnHeader();
			this.columnHeaderSerialNo = new ColumnHeader();
			this.columnHeaderIPAddress = new ColumnHeader();
			this.columnHeaderLimit = new ColumnHeader();
			this.contextMenuStrip1 = new ContextMenuStrip(this.components);
			this.copyCToolStripMenuItem = new ToolStripMenuItem();
			this.pasteVToolStripMenuItem = new ToolStripMenuItem();
			this.buttonAdd = new Button();
			this.buttonDel = new Button();
			this.buttonView = new Button();
			this.buttonClose = new Button();
			this.menuStrip = new CustomToolStrip();
			this.settingToolStripMenuItem = new ToolStripMenuItem();
			this.cloudSettingToolStripMenuItem = new ToolStripMenuItem();
			this.preferencesToolStripMenuItem = new ToolStripMenuItem();
			this.startSubscriptionSettingToolStripMenuItem = new ToolStripMenuItem();
			this.writePasskeyToolStripMenuItem = new ToolStripMenuItem();
			this.uploadPriorityToolStripMenuItem = new ToolStripMenuItem();
			this.outputLocalDataToolStripMenuItem = new ToolStripMenuItem();
			this.appLinkageToolStripMenuItem = new ToolStripMenuItem();
			this.helpHToolStripMenuItem = new ToolStripMenuItem();
			this.onlineManualToolStripMenuItem = new ToolStripMenuItem();
			this.consentFormToolStripMenuItem = new ToolStripMenuItem();
			this.checkNewVerToolStripMenuItem = new ToolStripMenuItem();
			this.aboutAToolStripMenuItem = new ToolStripMenuItem();
			this.gbDashBoardStatus = new GroupBox();
			this.flowLayoutPanel_ErrorBtn = new FlowLayoutPanel();
			this.btnImgAuthError = new Button();
			this.btnImgInternetOff = new Button();
			this.lblOrganization = new Label();
			this.lblUpdateStatus = new Label();
			this.lblSignInStatus = new Label();
			this.btnReload = new Button();
			this.linkSignInStatus = new LinkLabel();
			this.lblLastUploadDate = new Label();
			this.toolTip1 = new ToolTip(this.components);
			this.linklblOpenRALTENIA = new LinkLabel();
			this.printerSubscriptionExpireLabel = new Label();
			this.subscriptionUpdateButton = new Button();
			this.openManagementLinkageButton = new Button();
			this.buttonCamera = new Button();
			this.contextMenuStrip1.SuspendLayout();
			this.menuStrip.SuspendLayout();
			this.gbDashBoardStatus.SuspendLayout();
			this.flowLayoutPanel_ErrorBtn.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelPrinterList
			// 
			resources.ApplyResources(this.labelPrinterList, "labelPrinterList");
			this.labelPrinterList.Name = "labelPrinterList";
			// 
			// listViewPrinterList
			// 
			this.listViewPrinterList.Columns.AddRange(new ColumnHeader[] {
				this.columnHeaderIcon,
				this.columnHeaderPrinterName,
				this.columnHeaderModelName,
				this.columnHeaderSerialNo,
				this.columnHeaderIPAddress,
				this.columnHeaderLimit});
			this.listViewPrinterList.FullRowSelect = true;
			this.listViewPrinterList.HideSelection = false;
			resources.ApplyResources(this.listViewPrinterList, "listViewPrinterList");
			this.listViewPrinterList.Name = "listViewPrinterList";
			this.listViewPrinterList.ShowItemToolTips = true;
			this.listViewPrinterList.UseCompatibleStateImageBehavior = false;
			this.listViewPrinterList.View = View.Details;
			this.listViewPrinterList.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.listViewPrinterList_ItemSelectionChanged);
			this.listViewPrinterList.KeyDown += new KeyEventHandler(this.listViewPrinterList_KeyDown);
			this.listViewPrinterList.MouseClick += new MouseEventHandler(this.listViewPrinterList_MouseClick);
			this.listViewPrinterList.MouseDoubleClick += new MouseEventHandler(this.listViewPrinterList_MouseDoubleClick);
			// 
			// columnHeaderIcon
			// 
			resources.ApplyResources(this.columnHeaderIcon, "columnHeaderIcon");
			// 
			// columnHeaderPrinterName
			// 
			resources.ApplyResources(this.columnHeaderPrinterName, "columnHeaderPrinterName");
			// 
			// columnHeaderModelName
			// 
			resources.ApplyResources(this.columnHeaderModelName, "columnHeaderModelName");
			// 
			// columnHeaderSerialNo
			// 
			resources.ApplyResources(this.columnHeaderSerialNo, "columnHeaderSerialNo");
			// 
			// columnHeaderIPAddress
			// 
			resources.ApplyResources(this.columnHeaderIPAddress, "columnHeaderIPAddress");
			// 
			// columnHeaderLimit
			// 
			resources.ApplyResources(this.columnHeaderLimit, "columnHeaderLimit");
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.ImageScalingSize = new Size(24, 24);
			this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
				this.copyCToolStripMenuItem,
				this.pasteVToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
			// 
			// copyCToolStripMenuItem
			// 
			this.copyCToolStripMenuItem.Name = "copyCToolStripMenuItem";
			resources.ApplyResources(this.copyCToolStripMenuItem, "copyCToolStripMenuItem");
			this.copyCToolStripMenuItem.Click += new EventHandler(this.copyCToolStripMenuItem_Click);
			// 
			// pasteVToolStripMenuItem
			// 
			this.pasteVToolStripMenuItem.Name = "pasteVToolStripMenuItem";
			resources.ApplyResources(this.pasteVToolStripMenuItem, "pasteVToolStripMenuItem");
			this.pasteVToolStripMenuItem.Click += new EventHandler(this.pasteVToolStripMenuItem_Click);
			// 
			// buttonAdd
			// 
			this.buttonAdd.BackColor = SystemColors.Control;
			resources.ApplyResources(this.buttonAdd, "buttonAdd");
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.UseVisualStyleBackColor = false;
			this.buttonAdd.Click += new EventHandler(this.btnAdd_Click);
			// 
			// buttonDel
			// 
			this.buttonDel.BackColor = SystemColors.Control;
			resources.ApplyResources(this.buttonDel, "buttonDel");
			this.buttonDel.Name = "buttonDel";
			this.buttonDel.UseVisualStyleBackColor = false;
			this.buttonDel.Click += new EventHandler(this.btnDel_Click);
			// 
			// buttonView
			// 
			this.buttonView.BackColor = SystemColors.Control;
			resources.ApplyResources(this.buttonView, "buttonView");
			this.buttonView.Name = "buttonView";
			this.buttonView.UseVisualStyleBackColor = false;
			this.buttonView.Click += new EventHandler(this.buttonCamera_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.BackColor = SystemColors.Control;
			this.buttonClose.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.UseVisualStyleBackColor = false;
			this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
			// 
			// menuStrip
			// 
			this.menuStrip.BackColor = SystemColors.ControlDarkDark;
			this.menuStrip.ImageScalingSize = new Size(24, 24);
			this.menuStrip.Items.AddRange(new ToolStripItem[] {
				this.settingToolStripMenuItem,
				this.helpHToolStripMenuItem});
			resources.ApplyResources(this.menuStrip, "menuStrip");
			this.menuStrip.Name = "menuStrip";
			// 
			// settingToolStripMenuItem
			// 
			this.settingToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.cloudSettingToolStripMenuItem,
				this.preferencesToolStripMenuItem,
				this.startSubscriptionSettingToolStripMenuItem,
				this.writePasskeyToolStripMenuItem,
				this.uploadPriorityToolStripMenuItem,
				this.outputLocalDataToolStripMenuItem,
				this.appLinkageToolStripMenuItem});
			this.settingToolStripMenuItem.ForeColor = SystemColors.ButtonHighlight;
			this.settingToolStripMenuItem.Name = "settingToolStripMenuItem";
			resources.ApplyResources(this.settingToolStripMenuItem, "settingToolStripMenuItem");
			// 
			// cloudSettingToolStripMenuItem
			// 
			this.cloudSettingToolStripMenuItem.BackColor = SystemColors.ControlDarkDark;
			this.cloudSettingToolStripMenuItem.ForeColor = SystemColors.ButtonHighlight;
			this.cloudSettingToolStripMenuItem.Name = "cloudSettingToolStripMenuItem";
			resources.ApplyResources(this.cloudSettingToolStripMenuItem, "cloudSettingToolStripMenuItem");
			this.cloudSettingToolStripMenuItem.Click += new EventHandler(this.uploadCloudSettingToolStripMenuItem_Click);
			// 
			// preferencesToolStripMenuItem
			// 
			this.preferencesToolStripMenuItem.BackColor = SystemColors.ControlDarkDark;
			this.preferencesToolStripMenuItem.ForeColor = SystemColors.ButtonHighlight;
			this.preferencesToolStripMenuItem.Name = "preferencesToolStripMenuItem";
			resources.ApplyResources(this.preferencesToolStripMenuItem, "preferencesToolStripMenuItem");
			this.preferencesToolStripMenuItem.Click += new EventHandler(this.preferencesToolStripMenuItem_Click);
			// 
			// startSubscriptionSettingToolStripMenuItem
			// 
			this.startSubscriptionSettingToolStripMenuItem.BackColor = SystemColors.ControlDarkDark;
			this.startSubscriptionSettingToolStripMenuItem.ForeColor = SystemColors.ButtonHighlight;
			this.startSubscriptionSettingToolStripMenuItem.Name = "startSubscriptionSettingToolStripMenuItem";
			resources.ApplyResources(this.startSubscriptionSettingToolStripMenuItem, "startSubscriptionSettingToolStripMenuItem");
			this.startSubscriptionSettingToolStripMenuItem.Click += new EventHandler(this.OnClickOpenStartSubscriptionSetting);
			// 
			// writePasskeyToolStripMenuItem
			// 
			this.writePasskeyToolStripMenuItem.BackColor = SystemColors.ControlDarkDark;
			this.writePasskeyToolStripMenuItem.ForeColor = SystemColors.ButtonHighlight;
			this.writePasskeyToolStripMenuItem.Name = "writePasskeyToolStripMenuItem";
			resources.ApplyResources(this.writePasskeyToolStripMenuItem, "writePasskeyToolStripMenuItem");
			this.writePasskeyToolStripMenuItem.Click += new EventHandler(this.OnClickWritePasskey);
			// 
			// uploadPriorityToolStripMenuItem
			// 
			this.uploadPriorityToolStripMenuItem.BackColor = SystemColors.ControlDarkDark;
			this.uploadPriorityToolStripMenuItem.ForeColor = SystemColors.ButtonHighlight;
			this.uploadPriorityToolStripMenuItem.Name = "uploadPriorityToolStripMenuItem";
			resources.ApplyResources(this.uploadPriorityToolStripMenuItem, "uploadPriorityToolStripMenuItem");
			this.uploadPriorityToolStripMenuItem.Click += new EventHandler(this.OnClickUploadPriority);
			// 
			// outputLocalDataToolStripMenuItem
			// 
			this.outputLocalDataToolStripMenuItem.BackColor = SystemColors.ControlDarkDark;
			this.outputLocalDataToolStripMenuItem.ForeColor = SystemColors.ButtonHighlight;
			this.outputLocalDataToolStripMenuItem.Name = "outputLocalDataToolStripMenuItem";
			resources.ApplyResources(this.outputLocalDataToolStripMenuItem, "outputLocalDataToolStripMenuItem");
			this.outputLocalDataToolStripMenuItem.Click += new EventHandler(this.OnOutputLocalDataSetting);
			// 
			// appLinkageToolStripMenuItem
			// 
			this.appLinkageToolStripMenuItem.BackColor = SystemColors.ControlDarkDark;
			this.appLinkageToolStripMenuItem.ForeColor = SystemColors.ButtonHighlight;
			this.appLinkageToolStripMenuItem.Name = "appLinkageToolStripMenuItem";
			resources.ApplyResources(this.appLinkageToolStripMenuItem, "appLinkageToolStripMenuItem");
			this.appLinkageToolStripMenuItem.Click += new EventHandler(this.OnAppLinkageToolStripMenu);
			// 
			// helpHToolStripMenuItem
			// 
			this.helpHToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.onlineManualToolStripMenuItem,
				this.consentFormToolStripMenuItem,
				this.checkNewVerToolStripMenuItem,
				this.aboutAToolStripMenuItem});
			this.helpHToolStripMenuItem.ForeColor = SystemColors.ButtonHighlight;
			this.helpHToolStripMenuItem.Name = "helpHToolStripMenuItem";
			resources.ApplyResources(this.helpHToolStripMenuItem, "helpHToolStripMenuItem");
			// 
			// onlineManualToolStripMenuItem
			// 
			this.onlineManualToolStripMenuItem.BackColor = SystemColors.ControlDarkDark;
			this.onlineManualToolStripMenuItem.ForeColor = SystemColors.ButtonHighlight;
			this.onlineManualToolStripMenuItem.Name = "onlineManualToolStripMenuItem";
			resources.ApplyResources(this.onlineManualToolStripMenuItem, "onlineManualToolStripMenuItem");
			this.onlineManualToolStripMenuItem.Click += new EventHandler(this.onlineManualToolStripMenuItem_Click);
			// 
			// consentFormToolStripMenuItem
			// 
			this.consentFormToolStripMenuItem.BackColor = SystemColors.ControlDarkDark;
			this.consentFormToolStripMenuItem.ForeColor = SystemColors.ButtonHighlight;
			this.consentFormToolStripMenuItem.Name = "consentFormToolStripMenuItem";
			resources.ApplyResources(this.consentFormToolStripMenuItem, "consentFormToolStripMenuItem");
			this.consentFormToolStripMenuItem.Click += new EventHandler(this.linkTermsOfServiceReadMore_LinkClicked);
			// 
			// checkNewVerToolStripMenuItem
			// 
			this.checkNewVerToolStripMenuItem.BackColor = SystemColors.ControlDarkDark;
			this.checkNewVerToolStripMenuItem.ForeColor = SystemColors.ButtonHighlight;
			this.checkNewVerToolStripMenuItem.Name = "checkNewVerToolStripMenuItem";
			resources.ApplyResources(this.checkNewVerToolStripMenuItem, "checkNewVerToolStripMenuItem");
			this.checkNewVerToolStripMenuItem.Click += new EventHandler(this.OnCheckNewVersioinClicked);
			// 
			// aboutAToolStripMenuItem
			// 
			this.aboutAToolStripMenuItem.BackColor = SystemColors.ControlDarkDark;
			this.aboutAToolStripMenuItem.ForeColor = SystemColors.ButtonHighlight;
			this.aboutAToolStripMenuItem.Name = "aboutAToolStripMenuItem";
			resources.ApplyResources(this.aboutAToolStripMenuItem, "aboutAToolStripMenuItem");
			this.aboutAToolStripMenuItem.Click += new EventHandler(this.ShowAboutDialog);
			// 
			// gbDashBoardStatus
			// 
			this.gbDashBoardStatus.Controls.Add(this.flowLayoutPanel_ErrorBtn);
			this.gbDashBoardStatus.Controls.Add(this.lblOrganization);
			this.gbDashBoardStatus.Controls.Add(this.lblUpdateStatus);
			this.gbDashBoardStatus.Controls.Add(this.lblSignInStatus);
			this.gbDashBoardStatus.Controls.Add(this.btnReload);
			this.gbDashBoardStatus.Controls.Add(this.linkSignInStatus);
			this.gbDashBoardStatus.Controls.Add(this.lblLastUploadDate);
			resources.ApplyResources(this.gbDashBoardStatus, "gbDashBoardStatus");
			this.gbDashBoardStatus.Name = "gbDashBoardStatus";
			this.gbDashBoardStatus.TabStop = false;
			// 
			// flowLayoutPanel_ErrorBtn
			// 
			this.flowLayoutPanel_ErrorBtn.Controls.Add(this.btnImgAuthError);
			this.flowLayoutPanel_ErrorBtn.Controls.Add(this.btnImgInternetOff);
			resources.ApplyResources(this.flowLayoutPanel_ErrorBtn, "flowLayoutPanel_ErrorBtn");
			this.flowLayoutPanel_ErrorBtn.Name = "flowLayoutPanel_ErrorBtn";
			// 
			// btnImgAuthError
			// 
			this.btnImgAuthError.BackColor = SystemColors.ButtonHighlight;
			resources.ApplyResources(this.btnImgAuthError, "btnImgAuthError");
			this.btnImgAuthError.ForeColor = SystemColors.ButtonHighlight;
			this.btnImgAuthError.Name = "btnImgAuthError";
			this.btnImgAuthError.UseVisualStyleBackColor = false;
			// 
			// btnImgInternetOff
			// 
			this.btnImgInternetOff.BackColor = SystemColors.ButtonHighlight;
			resources.ApplyResources(this.btnImgInternetOff, "btnImgInternetOff");
			this.btnImgInternetOff.ForeColor = SystemColors.ButtonHighlight;
			this.btnImgInternetOff.Name = "btnImgInternetOff";
			this.btnImgInternetOff.UseVisualStyleBackColor = false;
			// 
			// lblOrganization
			// 
			resources.ApplyResources(this.lblOrganization, "lblOrganization");
			this.lblOrganization.Name = "lblOrganization";
			// 
			// lblUpdateStatus
			// 
			resources.ApplyResources(this.lblUpdateStatus, "lblUpdateStatus");
			this.lblUpdateStatus.Name = "lblUpdateStatus";
			// 
			// lblSignInStatus
			// 
			resources.ApplyResources(this.lblSignInStatus, "lblSignInStatus");
			this.lblSignInStatus.Name = "lblSignInStatus";
			// 
			// btnReload
			// 
			this.btnReload.BackColor = SystemColors.ButtonHighlight;
			resources.ApplyResources(this.btnReload, "btnReload");
			this.btnReload.FlatAppearance.BorderSize = 0;
			this.btnReload.Name = "btnReload";
			this.btnReload.UseVisualStyleBackColor = false;
			this.btnReload.Click += new EventHandler(this.btnReload_Click);
			// 
			// linkSignInStatus
			// 
			resources.ApplyResources(this.linkSignInStatus, "linkSignInStatus");
			this.linkSignInStatus.Name = "linkSignInStatus";
			this.linkSignInStatus.TabStop = true;
			this.linkSignInStatus.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linklblSignInStatus_LinkClicked);
			// 
			// lblLastUploadDate
			// 
			resources.ApplyResources(this.lblLastUploadDate, "lblLastUploadDate");
			this.lblLastUploadDate.Name = "lblLastUploadDate";
			// 
			// linklblOpenRALTENIA
			// 
			resources.ApplyResources(this.linklblOpenRALTENIA, "linklblOpenRALTENIA");
			this.linklblOpenRALTENIA.Name = "linklblOpenRALTENIA";
			this.linklblOpenRALTENIA.TabStop = true;
			this.linklblOpenRALTENIA.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linklblOpenRALTENIA_LinkClicked);
			// 
			// printerSubscriptionExpireLabel
			// 
			resources.ApplyResources(this.printerSubscriptionExpireLabel, "printerSubscriptionExpireLabel");
			this.printerSubscriptionExpireLabel.Name = "printerSubscriptionExpireLabel";
			// 
			// subscriptionUpdateButton
			// 
			resources.ApplyResources(this.subscriptionUpdateButton, "subscriptionUpdateButton");
			this.subscriptionUpdateButton.BackColor = SystemColors.ButtonHighlight;
			this.subscriptionUpdateButton.ForeColor = SystemColors.ButtonHighlight;
			this.subscriptionUpdateButton.Name = "subscriptionUpdateButton";
			this.subscriptionUpdateButton.UseVisualStyleBackColor = false;
			this.subscriptionUpdateButton.Click += new EventHandler(this.OnClickSubscriptionUpdate);
			// 
			// openManagementLinkageButton
			// 
			resources.ApplyResources(this.openManagementLinkageButton, "openManagementLinkageButton");
			this.openManagementLinkageButton.BackColor = SystemColors.ButtonHighlight;
			this.openManagementLinkageButton.ForeColor = SystemColors.ButtonHighlight;
			this.openManagementLinkageButton.Name = "openManagementLinkageButton";
			this.openManagementLinkageButton.UseVisualStyleBackColor = false;
			this.openManagementLinkageButton.Click += new EventHandler(this.openManagementLinkageButton_Click);
			// 
			// buttonCamera
			// 
			this.buttonCamera.BackColor = SystemColors.Control;
			resources.ApplyResources(this.buttonCamera, "buttonCamera");
			this.buttonCamera.Name = "buttonCamera";
			this.buttonCamera.UseVisualStyleBackColor = false;
			this.buttonCamera.Click += new EventHandler(this.buttonCamera_ClickAsync);
			// 
			// PrinterManageDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = SystemColors.ControlLightLight;
			this.Controls.Add(this.buttonCamera);
			this.Controls.Add(this.openManagementLinkageButton);
			this.Controls.Add(this.subscriptionUpdateButton);
			this.Controls.Add(this.printerSubscriptionExpireLabel);
			this.Controls.Add(this.linklblOpenRALTENIA);
			this.Controls.Add(this.gbDashBoardStatus);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.buttonView);
			this.Controls.Add(this.buttonDel);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.listViewPrinterList);
			this.Controls.Add(this.labelPrinterList);
			this.Controls.Add(this.menuStrip);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MainMenuStrip = this.menuStrip;
			this.MaximizeBox = false;
			this.Name = "PrinterManageDialog";
			this.FormClosing += new FormClosingEventHandler(this.PrinterManageDialog_FormClosing);
			this.FormClosed += new FormClosedEventHandler(this.PrinterManageDialog_FormClosed);
			this.Load += new EventHandler(this.PrinterManageDialog_Load);
			this.contextMenuStrip1.ResumeLayout(false);
			this.menuStrip.ResumeLayout(false);
			this.menuStrip.PerformLayout();
			this.gbDashBoardStatus.ResumeLayout(false);
			this.gbDashBoardStatus.PerformLayout();
			this.flowLayoutPanel_ErrorBtn.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
