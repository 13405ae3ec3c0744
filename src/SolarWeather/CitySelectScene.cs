/*
 * Lets the user choose the city whose weather the main scene shows. The user can search a remote
 * places service by name and tap a result, or ask the device for its GPS position. The constructor
 * builds the widgets, wires the touch handlers and loads the saved current city from shared
 * preferences. A search callback stores parsed results in cityModelList and raises
 * hasLoadComplete, and OnUpdate applies them to the grid list on the next frame; OnUpdate also
 * polls location data and enforces the HTTP timeout. Either kind of choice is saved through
 * SettingUtil, then mainScene refetches weather, the scene pops, and OnHidden stops location and
 * releases most image assets.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Device;
using Sce.PlayStation.Core.Imaging;
using FluentHttp;
using JsonFx.Json;

using library_SharePreferences;

namespace SolarWeather
{
    /// <summary>
    /// Scene built entirely in code, with one fixed set of widgets whose positions depend on the
    /// orientation passed to SetWidgetLayout.
    /// </summary>
    public class CitySelectScene : BaseScene
	{
        private ImageBox ImageBox_background;
        private ImageBox ImageBox_main_city;
        private Label Label_city_name;
        private ImageBox ImageBox_2;
        private Label Label_current_city;
        private Panel Panel_search;
        private ImageBox ImageBox_3;
        private EditableText EditableText_search;
        private Button Button_delete_input;
        private Button Button_search;
        private Label Label_empty_result;
        private GridListPanel GridListPanel_search_result;
        private ImageBox ImageBox_auto_location;
        private Button Button_back;

        /// <summary>
        /// Orientation last passed to SetWidgetLayout; onShowing and onShown switch on it.
        /// </summary>
        private LayoutOrientation _currentLayoutOrientation;

        /// <summary>
        /// Search results backing the grid list: grid index i shows element i, and a completed
        /// search refills this list in place.
        /// </summary>
        private List<CityModel> cityModelList;
        /// <summary>
        /// Current city read from preferences by initConfigInfo; only its name reaches the screen,
        /// through Label_current_city.
        /// </summary>
        private CityModel cityModel;
        /// <summary>
        /// Last position read by getLocationData; it is null when the last read lacked latitude or
        /// longitude, which OnShown logs.
        /// </summary>
        private LocationModel locationModel;

        /// <summary>
        /// Running time of the pending search request; -1 means none is pending, and
        /// searchCityByName starts it at 1 so the positive check in OnUpdate begins counting.
        /// </summary>
        private float httpCheckTime = -1;
        /// <summary>
        /// Limit compared against httpCheckTime, in the same units as the elapsedTime passed to
        /// OnUpdate.
        /// </summary>
        public static float HTTP_TIME_OUT = 25000;
        //自动定位
        private bool isAutoLocation = false;
        /// <summary>
        /// True from a successful Location.Start until this scene calls Location.Stop.
        /// </summary>
        private bool isStarted = false;
        /// <summary>
        /// Set every frame by OnUpdate: true only while polling with at least one enabled location
        /// device.
        /// </summary>
        private bool isEnabled = false;
        /// <summary>
        /// Frame counter for one auto-location attempt; it is reset to 0 whenever polling is
        /// inactive or no device is enabled.
        /// </summary>
        private int loopCount = 0;

        /// <summary>
        /// Path of the shown background; it matches the asset loaded in InitializeWidget, so the
        /// MainBgPath setter reloads only for a different path.
        /// </summary>
        private string mainBgPath = "/Application/assets/city_select_background.png";

        private List<CityModel> serverCityModelList = null;

        /// <summary>
        /// Hands finished search results from the HTTP callback to OnUpdate, which clears the flag
        /// and refreshes the grid.
        /// </summary>
        private bool hasLoadComplete = false;

        /// <summary>
        /// The widgets are built first because every handler below and initConfigInfo use the
        /// fields InitializeWidget creates; the saved city and the wallpaper path are applied last.
        /// </summary>
        public CitySelectScene()
		{
			InitializeWidget();
			
            //设置输入框默认文字颜色
            EditableText_search.DefaultTextColor =  new UIColor(112/255.0f, 112/255.0f, 112/255.0f, 1);
			
            // Leaves without saving anything.
            Button_back.ButtonAction += delegate(object sender, TouchEventArgs e) {
				UISystem.PopScene();
            };
            // Only the Up phase of a touch starts location, so one tap starts it once.
            ImageBox_auto_location.TouchEventReceived += delegate(object sender, TouchEventArgs e) {
                if(e.TouchEvents.PrimaryTouchEvent.Type == TouchEventType.Up)
                {
                    isAutoLocation = true;
                    // Start's result gates polling: if it fails, isStarted stays false and
                    // OnUpdate's combined check keeps polling off even though isAutoLocation is
                    // true.
                    isStarted = Location.Start();
                    Console.WriteLine("isStarted:" + isStarted);

                    if(!isStarted)
                    {
                        showToast(UIStringTable.Get(UIStringID.ID_NO_GPS_HINT));
                    }
                }
            };
            // Empty input does nothing; otherwise the text is lowercased before searching, so
            // "Heilbronn" is sent as "heilbronn".
            Button_search.ButtonAction += delegate(object sender, TouchEventArgs e) {
				
                string name = EditableText_search.Text;
                if(! string.IsNullOrEmpty(name))     
                {
                    string cityName = name.ToLower();
                    searchCityByName(cityName);
                }
            };
            // Clears only the typed text; the current results stay in the grid.
            Button_delete_input.ButtonAction += delegate(object sender, TouchEventArgs e) {
				
                EditableText_search.Text = "";
            };

           
            //event for listpanel item
            if(null == cityModelList)
            {
                // Creating the list here lets getItemNum and cityItemUpdater see an empty list
                // rather than null, so the grid starts with zero items.
                cityModelList = new List<CityModel>();
            }
            //创建背景
            GridListPanel_search_result.BackgroundColor = new UIColor(0,0,0,0);
            //创建 item更新器
            GridListPanel_search_result.SetListItemUpdater(cityItemUpdater);
            //创建Item个数
            GridListPanel_search_result.ItemCount = getItemNum();
            GridListPanel_search_result.SnapScroll = true;

            // Tapping a result saves it as the chosen city. Only a successful save refreshes the
            // main scene and closes this one; on failure the user stays on the list. mainScene
            // must be assigned before this can fire.
            GridListPanel_search_result.SelectItemChanged += delegate(object sender, ListPanelItemSelectChangedEventArgs e)
            {
                int index = e.Index;
                int count = cityModelList == null ? 0 : cityModelList.Count;
                // The bounds check skips any index outside the current list, for example one left
                // over after a new search shrank it.
                if(index >= 0 && index < count)
                {
                    CityModel city = cityModelList[index];

                    bool result = SettingUtil.getInstace().SaveCityModel(city);
                    if(result)
                    {   
                        mainScene.GetWeatherForSpecialCity();
                        UISystem.PopScene();
                    }
                }
            };
            // Loads the saved city into cityModel and the current-city label.
            initConfigInfo();

            // Going through the property swaps the background only when the stored wallpaper path
            // differs from the default asset path.
            MainBgPath = SettingUtil.getInstace().GetWallPaperMainBgPath();
        }

        /// <summary>
        /// The constructor always builds the landscape layout through this overload.
        /// </summary>
        private void InitializeWidget()
        {
            InitializeWidget(LayoutOrientation.Horizontal);
        }

        /// <summary>
        /// Creates every widget, parents them, styles them, lays them out and fills the localized
        /// texts. Each later step needs the widgets from the earlier ones.
        /// </summary>
        private void InitializeWidget(LayoutOrientation orientation)
        {
            ImageBox_background = new ImageBox();
            ImageBox_background.Name = "ImageBox_background";
            ImageBox_main_city = new ImageBox();
            ImageBox_main_city.Name = "ImageBox_main_city";
            Label_city_name = new Label();
            Label_city_name.Name = "Label_city_name";
            ImageBox_2 = new ImageBox();
            ImageBox_2.Name = "ImageBox_2";
            Label_current_city = new Label();
            Label_current_city.Name = "Label_current_city";
            Panel_search = new Panel();
            Panel_search.Name = "Panel_search";
            ImageBox_3 = new ImageBox();
            ImageBox_3.Name = "ImageBox_3";
            EditableText_search = new EditableText();
            EditableText_search.Name = "EditableText_search";
            Button_delete_input = new Button();
            Button_delete_input.Name = "Button_delete_input";
            Button_search = new Button();
            Button_search.Name = "Button_search";
            Label_empty_result = new Label();
            Label_empty_result.Name = "Label_empty_result";
            GridListPanel_search_result = new GridListPanel(GridListScrollOrientation.Vertical);
            GridListPanel_search_result.Name = "GridListPanel_search_result";
            ImageBox_auto_location = new ImageBox();
            ImageBox_auto_location.Name = "ImageBox_auto_location";
            Button_back = new Button();
            Button_back.Name = "Button_back";

            // Children are added in drawing order, so the full-screen background goes first and
            // later widgets draw over it.
            this.RootWidget.AddChildLast(ImageBox_background);
            this.RootWidget.AddChildLast(ImageBox_main_city);
            this.RootWidget.AddChildLast(Label_city_name);
            this.RootWidget.AddChildLast(ImageBox_2);
            this.RootWidget.AddChildLast(Label_current_city);
            // The search box parts live inside Panel_search, so their positions in SetWidgetLayout
            // are relative to the panel.
            this.RootWidget.AddChildLast(Panel_search);
            this.RootWidget.AddChildLast(Label_empty_result);
            this.RootWidget.AddChildLast(GridListPanel_search_result);
            this.RootWidget.AddChildLast(ImageBox_auto_location);
            this.RootWidget.AddChildLast(Button_back);

            // Same path as the initial mainBgPath value.
            ImageBox_background.Image = new ImageAsset("/Application/assets/city_select_background.png");

            ImageBox_main_city.Image = new ImageAsset("/Application/assets/main_page_city_bg.png");

            Label_city_name.TextColor = new UIColor(1f, 1f, 1f, 1f);
            Label_city_name.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            Label_city_name.LineBreak = LineBreak.Character;
            Label_city_name.HorizontalAlignment = HorizontalAlignment.Center;

            ImageBox_2.Image = new ImageAsset("/Application/assets/city_select_current_city.png");

            Label_current_city.TextColor = new UIColor(1f, 1f, 1f, 1f);
            Label_current_city.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            Label_current_city.LineBreak = LineBreak.Character;
            Label_current_city.HorizontalAlignment = HorizontalAlignment.Center;

            Panel_search.BackgroundColor = new UIColor(0.6f, 0.6f, 0.6f, 0f);
            Panel_search.Clip = true;
            Panel_search.AddChildLast(ImageBox_3);
            Panel_search.AddChildLast(EditableText_search);
            Panel_search.AddChildLast(Button_delete_input);
            Panel_search.AddChildLast(Button_search);

            ImageBox_3.Image = new ImageAsset("/Application/assets/city_select_search_bg.png");
            // Nine-patch scaling with 2-pixel margins keeps the box border unstretched when the
            // box is sized to the layout.
            ImageBox_3.ImageScaleType = ImageScaleType.NinePatch;
            ImageBox_3.NinePatchMargin = new NinePatchMargin(2, 2, 2, 2);

            EditableText_search.TextColor = new UIColor(0f, 0f, 0f, 1f);
            EditableText_search.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            EditableText_search.LineBreak = LineBreak.Character;

            // The custom style draws only the given background images; no disabled image is set.
            Button_delete_input.IconImage = null;
            Button_delete_input.Style = ButtonStyle.Custom;
            Button_delete_input.CustomImage = new CustomButtonImageSettings()
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/btn_delete_input.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/btn_delete_input_hl.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            Button_search.IconImage = null;
            Button_search.Style = ButtonStyle.Custom;
            Button_search.CustomImage = new CustomButtonImageSettings()
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/btn_search_city_icon.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/btn_search_city_icon.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            Label_empty_result.TextColor = new UIColor(1f, 1f, 1f, 1f);
            Label_empty_result.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            Label_empty_result.LineBreak = LineBreak.Character;
            Label_empty_result.HorizontalAlignment = HorizontalAlignment.Center;

            GridListPanel_search_result.ScrollBarVisibility = ScrollBarVisibility.ScrollableVisible;
            // The creator builds CityListPanelItem instances; the constructor adds cityItemUpdater
            // to fill them with city names.
            GridListPanel_search_result.SetListItemCreator(CityListPanelItem.Creator);

            ImageBox_auto_location.Image = new ImageAsset("/Application/assets/btn_auto_location.png");
            ImageBox_auto_location.ImageScaleType = ImageScaleType.Stretch;

            Button_back.TextColor = new UIColor(0f, 0f, 0f, 1f);
            Button_back.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            Button_back.Style = ButtonStyle.Custom;
            Button_back.CustomImage = new CustomButtonImageSettings()
            {
                BackgroundNormalImage = new ImageAsset("/Application/assets/weather_btn_back_normal.png"),
                BackgroundPressedImage = new ImageAsset("/Application/assets/weather_btn_back_pressed.png"),
                BackgroundDisabledImage = null,
                BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
            };

            // Layout comes after parenting because positions are set relative to each widget's
            // parent.
            SetWidgetLayout(orientation);

            UpdateLanguage();
        }

        /// <summary>
        /// Sets the design size and each widget's position, size, anchors and visibility. Only
        /// Vertical takes the 544x960 branch; any other value uses the 960x544 landscape branch.
        /// The chosen orientation is remembered.
        /// </summary>
        public void SetWidgetLayout(LayoutOrientation orientation)
        {
            switch (orientation)
            {
            case LayoutOrientation.Vertical:
                this.DesignWidth = 544;
                this.DesignHeight = 960;

                ImageBox_background.SetPosition(229, 103);
                ImageBox_background.SetSize(200, 200);
                ImageBox_background.Anchors = Anchors.None;
                ImageBox_background.Visible = true;

                ImageBox_main_city.SetPosition(238, 96);
                ImageBox_main_city.SetSize(200, 200);
                ImageBox_main_city.Anchors = Anchors.None;
                ImageBox_main_city.Visible = true;

                Label_city_name.SetPosition(35, 7);
                Label_city_name.SetSize(214, 36);
                Label_city_name.Anchors = Anchors.None;
                Label_city_name.Visible = true;

                ImageBox_2.SetPosition(760, 0);
                ImageBox_2.SetSize(200, 200);
                ImageBox_2.Anchors = Anchors.None;
                ImageBox_2.Visible = true;

                Label_current_city.SetPosition(719, 14);
                Label_current_city.SetSize(214, 36);
                Label_current_city.Anchors = Anchors.None;
                Label_current_city.Visible = true;

                Panel_search.SetPosition(112, 165);
                Panel_search.SetSize(100, 100);
                Panel_search.Anchors = Anchors.None;
                Panel_search.Visible = true;

                ImageBox_3.SetPosition(76, -13);
                ImageBox_3.SetSize(200, 200);
                ImageBox_3.Anchors = Anchors.None;
                ImageBox_3.Visible = true;

                EditableText_search.SetPosition(105, 108);
                EditableText_search.SetSize(360, 56);
                EditableText_search.Anchors = Anchors.None;
                EditableText_search.Visible = true;

                Button_delete_input.SetPosition(412, 106);
                Button_delete_input.SetSize(214, 56);
                Button_delete_input.Anchors = Anchors.None;
                Button_delete_input.Visible = true;

                Button_search.SetPosition(18, 43);
                Button_search.SetSize(214, 56);
                Button_search.Anchors = Anchors.None;
                Button_search.Visible = true;

                Label_empty_result.SetPosition(120, 217);
                Label_empty_result.SetSize(214, 36);
                Label_empty_result.Anchors = Anchors.None;
                Label_empty_result.Visible = true;

                GridListPanel_search_result.SetPosition(80, 199);
                GridListPanel_search_result.SetSize(100, 50);
                GridListPanel_search_result.Anchors = Anchors.None;
                GridListPanel_search_result.Visible = true;
                GridListPanel_search_result.ItemWidth = 31;
                GridListPanel_search_result.ItemHeight = 90;

                ImageBox_auto_location.SetPosition(553, 51);
                ImageBox_auto_location.SetSize(200, 200);
                ImageBox_auto_location.Anchors = Anchors.None;
                ImageBox_auto_location.Visible = true;

                Button_back.SetPosition(270, 112);
                Button_back.SetSize(214, 56);
                Button_back.Anchors = Anchors.None;
                Button_back.Visible = true;

                break;

            // Anchored widgets keep their distance to the named edges when the scene is resized;
            // for example, the current-city box stays on the right.
            default:
                this.DesignWidth = 960;
                this.DesignHeight = 544;

                ImageBox_background.SetPosition(0, 0);
                ImageBox_background.SetSize(959, 543);
                ImageBox_background.Anchors = Anchors.None;
                ImageBox_background.Visible = true;

                ImageBox_main_city.SetPosition(0, 0);
                ImageBox_main_city.SetSize(274, 43);
                ImageBox_main_city.Anchors = Anchors.Top | Anchors.Left;
                ImageBox_main_city.Visible = true;

                Label_city_name.SetPosition(76, 0);
                Label_city_name.SetSize(160, 43);
                Label_city_name.Anchors = Anchors.Top | Anchors.Left;
                Label_city_name.Visible = true;

                ImageBox_2.SetPosition(732, 0);
                ImageBox_2.SetSize(227, 43);
                ImageBox_2.Anchors = Anchors.Top | Anchors.Right;
                ImageBox_2.Visible = true;

                Label_current_city.SetPosition(772, 0);
                Label_current_city.SetSize(186, 43);
                Label_current_city.Anchors = Anchors.Top | Anchors.Right;
                Label_current_city.Visible = true;

                Panel_search.SetPosition(204, 108);
                Panel_search.SetSize(554, 54);
                Panel_search.Anchors = Anchors.Top | Anchors.Left | Anchors.Right;
                Panel_search.Visible = true;

                ImageBox_3.SetPosition(0, 0);
                ImageBox_3.SetSize(477, 54);
                ImageBox_3.Anchors = Anchors.None;
                ImageBox_3.Visible = true;

                EditableText_search.SetPosition(44, 0);
                EditableText_search.SetSize(371, 54);
                EditableText_search.Anchors = Anchors.None;
                EditableText_search.Visible = true;

                Button_delete_input.SetPosition(10, 17);
                Button_delete_input.SetSize(28, 28);
                Button_delete_input.Anchors = Anchors.None;
                // Starts hidden here, as does the empty-result label, which OnUpdate shows when a
                // search returns nothing.
                Button_delete_input.Visible = false;

                Button_search.SetPosition(434, 17);
                Button_search.SetSize(22, 21);
                Button_search.Anchors = Anchors.None;
                Button_search.Visible = true;

                Label_empty_result.SetPosition(69, 175);
                Label_empty_result.SetSize(818, 36);
                Label_empty_result.Anchors = Anchors.Top | Anchors.Left | Anchors.Right;
                Label_empty_result.Visible = false;

                GridListPanel_search_result.SetPosition(34, 190);
                GridListPanel_search_result.SetSize(894, 321);
                GridListPanel_search_result.Anchors = Anchors.Top | Anchors.Left;
                GridListPanel_search_result.Visible = true;
                // Items 350 wide in an 894-wide panel fit two per row, since 2*350=700 fits but
                // 3*350=1050 does not.
                GridListPanel_search_result.ItemWidth = 350;
                GridListPanel_search_result.ItemHeight = 31;

                ImageBox_auto_location.SetPosition(772, 108);
                ImageBox_auto_location.SetSize(62, 54);
                ImageBox_auto_location.Anchors = Anchors.Top | Anchors.Right;
                ImageBox_auto_location.Visible = true;

                Button_back.SetPosition(0, 0);
                Button_back.SetSize(80, 43);
                Button_back.Anchors = Anchors.Top | Anchors.Left;
                Button_back.Visible = true;

                break;
            }
            _currentLayoutOrientation = orientation;
        }

        /// <summary>
        /// Fills the three localized texts from UIStringTable; calling it again refreshes them.
        /// </summary>
        public void UpdateLanguage()
        {
            Label_city_name.Text = UIStringTable.Get(UIStringID.ID_SELECT_CITY);

            EditableText_search.DefaultText = UIStringTable.Get(UIStringID.ID_INPUT_CITY_REM);

            Label_empty_result.Text = UIStringTable.Get(UIStringID.ID_SEARCH_RESULT);
        }

        private void onShowing(object sender, EventArgs e)
        {
            switch (_currentLayoutOrientation)
            {
                case LayoutOrientation.Vertical:
                    break;

                default:
                    break;
            }
        }

        private void onShown(object sender, EventArgs e)
        {
            switch (_currentLayoutOrientation)
            {
                case LayoutOrientation.Vertical:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Main scene notified after a city is saved. Both a result tap and a successful location
        /// read call it, so it must be set before either can happen.
        /// </summary>
        public MainScene mainScene
        {
            get;
            set;
        }

        /// <summary>
        /// On a new path the setter loads the new image, shows it, and only then disposes the old
        /// one. Any failure is logged, and the field keeps the new path even if the image did not
        /// change.
        /// </summary>
        public string MainBgPath 
        {
            get
            {
                return mainBgPath;
            }
            set
            {
                if(mainBgPath != value)
                {
                    mainBgPath = value;
                    try
                    {
                        ImageAsset oldImage = ImageBox_background.Image;
                        ImageBox_background.Image = new ImageAsset(mainBgPath);
                        oldImage.Dispose();
                    }
                    catch(Exception e)
                    {
                        Console.WriteLine("mainBgPath Exception."+ e.ToString());
                    }
                }
            }
        }


        /// <summary>
        /// Item count for the grid; it is 0 while the list is null.
        /// </summary>
        private int getItemNum()
        {
            return cityModelList == null ? 0 : cityModelList.Count;
        }

        private ListPanelItem cityItemCreater()
        {
            CityListPanelItem item = new CityListPanelItem();
            return item;
        }
        
        /// <summary>
        /// Copies displayName of the model at the item's index into the item. Null items, other
        /// item types and indices outside the list are left untouched. The grid calls this to fill
        /// items, and OnUpdate calls it after new results.
        /// </summary>
        private void cityItemUpdater(ListPanelItem panelItem)
        {
            if(null != panelItem && panelItem is CityListPanelItem)
            {
                CityListPanelItem cityItem = panelItem as CityListPanelItem;
                int index = cityItem.Index;
                int count = cityModelList == null ? 0 : cityModelList.Count;
                if(index >= 0 && index < count)
                {
                    CityModel model = cityModelList[index];
                    cityItem.CityName = model.displayName;
                }
            }
        }

        /// <summary>
        /// Reads the preference group "sola_weather_config_info" and copies cityName, cityLat and
        /// cityLon into cityModel, creating it if needed. Each key is optional, and a missing key
        /// or null value leaves that field unchanged.
        /// </summary>
        private void initConfigInfo()
        {
            //获取和展示当前城市信息
            SharedPreference pre = SharedPreference.getInstance();
            string name = "sola_weather_config_info";
            Editor editor = pre.editor(name);
            Dictionary<string,object> configDictionary = editor.configDictionary;
            if(null != configDictionary)
            {
                if(null == cityModel)
                {
                    cityModel = new CityModel();
                }
                object obj;
                if(configDictionary.ContainsKey("cityName"))
                {
                    obj = configDictionary["cityName"];
                    if(null != obj)
                        cityModel.name = obj.ToString();
                    // The label is set whenever the key exists; with a null value it shows
                    // whatever name cityModel already had.
                    Label_current_city.Text = cityModel.name;
                }
                if(configDictionary.ContainsKey("cityLat"))
                {
                    obj = configDictionary["cityLat"];
                    if(null != obj)
                    {
                        string latStr = obj.ToString();
                        float lat = 0.0f;
                        // Values are parsed from their text, so a stored number or a string both
                        // work; text that fails to parse, such as "abc", leaves lat unchanged.
                        if(float.TryParse(latStr, out lat))
                        {
                            cityModel.lat = lat;
                        }
                    }
                }
                
                if(configDictionary.ContainsKey("cityLon"))
                {
                    obj = configDictionary["cityLon"];
                    if(null != obj)
                    {
                        string lonStr = obj.ToString();
                        float lon = 0.0f;
                        if(float.TryParse(lonStr, out lon))
                        {
                            cityModel.lon = lon;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Runs every frame: drives location polling, applies finished search results, and times
        /// out a pending request.
        /// </summary>
        protected override void OnUpdate(float elapsedTime)
        {
            base.OnUpdate(elapsedTime);
            // Polling runs only after a tap has started location successfully.
            if(isAutoLocation && isStarted)
            {
                LocationDeviceType types = Location.GetEnableDevices();
                // With no enabled device the counter is held at 0, so the attempt waits without
                // giving up until a device appears or location is stopped.
                if(types == LocationDeviceType.None)
                {
                    Console.WriteLine("OnUpdate Location--None Devices");
                    loopCount = 0;
                    isEnabled = false;
                }
                else
                {
                    // loopCount climbs 0,1,...,149 over 149 polling frames. On the next frame
                    // loopCount+1 is 150, so the attempt gives up, stops location, clears both
                    // flags and shows the no-GPS hint.
                    if(loopCount + 1 >= 150)
                    {
                        loopCount = 0;
                        isEnabled = false;
                        
                        Location.Stop();
                        isStarted = false;
                        isAutoLocation = false; 

                        loopCount = 0;

                        showToast(UIStringTable.Get(UIStringID.ID_NO_GPS_HINT));
                    }
                    else
                    {
                        isEnabled = true;
                        // The post-increment tests the old value, so data is read when the old
                        // count is 0, 30, 60, 90 and 120: five reads per attempt, the first on the
                        // first frame. The log prints the new value, e.g. 1.
                        if((loopCount++)%30 == 0)
                        {
                            Console.WriteLine("OnUpdate Location--loop:" + loopCount);
                            
                            // A read that yields a position clears isStarted, so later frames stop
                            // polling.
                            getLocationData();
                        }
                    }
                }
            }
            else
            {
                // Keeps the counter at 0 so the next attempt starts fresh.
                loopCount = 0;
                isEnabled = false;
            }   

            //加载数据
            if(hasLoadComplete)
            {
                // Cleared first so each batch of results is applied once.
                hasLoadComplete = false;
                int count = getItemNum();
                // ItemCount is set before refreshing items so the grid covers every new index;
                // cityItemUpdater ignores any null item returned here.
                GridListPanel_search_result.ItemCount = count;
                for(int i =0;i<count;i++)
                {
                    cityItemUpdater(GridListPanel_search_result.GetListItem(i));
                }
                // Shows either the grid or the empty-result label, never both.
                if(count > 0)
                {
                    Label_empty_result.Visible = false;
                    GridListPanel_search_result.Visible = true;
                } 
                else 
                {
                    GridListPanel_search_result.Visible = false;
                    Label_empty_result.Visible = true;
                }
            }

            // Only positive values count, and the callback sets -1 on any reply, so a timeout
            // fires only when no reply arrived. Starting at 1 with HTTP_TIME_OUT 25000, it fires
            // on the first frame where the running sum exceeds 25000.
            if(httpCheckTime > 0)
            {
                httpCheckTime += elapsedTime;
                if(httpCheckTime > HTTP_TIME_OUT)
                {
                    httpCheckTime = -1;
                    // Cancels the request, removes the wait dialog and tells the user it timed
                    // out.
                    NetworkUtil.getInstance().cancelHttp();
                    hideWaitDialog();
                    showToast(UIStringTable.Get(UIStringID.ID_TIMEOUT));
                }
            }
        }

        /// <summary>
        /// Logs the auto-location state when the scene is shown.
        /// </summary>
        protected override void OnShown ()
        {
            base.OnShown ();

            if(!isStarted)
            {
                Console.WriteLine("getLocationData -- start failed.");
            }
            else
            {
                Console.WriteLine("getLocationData -- start succeed.");
                if(!isEnabled)
                {
                    Console.WriteLine("getLocationData -- No enable devices");
                }
                else if(null == locationModel)
                {
                    Console.WriteLine("getLocationData -- Failed to get location data");
                }
            }
        }
        /// <summary>
        /// Reads one location sample. If it has both latitude and longitude, it stops location,
        /// clears the polling flags and saves a CityModel with the coordinates narrowed to float. A
        /// successful save refreshes the main scene and pops. Without a full position it clears
        /// locationModel and OnUpdate reads again later.
        /// </summary>
        private void getLocationData()
        {
            Console.WriteLine("getLocationData -- start");
            LocationData data = Location.GetData();
            LocationModel model = new LocationModel();
            if(data.HasLatitude && data.HasLongitude)
            {
                Console.WriteLine("getLocationData -- end:" + data.ToString());
                Location.Stop();
                isStarted = false;
                isAutoLocation = false; 
                
                model.Latitude = data.Latitude;
                model.Longitude = data.Longitude;
                model.Altitude = data.Altitude;
                locationModel = model;

                bool result = SettingUtil.getInstace().SaveCityModel(new CityModel(){lat=(float)model.Latitude,lon = (float)model.Longitude, name =""});
                if(result)
                {
                    mainScene.GetWeatherForSpecialCity();
                    UISystem.PopScene();
                }
            }
            else
            {
                locationModel = null;
            }
        }

        /// <summary>
        /// Stops location if it is still running, then disposes and detaches the images of most
        /// widgets, removing most of their paths from the ImageAsset cache. Nothing in this class
        /// reloads them, so these widgets show no images after this.
        /// </summary>
        protected override void OnHidden ()
        {
            base.OnHidden();

            if(isStarted)
            {
                Location.Stop();
                isStarted = false;
            }

            ImageBox_background.Image.Dispose();
            ImageBox_background.Image = null;

            ImageBox_main_city.Image.Dispose();
            ImageBox_main_city.Image = null;
            ImageAsset.UnloadFromCache("/Application/assets/main_page_city_bg.png");

            ImageBox_2.Image.Dispose();
            ImageBox_2.Image = null;
            ImageAsset.UnloadFromCache("/Application/assets/city_select_current_city.png");

            ImageBox_3.Image.Dispose();
            ImageBox_3.Image = null;
            ImageAsset.UnloadFromCache("/Application/assets/city_select_search_bg.png");

            Button_delete_input.CustomImage.BackgroundNormalImage.Dispose();
            Button_delete_input.CustomImage.BackgroundPressedImage.Dispose();
            Button_delete_input.CustomImage.BackgroundNormalImage = null;
            Button_delete_input.CustomImage.BackgroundPressedImage = null;
            ImageAsset.UnloadFromCache("/Application/assets/btn_delete_input.png");
            ImageAsset.UnloadFromCache("/Application/assets/btn_delete_input_hl.png");

            // The search button uses one path for both images, so one cache unload covers both.
            Button_search.CustomImage.BackgroundNormalImage.Dispose();
            Button_search.CustomImage.BackgroundPressedImage.Dispose();
            Button_search.CustomImage.BackgroundNormalImage = null;
            Button_search.CustomImage.BackgroundPressedImage = null;
            ImageAsset.UnloadFromCache("/Application/assets/btn_search_city_icon.png");


            ImageBox_auto_location.Image.Dispose();
            ImageBox_auto_location.Image = null;
            ImageAsset.UnloadFromCache("/Application/assets/btn_auto_location.png");

            GridListPanel_search_result.Dispose();
        }

        /// <summary>
        /// Starts an asynchronous search: shows a wait dialog, starts the timeout counter and sends
        /// a GET whose query carries the name escaped by Uri.EscapeDataString, so "new york"
        /// becomes "new%20york". The reply arrives in the callback.
        /// </summary>
        private void searchCityByName(string name)    //search
        {
            showWaitDialog("Loading...");
            httpCheckTime = 1;
            NetworkUtil netUtil = NetworkUtil.getInstance();
            // Asks the places search endpoint for up to 30 matches.
            string url = "http://api.aerisapi.com/places/search?query=name:^"+Uri.EscapeDataString(name)+"&limit=30";

            netUtil.httpGet(url, delegate(FluentHttpAsyncResult ar) {
                // The dialog is hidden and the timeout counter stopped before anything else, so
                // OnUpdate cannot cancel a request that has already answered.
                hideWaitDialog();
                httpCheckTime = -1;
                FluentHttpResponse res = ar.Response;
                // A missing response or any status other than 200 OK shows the timeout message and
                // keeps the old results.
                if(res == null || res.HttpWebResponse == null || res.HttpWebResponse.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    showToast(UIStringTable.Get(UIStringID.ID_TIMEOUT));
                    return;
                }
                
                // The saved body stream is rewound before reading; a body that cannot seek is
                // treated as a failure.
                if (res != null && res.SaveStream != null && res.SaveStream.CanSeek)
                {
                    res.SaveStream.Seek(0, System.IO.SeekOrigin.Begin);
                }
                else
                {
                    showToast(UIStringTable.Get(UIStringID.ID_TIMEOUT));
                    return;
                }
                string jsonStr = FluentHttpRequest.ToString(res.SaveStream);
                if(null != jsonStr && jsonStr.Length > 0)
                {
                    // The parsed list replaces the old results even when empty, so the grid then
                    // gives way to the empty-result label.
                    List<CityModel> list = analyCityJson(jsonStr);
                    int count = list == null ? 0 : list.Count;   
                    if(count >= 0)
                    {
                        // An existing list is cleared and refilled in place, so the grid keeps
                        // reading the same list object.
                        if(null == cityModelList)
                        {
                            cityModelList = list;
                        }
                        else
                        {
                            cityModelList.Clear();
                            foreach(CityModel model in list)
                            {
                                cityModelList.Add(model);
                            }
                        }
                    }  

                    // Only set for a non-empty body; an empty body leaves the old results shown.
                    hasLoadComplete = true;
                }
            });
        }

        /// <summary>
        /// Parses the reply into city models. It expects "success" as a bool and "response" as an
        /// array of objects with loc.long, loc.lat, place.name, place.stateFull and
        /// place.countryFull. A missing key or wrong type throws; the exception is logged and the
        /// models added before it are returned. A false success yields an empty list.
        /// </summary>
        private List<CityModel> analyCityJson(string responseStr)
        {  
            List<CityModel> cityList = new List<CityModel>();
            try
            {
                JsonReader jsonReader = new JsonReader();  
                Dictionary<string,object> dict;    
                dict = jsonReader.Read<Dictionary<string,object>>(responseStr);
                
                bool success= (bool)dict["success"];
                if(success)
                {  
                    System.Array response = (System.Array)dict["response"] ;
                    
                    int l = response.Length;   
                    if(l > 0)
                    {
                        for(int i = 0;i<l;i++)
                        {
                            CityModel cityModel = new CityModel();

                            System.Collections.Generic.Dictionary<string, object> result  =  (System.Collections.Generic.Dictionary<string, object>) response.GetValue(i);  

                            System.Collections.Generic.Dictionary<string, object> loc  =  (System.Collections.Generic.Dictionary<string, object>) result["loc"];  
                            // Coordinates pass through ToString and float.Parse, so any numeric
                            // type the reader produced is accepted.
                            float lon = float.Parse(loc["long"].ToString());
                            float lat = float.Parse(loc["lat"].ToString());

                            cityModel.lon = lon;
                            cityModel.lat =lat;

                            System.Collections.Generic.Dictionary<string, object> place  =  (System.Collections.Generic.Dictionary<string, object>) result["place"]; 

                            string name = place["name"].ToString();
                            string state = place["stateFull"].ToString();
                            string country = place["countryFull"].ToString();

                            // For a place with name "heilbronn", stateFull "Baden-Wurttemberg" and
                            // countryFull "Germany", displayName becomes "heilbronn
                            // Baden-Wurttemberg Germany" and name stays "heilbronn".
                            cityModel.displayName = (name + " " + state + " " +country);
                            cityModel.name = name;

                            cityList.Add(cityModel);
                        }                    
                    }
                }   
            } 
            catch (Exception e)
            {
                Console.WriteLine("analyCityJson exception:" + e);
            }
            return cityList;
        }

	}
}

    /*  for jsonStr 
        {
        "success":true,
        "error":null,
        "response":
            [
                {
                     "loc":
                         { "long":9.20736,   "lat":48.71142  },
                         "distance":3760.2,  "bearing":168.72,
                         "place":{
                                      "name":"tuebingen",
                                  "state":"bw", "stateFull":"Baden-Wurttemberg", "country":"de", "countryFull":"Germany"},
                         "profile":
                                       {
                                            "tz":"Europe/Berlin", "elevM":341},
                                       "ulevel":0,                            
                                       "id":"_753c8a2f9fa8fb37d17022b3fe9665429a08efd2"
                },
                {
                "loc":{
                "long":9.09333,
                "lat":49.06333},
                "distance":13933.8,"bearing":4.35,
                "place":{"name":"heilbronn","state":"bw","stateFull":"Baden-Wurttemberg","country":"de","countryFull":"Germany"},
                "profile":{
                "tz":"Europe/Berlin",  "elevM":157},
                "ulevel":0,"id":"_8436183bc2760cb9397177aa9c6d4f770eefd605"
                }
            ]   
        }   */
