/*
 * Dialog with one centered white label that hides itself once the elapsed times summed in OnUpdate
 * pass SHOW_TIME.
 */
using Sce.PlayStation.HighLevel.UI;

namespace SolarWeather
{
	// Shows its text about two seconds, then hides itself.
	public class Toast : Dialog
	{
		private const float SHOW_TIME = 2000.0f;

		private Label Label_toast;
		private float shownTime = 0.0f;

		public Toast()
		{
			Label_toast = new Label();
			Label_toast.Name = "Label_toast";
			Label_toast.SetPosition(0, 0);
			Label_toast.SetSize(600, 60);
			Label_toast.TextColor = new UIColor(1f, 1f, 1f, 1f);
			Label_toast.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			Label_toast.HorizontalAlignment = HorizontalAlignment.Center;
			this.AddChildLast(Label_toast);
		}

		public void setText(string text)
		{
			Label_toast.Text = text;
		}

		/// <summary>
		/// Show resets the counter, so a second Show restarts the full span. Because new hides
		/// Dialog.Show, the reset happens only when the call goes through a Toast reference;
		/// through a Dialog reference the old count is kept.
		/// </summary>
		public new void Show()
		{
			shownTime = 0.0f;
			base.Show();
		}

		protected override void OnUpdate(float elapsedTime)
		{
			base.OnUpdate(elapsedTime);
			shownTime += elapsedTime;
			if (shownTime > SHOW_TIME)
			{
				Hide();
			}
		}
	}
}
