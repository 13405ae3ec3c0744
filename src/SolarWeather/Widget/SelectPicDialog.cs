/*
 * Dialog with a title and three buttons. The camera and album buttons hide the dialog, then ask
 * the SettingScene given to setSelectPicScene to fetch a photo; cancel only hides it.
 * setSelectPicScene must be called before the camera or album button is pressed, because the
 * handlers read selectPicScene only when they run.
 */
using Sce.PlayStation.HighLevel.UI;

namespace SolarWeather
{
	// Asks where the custom wallpaper comes from: the camera or the album.
	public class SelectPicDialog : Dialog
	{
		private Label Label_title;
		private Button Button_camera;
		private Button Button_album;
		private Button Button_cancel;

		/// <summary>
		/// Read at press time rather than at construction, so the scene can be set after the dialog
		/// is built. If it is still null, the camera and album handlers throw.
		/// </summary>
		private SettingScene selectPicScene;

		public SelectPicDialog()
		{
			Label_title = new Label();
			Label_title.Name = "Label_title";
			Label_title.SetPosition(20, 20);
			Label_title.SetSize(360, 40);
			Label_title.Font = new UIFont(FontAlias.System, 25, FontStyle.Bold);
			Label_title.Text = UIStringTable.Get(UIStringID.ID_INSERT_PICTURE);
			this.AddChildLast(Label_title);

			Button_camera = new Button();
			Button_camera.Name = "Button_camera";
			Button_camera.SetPosition(20, 80);
			Button_camera.SetSize(360, 50);
			Button_camera.Text = UIStringTable.Get(UIStringID.ID_CAMERA);
			this.AddChildLast(Button_camera);

			Button_album = new Button();
			Button_album.Name = "Button_album";
			Button_album.SetPosition(20, 140);
			Button_album.SetSize(360, 50);
			Button_album.Text = UIStringTable.Get(UIStringID.ID_ALBUM);
			this.AddChildLast(Button_album);

			Button_cancel = new Button();
			Button_cancel.Name = "Button_cancel";
			Button_cancel.SetPosition(20, 200);
			Button_cancel.SetSize(360, 50);
			Button_cancel.Text = UIStringTable.Get(UIStringID.ID_CANCEL);
			this.AddChildLast(Button_cancel);

			Button_camera.ButtonAction += (sender, e) =>
			{
				// Hide runs before the scene call, so the dialog is already closed while the
				// picker runs.
				Hide();
				selectPicScene.addPhotoFromCamera();
			};
			Button_album.ButtonAction += (sender, e) =>
			{
				Hide();
				selectPicScene.addPhotoFromPhotoAlbum();
			};
			Button_cancel.ButtonAction += (sender, e) =>
			{
				Hide();
			};
		}

		public void setSelectPicScene(SettingScene scene)
		{
			selectPicScene = scene;
		}
	}
}
