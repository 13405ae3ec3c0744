/*
 * Drives a settings screen where the user picks a wallpaper from a scrolling grid or imports one
 * from the camera or photo album, toggles 12 or 24 hour time, and opens feedback. The constructor
 * builds and lays out the widgets first, then loads saved settings and the wallpaper list, then
 * wires touch handlers, because each step reads widgets the one before created. The selected grid
 * index, the background path and the background image stay in step through the CurrSelectIndex and
 * MainBgPath setters. Imports run in stages: OnUpdate polls the static dialogs each frame, a probe
 * load checks the picture, a worker thread copies it, and a volatile state flag hands the copied
 * path back to OnUpdate on the UI thread.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Device;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Input;

namespace SolarWeather
{
	public class SettingScene : BaseScene
	{
		ImageBox ImageBox_background;
		Button Button_back;
		Panel Panel_wallpaper;
		ImageBox ImageBox_1;
		Label Label_wallpaper;
		Panel Panel_hour;
		ImageBox ImageBox_2;
		Label Label_hour;
		CheckBox CheckBox_hour;
		Panel Panel_feedback;
		ImageBox ImageBox_3;
		Label Label_feedback;
		GridListPanel GridListPanel_wallpaper;
		Panel Panel_custom_wallpaper;
		ImageBox ImageBox_4;
		Label Label_custom_wallpaper;
		
		/// <summary>
		/// Records the orientation most recently applied by SetWidgetLayout.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;
		
		/// <summary>
		/// Created on first touch of the custom wallpaper label and reused for every later touch.
		/// </summary>
		private SelectPicDialog selectPicDlg = null;
		
		/// <summary>
		/// Builds the screen in the landscape layout; any orientation other than Vertical takes the
		/// same branch in SetWidgetLayout.
		/// </summary>
		private void InitializeWidget()
		{
			InitializeWidget(LayoutOrientation.Horizontal);
		}
		
		private void InitializeWidget(LayoutOrientation orientation)
		{
			ImageBox_background = new ImageBox();
			ImageBox_background.Name = "ImageBox_background";
			Button_back = new Button();
			Button_back.Name = "Button_back";
			Panel_wallpaper = new Panel();
			Panel_wallpaper.Name = "Panel_wallpaper";
			ImageBox_1 = new ImageBox();
			ImageBox_1.Name = "ImageBox_1";
			Label_wallpaper = new Label();
			Label_wallpaper.Name = "Label_wallpaper";
			Panel_hour = new Panel();
			Panel_hour.Name = "Panel_hour";
			ImageBox_2 = new ImageBox();
			ImageBox_2.Name = "ImageBox_2";
			Label_hour = new Label();
			Label_hour.Name = "Label_hour";
			CheckBox_hour = new CheckBox();
			CheckBox_hour.Name = "CheckBox_hour";
			Panel_feedback = new Panel();
			Panel_feedback.Name = "Panel_feedback";
			ImageBox_3 = new ImageBox();
			ImageBox_3.Name = "ImageBox_3";
			Label_feedback = new Label();
			Label_feedback.Name = "Label_feedback";
			GridListPanel_wallpaper = new GridListPanel(GridListScrollOrientation.Horizontal);
			GridListPanel_wallpaper.Name = "GridListPanel_wallpaper";
			Panel_custom_wallpaper = new Panel();
			Panel_custom_wallpaper.Name = "Panel_custom_wallpaper";
			ImageBox_4 = new ImageBox();
			ImageBox_4.Name = "ImageBox_4";
			Label_custom_wallpaper = new Label();
			Label_custom_wallpaper.Name = "Label_custom_wallpaper";
			
			// SettingScene
			this.RootWidget.AddChildLast(ImageBox_background);
			this.RootWidget.AddChildLast(Button_back);
			this.RootWidget.AddChildLast(Panel_wallpaper);
			this.RootWidget.AddChildLast(Panel_hour);
			this.RootWidget.AddChildLast(Panel_feedback);
			this.RootWidget.AddChildLast(GridListPanel_wallpaper);
			this.RootWidget.AddChildLast(Panel_custom_wallpaper);
			
			// ImageBox_background
			ImageBox_background.Image = new ImageAsset("/Application/assets/main_page_background.jpg");
			
			// Button_back
			Button_back.TextColor = new UIColor(0.0f, 0.0f, 0.0f, 1.0f);
			Button_back.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			Button_back.Style = ButtonStyle.Custom;
			Button_back.CustomImage = new CustomButtonImageSettings(){
				BackgroundNormalImage = new ImageAsset("/Application/assets/weather_btn_back_normal.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/weather_btn_back_pressed.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0)
			};
			
			// Panel_wallpaper
			Panel_wallpaper.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0.0f);
			Panel_wallpaper.Clip = true;
			Panel_wallpaper.AddChildLast(ImageBox_1);
			Panel_wallpaper.AddChildLast(Label_wallpaper);
			
			// ImageBox_1
			ImageBox_1.Image = new ImageAsset("/Application/assets/setting_list_up_bg.png");
			
			// Label_wallpaper
			Label_wallpaper.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			Label_wallpaper.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			Label_wallpaper.LineBreak = LineBreak.Character;
			
			// Panel_hour
			Panel_hour.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0.0f);
			Panel_hour.Clip = true;
			Panel_hour.AddChildLast(ImageBox_2);
			Panel_hour.AddChildLast(Label_hour);
			Panel_hour.AddChildLast(CheckBox_hour);
			
			// ImageBox_2
			ImageBox_2.Image = new ImageAsset("/Application/assets/setting_list_mid_bg_2.png");
			
			// Label_hour
			Label_hour.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			Label_hour.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			Label_hour.LineBreak = LineBreak.Character;
			
			// Panel_feedback
			Panel_feedback.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0.0f);
			Panel_feedback.Clip = true;
			Panel_feedback.AddChildLast(ImageBox_3);
			Panel_feedback.AddChildLast(Label_feedback);
			
			// ImageBox_3
			ImageBox_3.Image = new ImageAsset("/Application/assets/setting_list_down_bg.png");
			
			// Label_feedback
			Label_feedback.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			Label_feedback.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			Label_feedback.LineBreak = LineBreak.Character;
			
			// GridListPanel_wallpaper
			GridListPanel_wallpaper.ScrollBarVisibility = ScrollBarVisibility.ScrollingVisible;
			// Each grid cell is created as a WallpaperListPanelItem; WallpaperGridItemUpdater
			// relies on that type when it fills a cell.
			GridListPanel_wallpaper.SetListItemCreator(WallpaperListPanelItem.Creator);
			
			// Panel_custom_wallpaper
			Panel_custom_wallpaper.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0.0f);
			Panel_custom_wallpaper.Clip = true;
			Panel_custom_wallpaper.AddChildLast(ImageBox_4);
			Panel_custom_wallpaper.AddChildLast(Label_custom_wallpaper);
			
			// ImageBox_4
			ImageBox_4.Image = new ImageAsset("/Application/assets/setting_list_mid_bg.png");
			
			// Label_custom_wallpaper
			Label_custom_wallpaper.TextColor = new UIColor(1.0f, 1.0f, 1.0f, 1.0f);
			Label_custom_wallpaper.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			Label_custom_wallpaper.LineBreak = LineBreak.Character;
			
			// Positions are applied only after every widget exists and is parented, because the
			// layout sets sizes on children inside the panels.
			SetWidgetLayout(orientation);
			
			// Fills the three fixed labels; the hour label is filled in init instead, because its
			// text needs the saved 12 or 24 value.
			UpdateLanguage();
		}
		
		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			switch (orientation)
			{
				// Portrait design size of 544 by 960; only LayoutOrientation.Vertical reaches this
				// branch.
				case LayoutOrientation.Vertical:
					this.DesignWidth = 544;
					this.DesignHeight = 960;
					
					ImageBox_background.SetPosition(293, 184);
					ImageBox_background.SetSize(200, 200);
					ImageBox_background.Anchors = Anchors.None;
					ImageBox_background.Visible = true;
					
					Button_back.SetPosition(270, 112);
					Button_back.SetSize(214, 56);
					Button_back.Anchors = Anchors.None;
					Button_back.Visible = true;
					
					Panel_wallpaper.SetPosition(175, 84);
					Panel_wallpaper.SetSize(100, 100);
					Panel_wallpaper.Anchors = Anchors.None;
					Panel_wallpaper.Visible = true;
					
					ImageBox_1.SetPosition(237, 49);
					ImageBox_1.SetSize(200, 200);
					ImageBox_1.Anchors = Anchors.None;
					ImageBox_1.Visible = true;
					
					Label_wallpaper.SetPosition(244, 126);
					Label_wallpaper.SetSize(214, 36);
					Label_wallpaper.Anchors = Anchors.None;
					Label_wallpaper.Visible = true;
					
					Panel_hour.SetPosition(175, 84);
					Panel_hour.SetSize(100, 100);
					Panel_hour.Anchors = Anchors.None;
					Panel_hour.Visible = true;
					
					ImageBox_2.SetPosition(147, -25);
					ImageBox_2.SetSize(200, 200);
					ImageBox_2.Anchors = Anchors.None;
					ImageBox_2.Visible = true;
					
					Label_hour.SetPosition(154, 51);
					Label_hour.SetSize(214, 36);
					Label_hour.Anchors = Anchors.None;
					Label_hour.Visible = true;
					
					CheckBox_hour.SetPosition(390, 172);
					CheckBox_hour.SetSize(56, 56);
					CheckBox_hour.Anchors = Anchors.Height | Anchors.Width;
					CheckBox_hour.Visible = true;
					
					Panel_feedback.SetPosition(175, 84);
					Panel_feedback.SetSize(100, 100);
					Panel_feedback.Anchors = Anchors.None;
					Panel_feedback.Visible = true;
					
					ImageBox_3.SetPosition(147, -25);
					ImageBox_3.SetSize(200, 200);
					ImageBox_3.Anchors = Anchors.None;
					ImageBox_3.Visible = true;
					
					Label_feedback.SetPosition(154, 51);
					Label_feedback.SetSize(214, 36);
					Label_feedback.Anchors = Anchors.None;
					Label_feedback.Visible = true;
					
					GridListPanel_wallpaper.SetPosition(221, 407);
					GridListPanel_wallpaper.SetSize(100, 50);
					GridListPanel_wallpaper.Anchors = Anchors.None;
					GridListPanel_wallpaper.Visible = true;
					GridListPanel_wallpaper.ItemWidth = 544;
					GridListPanel_wallpaper.ItemHeight = 960;
					
					Panel_custom_wallpaper.SetPosition(175, 84);
					Panel_custom_wallpaper.SetSize(100, 100);
					Panel_custom_wallpaper.Anchors = Anchors.None;
					Panel_custom_wallpaper.Visible = true;
					
					ImageBox_4.SetPosition(147, -25);
					ImageBox_4.SetSize(200, 200);
					ImageBox_4.Anchors = Anchors.None;
					ImageBox_4.Visible = true;
					
					Label_custom_wallpaper.SetPosition(154, 51);
					Label_custom_wallpaper.SetSize(214, 36);
					Label_custom_wallpaper.Anchors = Anchors.None;
					Label_custom_wallpaper.Visible = true;
					
					break;
					
				// Landscape design size of 960 by 544. The four 51 pixel rows sit at x 90 and
				// stack without gaps: wallpaper at y 75, custom wallpaper at 75 + 51 = 126, hour
				// at 177 and feedback at 228.
				default:
					this.DesignWidth = 960;
					this.DesignHeight = 544;
					
					ImageBox_background.SetPosition(0, 0);
					ImageBox_background.SetSize(960, 544);
					ImageBox_background.Anchors = Anchors.Top | Anchors.Left;
					ImageBox_background.Visible = true;
					
					Button_back.SetPosition(0, 0);
					Button_back.SetSize(80, 43);
					Button_back.Anchors = Anchors.Top | Anchors.Height | Anchors.Left | Anchors.Width;
					Button_back.Visible = true;
					
					Panel_wallpaper.SetPosition(90, 75);
					Panel_wallpaper.SetSize(486, 51);
					Panel_wallpaper.Anchors = Anchors.Top | Anchors.Height | Anchors.Left | Anchors.Width;
					Panel_wallpaper.Visible = true;
					
					ImageBox_1.SetPosition(0, 0);
					ImageBox_1.SetSize(486, 51);
					ImageBox_1.Anchors = Anchors.None;
					ImageBox_1.Visible = true;
					
					// The label is inset 20 pixels inside its 486 wide row, so 486 - 20 = 466 is
					// left for text.
					Label_wallpaper.SetPosition(20, 0);
					Label_wallpaper.SetSize(466, 51);
					Label_wallpaper.Anchors = Anchors.Top | Anchors.Bottom | Anchors.Left | Anchors.Right;
					Label_wallpaper.Visible = true;
					
					Panel_hour.SetPosition(90, 177);
					Panel_hour.SetSize(486, 51);
					Panel_hour.Anchors = Anchors.Top | Anchors.Height | Anchors.Left | Anchors.Width;
					Panel_hour.Visible = true;
					
					ImageBox_2.SetPosition(0, 0);
					ImageBox_2.SetSize(486, 51);
					ImageBox_2.Anchors = Anchors.None;
					ImageBox_2.Visible = true;
					
					Label_hour.SetPosition(20, 0);
					Label_hour.SetSize(466, 51);
					Label_hour.Anchors = Anchors.Top | Anchors.Bottom | Anchors.Left | Anchors.Right;
					Label_hour.Visible = true;
					
					// The switch's position is relative to Panel_hour. The 56 by 56 size set here
					// is replaced by 49 by 21 in init, which runs afterwards; calling this method
					// again would restore 56 by 56.
					CheckBox_hour.SetPosition(427, 14);
					CheckBox_hour.SetSize(56, 56);
					CheckBox_hour.Anchors = Anchors.Top | Anchors.Height | Anchors.Right | Anchors.Width;
					CheckBox_hour.Visible = true;
					
					Panel_feedback.SetPosition(90, 228);
					Panel_feedback.SetSize(486, 51);
					Panel_feedback.Anchors = Anchors.Top | Anchors.Height | Anchors.Left | Anchors.Width;
					Panel_feedback.Visible = true;
					
					ImageBox_3.SetPosition(0, 0);
					ImageBox_3.SetSize(486, 51);
					ImageBox_3.Anchors = Anchors.None;
					ImageBox_3.Visible = true;
					
					Label_feedback.SetPosition(20, 0);
					Label_feedback.SetSize(466, 51);
					Label_feedback.Anchors = Anchors.Top | Anchors.Bottom | Anchors.Left | Anchors.Right;
					Label_feedback.Visible = true;
					
					// The grid fills the bottom strip from y 338 to 338 + 203 = 541 of the 544
					// high screen. With 345 pixel wide cells, about 960 / 345 ≈ 2.8 wallpapers
					// show at once.
					GridListPanel_wallpaper.SetPosition(0, 338);
					GridListPanel_wallpaper.SetSize(960, 203);
					GridListPanel_wallpaper.Anchors = Anchors.Bottom | Anchors.Height | Anchors.Left | Anchors.Right;
					GridListPanel_wallpaper.Visible = true;
					GridListPanel_wallpaper.ItemWidth = 345;
					GridListPanel_wallpaper.ItemHeight = 200;
					
					Panel_custom_wallpaper.SetPosition(90, 126);
					Panel_custom_wallpaper.SetSize(486, 51);
					Panel_custom_wallpaper.Anchors = Anchors.Top | Anchors.Height | Anchors.Left | Anchors.Width;
					Panel_custom_wallpaper.Visible = true;
					
					ImageBox_4.SetPosition(0, 0);
					ImageBox_4.SetSize(486, 51);
					ImageBox_4.Anchors = Anchors.None;
					ImageBox_4.Visible = true;
					
					Label_custom_wallpaper.SetPosition(20, 0);
					Label_custom_wallpaper.SetSize(466, 51);
					Label_custom_wallpaper.Anchors = Anchors.Top | Anchors.Bottom | Anchors.Left | Anchors.Right;
					Label_custom_wallpaper.Visible = true;
					
					break;
			}
			// Saved only after the widgets are placed, so the field always names the layout that
			// is on screen.
			_currentLayoutOrientation = orientation;
		}
		
		public void UpdateLanguage()
		{
			Label_wallpaper.Text = UIStringTable.Get(UIStringID.ID_WALLPAPER);
			Label_feedback.Text = UIStringTable.Get(UIStringID.ID_SETTING_FEEDBACK);
			Label_custom_wallpaper.Text = UIStringTable.Get(UIStringID.ID_MY_WALLPAPER);
		}
		
		/// <summary>
		/// Widgets must exist before init reads and styles them, so InitializeWidget runs first.
		/// </summary>
		public SettingScene () : base()
		{
			InitializeWidget ();
			
			init();
			
			Label_wallpaper.TouchEventReceived += (sender, e) => {
				
			};
			
			Label_feedback.TouchEventReceived += (sender, e) => {
				// Acts only on the lift of the primary touch, so a single tap opens one
				// FeedbackScene.
				if (e.TouchEvents.PrimaryTouchEvent.Type == TouchEventType.Up)
				{
					UISystem.PushScene(new FeedbackScene());
				}
			};
			
			// A tap on the wallpaper row shows or hides the wallpaper grid, switching its current
			// visibility.
			Label_wallpaper.TouchEventReceived += (sender, e) => {
				if (e.TouchEvents.PrimaryTouchEvent.Type == TouchEventType.Up)
				{
					bool visible = GridListPanel_wallpaper.Visible;
					GridListPanel_wallpaper.Visible = !visible;
				}
			};
			
			Label_custom_wallpaper.TouchEventReceived += (sender, e) => {
				if (e.TouchEvents.PrimaryTouchEvent.Type == TouchEventType.Up)
				{
					// The dialog is created and handed this scene only once, so later taps show
					// that same instance again.
					if (null == selectPicDlg)
					{
						selectPicDlg = new SelectPicDialog();
						selectPicDlg.setSelectPicScene(this);
					}
					
					selectPicDlg.Show();
				}
			};
			
			Button_back.ButtonAction += (sender, e) => {
			    // Lets the main scene reload its saved settings before this scene is popped; if no
			    // main scene was assigned, the scene is popped without the refresh.
			    if (null != HomeScene)
					HomeScene.RefreshLoadConfigInfo();
				UISystem.PopScene();
			};
		}
		
		private void init()
		{
			// The switch is drawn with on and off images, and the same pair is used for the
			// pressed state, so a press shows no separate look.
			CheckBox_hour.Style = CheckBoxStyle.Custom;
			CheckBox_hour.Width = 49.0f;
			CheckBox_hour.Height = 21.0f;
			CheckBox_hour.CustomCheckBoxImage = new CustomCheckBoxImageSettings(){
				NormalCheckedImage = new ImageAsset("/Application/assets/sola_weather_switch_on.png"),
				NormalUncheckedImage = new ImageAsset("/Application/assets/sola_weather_switch_off.png"),
				
				PressedCheckedImage = new ImageAsset("/Application/assets/sola_weather_switch_on.png"),
				PressedUncheckedImage = new ImageAsset("/Application/assets/sola_weather_switch_off.png")
			};
			
			//CheckBoxImage main time use 24 or 12 hour.
			bool is24Hour = SettingUtil.getInstace().Is24Hour();
			// Checked is set before the CheckedChanged handler below is attached, so this starting
			// value does not start a save. The branch below writes the same value back and fills
			// the label.
			CheckBox_hour.Checked = is24Hour;
			if(is24Hour)
			{
				SettingUtil.getInstace().Save24Hour(true);
				// The "{COUNT}" placeholder in the localized string becomes the hour count, for
				// example "24" when is24Hour is true and "12" otherwise.
				Label_hour.Text = UIStringTable.Get(UIStringID.ID_SETTING_HOUR).Replace("{COUNT}", Convert.ToString(24));
			}
			else
			{
				SettingUtil.getInstace().Save24Hour(false);
				Label_hour.Text = UIStringTable.Get(UIStringID.ID_SETTING_HOUR).Replace("{COUNT}", Convert.ToString(12));
			}
			// Each switch change saves the new mode right away and rewrites the label with 24 or
			// 12 through the same placeholder.
			CheckBox_hour.CheckedChanged += (sender, e) => {
				if(CheckBox_hour.Checked)
				{
					SettingUtil.getInstace().Save24Hour(true);
					Label_hour.Text = UIStringTable.Get(UIStringID.ID_SETTING_HOUR).Replace("{COUNT}", Convert.ToString(24));
				}
				else
				{
					SettingUtil.getInstace().Save24Hour(false);
					Label_hour.Text = UIStringTable.Get(UIStringID.ID_SETTING_HOUR).Replace("{COUNT}", Convert.ToString(12));
					
				}
			};
			
			
			
			//init wallPaper list
			initWallPaperList();
			
			GridListPanel_wallpaper.BackgroundColor = new UIColor(1.0f, 1.0f, 1.0f, 0.5f);
			// The updater must be set and the list loaded before ItemCount is assigned, because
			// cells are filled from wallpaperList by index.
			GridListPanel_wallpaper.SetListItemUpdater(new ListItemUpdater(WallpaperGridItemUpdater));
			GridListPanel_wallpaper.ItemCount = wallpaperList.Count;
			GridListPanel_wallpaper.SnapScroll = true;
			
			// Assigning through the CurrSelectIndex setter reloads the background and refreshes
			// the highlight. The chosen path and its text color are then saved for the main scene.
			GridListPanel_wallpaper.SelectItemChanged += (sender, e) => {
				CurrSelectIndex = e.Index;
				
				WallPaperModel model = wallpaperList[CurrSelectIndex];
				
				SettingUtil.getInstace().SaveWallPaperMainBgPath(model.MainBgPath);
				SettingUtil.getInstace().SaveThemeTextColor(model.TextColor);
				
			};
		}
		
		/// <summary>
		/// Replaces the list contents in place when a list already exists, so anything holding this
		/// list sees the new entries.
		/// </summary>
		private void initWallPaperList()
		{
			List<WallPaperModel> tmpWallPaperList = Util.GetConfigWallPaperList();
			if (null == wallpaperList)
			{
				wallpaperList = tmpWallPaperList;
			}
			else
			{
				wallpaperList.Clear();
				wallpaperList.AddRange(tmpWallPaperList);
			}
			
			// The MainBgPath setter loads the saved background at once. If the saved path matches
			// no list entry, that picture still shows and the index stays at -1, so no cell is
			// highlighted.
			MainBgPath = SettingUtil.getInstace().GetWallPaperMainBgPath();
			
			if (string.IsNullOrEmpty(MainBgPath))
			{
				// The field is set directly, so the setter is skipped: the first wallpaper is only
				// marked as selected and the background is not reloaded.
				currSelectIndex = 0;
				return;
			}
			
			for(int i = 0; i < wallpaperList.Count; i++)
			{
				// Paths are compared after lowercasing, so saved paths that differ only in letter
				// case still match. The first match wins.
				if (wallpaperList[i].MainBgPath.ToLower() == MainBgPath.ToLower())
				{
					// Runs before ItemCount is assigned in init; the setter also sets MainBgPath
					// from the matched entry.
					CurrSelectIndex = i;
					return;
				}
			}
		}
		
		/// <summary>
		/// Fills one grid cell from its model and marks it selected only when its index equals
		/// currSelectIndex. Cells of any other type, or null, are left unchanged.
		/// </summary>
		private void WallpaperGridItemUpdater(ListPanelItem panelItem)
		{
			if( null != panelItem && panelItem is WallpaperListPanelItem)
			{
				WallpaperListPanelItem gridBoxItem = panelItem as WallpaperListPanelItem;
				int index = panelItem.Index;
				
				WallPaperModel oneWallpaper = wallpaperList[index];
				gridBoxItem.WallpaperModel = oneWallpaper;
				gridBoxItem.IsSelected = index == currSelectIndex;
			}
		}
		//Widget Custom Begin
		public MainScene HomeScene
		{
			set { homeScene = value; }
			get { return homeScene; }
		}
		
		private MainScene homeScene = null;
		
		/// <summary>
		/// Holds the wallpaper list in grid order; a grid cell's Index is a position in this list.
		/// </summary>
		private List<WallPaperModel> wallpaperList = new List<WallPaperModel> ();
		
		/// <summary>
		/// -1 means no grid wallpaper is selected, which is the case after a camera or album
		/// picture is applied.
		/// </summary>
		private int currSelectIndex = -1;
		
		public int CurrSelectIndex
		{
			// Setting the same value again does nothing. A new value of 0 or more moves the
			// background to that entry's picture, and any new value, -1 included, redraws every
			// cell's selected state.
			set {
				if (currSelectIndex != value)
				{
					currSelectIndex = value;
					if(currSelectIndex >= 0)
					{
						WallPaperModel model = wallpaperList[currSelectIndex];
						MainBgPath = model.MainBgPath;
					}
					
					int count = GridListPanel_wallpaper.ItemCount;
					for( int i = 0; i < count; ++i )
					{
						WallpaperGridItemUpdater(GridListPanel_wallpaper.GetListItem(i));
					}
				}
			}
			
			get{ return currSelectIndex; }
		}
		
		/// <summary>
		/// Default background path, used until initWallPaperList or an import assigns another one.
		/// </summary>
		private string mainBgPath = "/Application/assets/wallpaper/10001/main_page_background.jpg";

		public string MainBgPath
		{
			set { 
				// A path equal to the current one is ignored, so the image is not reloaded when
				// the same wallpaper is chosen twice.
				if (mainBgPath != value)
				{
					mainBgPath = value;
					try
					{
						// The old image is disposed before the new one is loaded. If loading
						// throws, the error is only logged, and mainBgPath keeps the new value
						// while the box is left with no image.
						if (null != ImageBox_background.Image)
							ImageBox_background.Image.Dispose();
						ImageBox_background.Image = null;
						ImageBox_background.Image = new ImageAsset(mainBgPath);
							
					}
					catch (Exception ex)
					{
						System.Console.WriteLine ("mainBgPath Exception." + ex.ToString());
					}
					
				}
			}
			
			get { return mainBgPath; }
		}
		
		/// <summary>
		/// These dialog fields are static, so at most one of each is open, shared across every
		/// SettingScene. OnUpdate polls them and disposes them once they finish.
		/// </summary>
		private static CameraImportDialog sm_CameraImportDialog = null;
		/// <summary>
		/// Cached camera count; it is queried again on each call while it is 0 or less, so a camera
		/// found later is still picked up.
		/// </summary>
		private static int sm_CountOfCameraDevice = 0;
		private static PhotoImportDialog sm_PhotoImportDialog = null;
		/// <summary>
		/// Path picked in the last dialog. The worker thread reads it later, so it must be set
		/// before the copy thread starts.
		/// </summary>
		private static string sm_Filename = string.Empty;
		public void addPhotoFromCamera()
		{
			// The first call queries the device; after a camera has been found, the cached count
			// is used without asking again.
			if (0 >= sm_CountOfCameraDevice)
			{
				sm_CountOfCameraDevice = Camera.GetNumberOfCameras();
			}

			if (0 >= sm_CountOfCameraDevice)
			{
				if (null == cameraToast)
					cameraToast = new Toast();
				
				cameraToast.setText(UIStringTable.Get(UIStringID.ID_NO_CAMERA_DEVICE));
				cameraToast.Show();
				
			}
			else
			{
				// A camera dialog that is still open is not opened a second time; it is cleared in
				// OnCameraImportDialogClosed.
				bool isOpenPic = (null != sm_CameraImportDialog);
				if (!isOpenPic)
				{
					sm_CameraImportDialog = new CameraImportDialog();
					sm_CameraImportDialog.Open();
				}
			}
		}
		private Thread copyCameraPicThread = null;
		private Toast cameraToast = null;
		
		private string desCameraPicFile = null;
		
		public void addPhotoFromPhotoAlbum()
		{
			// As with the camera, a second album dialog is not opened while one is still pending.
			bool isOpenPic = (null != sm_PhotoImportDialog);
			if (!isOpenPic)
			{
				sm_PhotoImportDialog = new PhotoImportDialog();
				sm_PhotoImportDialog.Open();
			}
		}
		
		private Toast remToast = null;
		
		private Thread copyPhotoThread = null;

		
		/// <summary>
		/// Runs each frame on the UI thread. It handles finished dialogs, then applies any copy the
		/// worker threads have completed.
		/// </summary>
		protected override void OnUpdate(float elapsedTime)
		{
			base.OnUpdate(elapsedTime);
			if(null != sm_PhotoImportDialog)
			{
				if (CommonDialogState.Finished == sm_PhotoImportDialog.State)
				{
					// Handled on the first frame the dialog reports Finished; the handler disposes
					// the dialog and clears the field, so it is not handled again.
					OnPhotoImportDialogClosed(sm_PhotoImportDialog.Result);	
				}
			}
			
			if(null != sm_CameraImportDialog)
			{
				if (CommonDialogState.Finished == sm_CameraImportDialog.State)
				{
					OnCameraImportDialogClosed(sm_CameraImportDialog.Result);	
				}

			}
			
			if(loadPicFromCameraState == ResourceLoadedState.Finished)
			{
				// The flag is reset to Init before the result is used, so a finished copy is
				// applied exactly once.
				loadPicFromCameraState = ResourceLoadedState.Init;
				UpdateMainUIAfterCopyCameraImage(desCameraPicFile);
			}
			if(loadPicFromPhotoAlbumState == ResourceLoadedState.Finished)
			{
				loadPicFromPhotoAlbumState = ResourceLoadedState.Init;
				UpdateMainUIAfterCopyPicImage(desPicFilePath);
			}
		}
		
		/// <summary>
		/// Only an OK result starts an import; every result disposes the dialog and frees the
		/// static field for the next open.
		/// </summary>
		private void OnCameraImportDialogClosed(CommonDialogResult result)
		{
			if (CommonDialogResult.OK == result)
			{
				UpdateCameraImage();
			}
			
			
			
			if (null != sm_CameraImportDialog)
			{
				sm_CameraImportDialog.Dispose();
				sm_CameraImportDialog = null;
			}
		}
		
		/// <summary>
		/// Loads the picked file into a throwaway ImageAsset and ImageBox to check it can be
		/// decoded. Any exception there shows the "too big" toast and stops the import.
		/// </summary>
		private void UpdateCameraImage()
		{
			sm_Filename = sm_CameraImportDialog.Filename;
			
			bool isImgsSizeOk = false;

			ImageAsset asset = null;
			ImageBox imageBox = null;
			try
			{
				asset = new ImageAsset(sm_Filename);
				imageBox = new ImageBox();
				imageBox.Image = asset;
				
				isImgsSizeOk = true;
			}
			catch (Exception ex)
			{
				showToast("Image is too big.");
			}
			finally
			{
				if (null != asset)
				{
					asset.Dispose();
					asset = null;
				}
				
				// The probe is disposed and dropped from the asset cache in every case, so
				// checking a file does not keep the picture in memory.
				ImageAsset.UnloadFromCache(sm_Filename);
				
				if (null != imageBox)
				{
					imageBox.Image = null;
					imageBox.Dispose();

				}
			}
			
			if (isImgsSizeOk)
			{
				showWaitDialog("");
				// A new thread is made after each completed copy, because
				// UpdateMainUIAfterCopyCameraImage clears this field and a Thread object can be
				// started only once.
				if (null == copyCameraPicThread) {
					copyCameraPicThread = new Thread(copyCameraPicToDocuments);
				}
				copyCameraPicThread.Start();
			}
		}
		
		/// <summary>
		/// Copy progress shared between a worker thread and OnUpdate: Init, then Loading while
		/// copying, then Finished until OnUpdate reads it and sets it back to Init.
		/// </summary>
		public enum ResourceLoadedState
	    {
	        Init,
	        Loading,
	        Finished
	    }
	    
	    /// <summary>
	    /// Volatile so the UI thread sees the worker's write of Finished, which comes after the
	    /// destination path field is written.
	    /// </summary>
	    private volatile ResourceLoadedState loadPicFromPhotoAlbumState = ResourceLoadedState.Init;
	    private volatile ResourceLoadedState loadPicFromCameraState = ResourceLoadedState.Init;
		
		/// <summary>
		/// Runs on the worker thread. Any copy error leaves a null path, and Finished is always set
		/// in finally, so OnUpdate always gets an outcome to act on.
		/// </summary>
		private void copyCameraPicToDocuments()
		{
			loadPicFromCameraState = ResourceLoadedState.Loading;
			
			string desFilePath = null;
			try
			{
				desFilePath = IOUtil.getInstance().copyFileToDocuments(sm_Filename);
			}
			catch (Exception ex)
			{
				desFilePath = null;
			}
			finally
			{
				desCameraPicFile = desFilePath;
				loadPicFromCameraState = ResourceLoadedState.Finished;
			}
		}
		
		private void UpdateMainUIAfterCopyCameraImage(string desFilePath)
		{
			// The wait dialog shown before the copy started is closed before the result is
			// reported.
			hideWaitingDialog(2000);
			try
			{
				if (string.IsNullOrEmpty(desFilePath))
				{
					showToast("Failed to add attach.");
				}
				else
				{
					// A successful copy becomes the background, is saved with a fixed theme text
					// color, and clears the grid selection through CurrSelectIndex = -1, so the
					// imported picture is not tied to any grid entry.
					MainBgPath = desFilePath;
					SettingUtil.getInstace().SaveThemeTextColor("255,255,255,255");
					SettingUtil.getInstace().SaveWallPaperMainBgPath(desFilePath);
					CurrSelectIndex = -1;
				}
			}
			catch (Exception ex)
			{
				System.Console.WriteLine ("UpdateCameraImage Exception:e->" + ex.ToString());
			}
			finally
			{
				// Dropping the finished thread lets the next import create a new one.
				if (null != copyCameraPicThread)
				{
					copyCameraPicThread = null;
				}
			}
		}
		
		/// <summary>
		/// A single toast is created on first use and reused for every later message.
		/// </summary>
		private void showToast(string text)
		{
			if (null == remToast)
				remToast = new Toast();
			remToast.setText(text);
			remToast.Show();
		}
		
		private void OnPhotoImportDialogClosed(CommonDialogResult result)
		{
			if (CommonDialogResult.OK == result)
			{
				UpdatePhotoImage();
				
			}
			
			if (null != sm_PhotoImportDialog)
			{
				sm_PhotoImportDialog.Dispose();
				sm_PhotoImportDialog = null;
			}
		}
		
		/// <summary>
		/// Same probe, copy and apply steps as UpdateCameraImage, but using the album dialog,
		/// copyPhotoThread and the photo album state flag.
		/// </summary>
		private void UpdatePhotoImage()
		{
			sm_Filename = sm_PhotoImportDialog.Filename;

			bool isImgsSizeOk = false;
				

			ImageAsset asset = null;
			ImageBox imageBox = null;
			try
			{
				asset = new ImageAsset(sm_Filename);
				imageBox = new ImageBox();
				imageBox.Image = asset;
				
				isImgsSizeOk = true;
			}
			catch (Exception ex)
			{
				showToast("Image is too big.");
			}
			finally
			{
				if (null != asset)
				{
					asset.Dispose();
					asset = null;
				}
				
				ImageAsset.UnloadFromCache(sm_Filename);
				
				if (null != imageBox)
				{
					imageBox.Image = null;
					imageBox.Dispose();

				}
			}
			
			if (isImgsSizeOk)
			{
				showWaitDialog("");
				if (null == copyPhotoThread) {
					copyPhotoThread = new Thread(copyPicToDocuments);
				}
				copyPhotoThread.Start();
			}
		}
		
		private string desPicFilePath = null;
		
		/// <summary>
		/// Photo album copy, run on a worker thread. The destination path is stored before Finished
		/// is set, so OnUpdate reads the complete result.
		/// </summary>
		private void copyPicToDocuments()
		{
			loadPicFromPhotoAlbumState = ResourceLoadedState.Loading;
			
			string desFilePath = null;
			try
			{
				desFilePath = IOUtil.getInstance().copyFileToDocuments(sm_Filename);
			}
			catch (Exception ex)
			{
				desFilePath = null;
			}
			finally
			{
				desPicFilePath = desFilePath;
				loadPicFromPhotoAlbumState = ResourceLoadedState.Finished;
			}
		}
		
		
		/// <summary>
		/// Same outcome handling as the camera path: an empty path shows a failure toast; otherwise
		/// the copy becomes the saved background and the grid selection is cleared.
		/// </summary>
		private void UpdateMainUIAfterCopyPicImage(string desFilePath)
		{
			hideWaitingDialog(2000);
			try
			{
				if (string.IsNullOrEmpty(desFilePath))
				{
					showToast("Failed to add attach.");
				}
				else
				{
					MainBgPath = desFilePath;
					SettingUtil.getInstace().SaveThemeTextColor("255,255,255,255");
					SettingUtil.getInstace().SaveWallPaperMainBgPath(desFilePath);
					CurrSelectIndex = -1;
				}
			}
			catch (Exception ex)
			{
				System.Console.WriteLine ("UpdatePhotoImage Exception:e->" + ex.ToString());
			}
			finally
			{
				if (null != copyPhotoThread)
				{
					copyPhotoThread = null;
				}
			}
		}
	}
}
