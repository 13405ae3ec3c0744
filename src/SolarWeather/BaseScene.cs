/*
 * Base scene that gives derived scenes a toast and a cancelable waiting dialog, with their display
 * changes made in OnUpdate. showToast only flags the toast for the next update, and
 * hideWaitingDialog starts a countdown that elapsed time drains.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.HighLevel.UI;

using library_SharePreferences;

namespace SolarWeather
{
	public class BaseScene : Sce.PlayStation.HighLevel.UI.Scene
	{
		protected NetworkUtil networkUtil;
		private bool needShowToast = false;
		private Toast toast;
		private WaitingDialog waitingDialog;
		
		public BaseScene ()
		{
			networkUtil = NetworkUtil.getInstance();
			toast = new Toast();
			waitingDialog = new WaitingDialog();
			// Cancel hides the dialog at once and aborts the request on the shared NetworkUtil.
			waitingDialog.getCancelBtn().ButtonAction += (object sender, TouchEventArgs e) => {
				waitingDialog.Hide();
				networkUtil.cancelHttp();
			};
		}
		protected void showToast(string text)
		{
			toast.setText(text);
			needShowToast = true;
		}
		protected void showWaitingDialog(string msg = "")
		{
			waitingDialog.setMsg(msg);
			waitingDialog.Show();
		}
		protected void hideWaitingDialog()
		{
			hideWaitingDialog(1000.0f);
		}
		protected bool needHideWaitDlg = false;
		private float hideWaitDlgDelay = 1000.0f; 
		protected void hideWaitingDialog(float delay)
		{
			needHideWaitDlg = true;
			// A repeat call restarts the countdown.
			hideWaitDlgDelay = delay;
		}
		protected void showWaitDialog(string msg = "")
		{
			showWaitingDialog(msg);
		}
		protected void hideWaitDialog()
		{
			hideWaitingDialog();
		}
		protected override void OnUpdate (float elapsedTime)
		{
			base.OnUpdate (elapsedTime);
			if (needHideWaitDlg)
			{
				// Example: a 1000 delay at 16 per update is 8 after 62 updates and -8 on the 63rd,
				// which hides it.
				hideWaitDlgDelay -= elapsedTime;
				if (hideWaitDlgDelay < 0.0f)
				{
					waitingDialog.Hide();
					needHideWaitDlg = false;
				}
			}
			
			if (needShowToast)
			{
				needShowToast = false;
				toast.Show();
			}
		}
	}
}
