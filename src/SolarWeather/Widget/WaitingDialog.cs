/*
 * Dialog showing a centered message and a cancel button. It attaches no handler to the button;
 * getCancelBtn hands the button out, so the caller decides what cancel does, including whether the
 * dialog is hidden.
 */
using Sce.PlayStation.HighLevel.UI;

namespace SolarWeather
{
	public class WaitingDialog : Dialog
	{
		private Label Label_msg;
		private Button Button_cancel;

		public WaitingDialog()
		{
			Label_msg = new Label();
			Label_msg.Name = "Label_msg";
			Label_msg.SetPosition(20, 20);
			Label_msg.SetSize(360, 40);
			Label_msg.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			Label_msg.HorizontalAlignment = HorizontalAlignment.Center;
			this.AddChildLast(Label_msg);

			Button_cancel = new Button();
			Button_cancel.Name = "Button_cancel";
			Button_cancel.SetPosition(130, 80);
			Button_cancel.SetSize(140, 50);
			Button_cancel.Text = UIStringTable.Get(UIStringID.ID_CANCEL);
			this.AddChildLast(Button_cancel);
		}

		public void setMsg(string msg)
		{
			Label_msg.Text = msg;
		}

		public Button getCancelBtn()
		{
			return Button_cancel;
		}
	}
}
