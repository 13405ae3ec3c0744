/*
 * Runs the main weather screen. It builds the widgets, reads the saved unit and city from the
 * shared-preferences store, and then either fetches weather for the saved coordinates or starts
 * GPS, which OnUpdate polls until a reading arrives. Weather comes from two chained HTTP requests:
 * the current observation, then the forecast. Their JSON fills weatherList, with today at index 0
 * and later days after it. The parsers only fill data and clear hasRefreshWeather; OnUpdate then
 * sees four or more entries and pushes today's details and the list panel to the screen. OnUpdate
 * also redraws the clock once a minute and cancels a request once the httpCheckTime watchdog
 * passes HTTP_TIME_OUT.
 */
namespace SolarWeather
{
    using Sce.PlayStation.Core;
    using Sce.PlayStation.Core.Device;
    using Sce.PlayStation.HighLevel.UI;

    using System;
    using System.IO;
    using System.Collections.Generic;
    using Sce.PlayStation.Core.Imaging;

    using FluentHttp;
    using JsonFx.Json;
    using library_SharePreferences;

    /// <summary>
    /// All screen state lives in instance fields. The HTTP callbacks and OnUpdate pass work to each
    /// other through weatherList, hasRefreshWeather and httpCheckTime rather than by calling one
    /// another. The wait dialog, toasts, RootWidget and the design size all come from BaseScene.
    /// </summary>
    public class MainScene : BaseScene
    {
        /// <summary>
        /// Limit for one weather fetch. OnUpdate compares httpCheckTime against it after adding
        /// each frame's elapsedTime, so it is in the same units as elapsedTime. It is static and
        /// not readonly, so a change applies to every instance. The watchdog starts at 1, not 0, so
        /// with this value the cancel fires once the summed elapsedTime passes 24999.
        /// </summary>
        public static float HTTP_TIME_OUT = 25000.0f;
        /// <summary>
        /// These unit signs are appended to every temperature string. Label_temp_unit_switch shows
        /// one of them as the current unit, and UpdateLanguage writes the SHESHIDU sign as a
        /// literal.
        /// </summary>
        public const string SHESHIDU = "℃";
        public const string HUASHI = "℉";

        /// <summary>
        /// These widget references are created and named in InitializeWidget and placed in
        /// SetWidgetLayout, so none of them can be used before InitializeWidget runs.
        /// Label_today_clother receives the humidity line. ImageBox_3 and Label_apm are the pair
        /// the Is24Hour setter hides.
        /// </summary>
        ImageBox ImageBox_background;
        ImageBox ImageBox_main_city;
        ImageBox ImageBox_main_icon;
        ImageBox ImageBox_5;
        Label Label_city_name;
        ImageBox ImageBox_btn_refresh;
        ImageBox ImageBox_3;
        Label Label_apm;
        ImageBox ImageBox_1;
        Label Label_today_date;
        Label Label_last_update_time;
        Panel Panel_other_day;
        ImageBox ImageBox_2;
        Label Label_2;
        Panel Panel_next_1;
        Label Label_next_1;
        Label Label_next_1_max_temp;
        Label Label_next_1_min_temp;
        ImageBox ImageBox_next_1_weather;
        Panel Panel_next_2;
        Label Label_next_2;
        Label Label_next_2_max_temp;
        Label Label_next_2_min_temp;
        ImageBox ImageBox_next_2_weather;
        Panel Panel_next_3;
        Label Label_next_3;
        Label Label_next_3_max_temp;
        Label Label_next_3_min_temp;
        ImageBox ImageBox_next_3_weather;
        /// <summary>
        /// Shows the forecast rows. notifyWeatherListDatasetChanged sizes its single section to
        /// weatherList.Count, and WeatherItemUpdater fills each row.
        /// </summary>
        ListPanel weather_listPanel;
        Label Label_today_temp;
        Label Label_today_weather;
        Label Label_today_max_temp;
        Label Label_today_min_temp;
        Label Label_today_clother;
        Label Label_today_windspeed;
        Label Label_today_winddir;
        Label Label_today_visibility;
        ImageBox ImageBox_today_weather_icon;
        ImageBox ImageBox_4;
        Label Label_temp_unit_switch;

        /// <summary>
        /// Holds the last orientation passed to SetWidgetLayout. The onShowing and onShown handlers
        /// read it.
        /// </summary>
        private LayoutOrientation _currentLayoutOrientation;

        /// <summary>
        /// Set from a complete GPS reading in getLocationData and cleared to null when a reading
        /// lacks latitude or longitude.
        /// </summary>
        private LocationModel locationModel;
        /// <summary>
        /// initConfigInfo creates it on first use and keeps it across calls. A config key that
        /// later goes missing therefore leaves the previous name or coordinate in place.
        /// </summary>
        private CityModel cityModel;
        /// <summary>
        /// Null until the first observation response. After that, index 0 is today (the current
        /// observation merged with the first forecast period) and higher indices are further
        /// forecast periods. The display paths in OnUpdate and refreshDisplayTemp need at least
        /// four entries.
        /// </summary>
        private List<WeatherModel> weatherList;

        /// <summary>
        /// Request watchdog. Any value not above 0 (normally -1) means idle, and getWeather arms it
        /// by setting 1. OnUpdate adds elapsedTime while it is positive. The failure paths, the
        /// timeout itself and the forecast callback set it back to -1.
        /// </summary>
        private float httpCheckTime = -1;

        /// <summary>
        /// One collection is reused for the life of the scene. notifyWeatherListDatasetChanged
        /// clears it, adds one section, and assigns it to the list panel again.
        /// </summary>
        private ListSectionCollection weatherListPanelSections = new ListSectionCollection();

        public MainScene()
            : base()
        {
            // Widgets must exist before anything below runs, because the property setters in
            // RefreshLoadConfigInfo and the touch handlers write straight into them.
            InitializeWidget();

            // Applies the clock format, wallpaper and text colour. is24Hour starts false, so a
            // stored 12-hour setting changes nothing, and the layout from SetWidgetLayout, which
            // already matches 12-hour mode, stays as it is.
            RefreshLoadConfigInfo();

            // Each touch handler acts only on the Down phase of the primary touch, so one tap runs
            // its action once and not again on later touch phases.
            Label_city_name.TouchEventReceived += (sender, e) =>
            {
                if (e.TouchEvents.PrimaryTouchEvent.Type == TouchEventType.Down)
                {
                    // The city scene gets this instance through its mainScene field. It is pushed
                    // on top, so this scene stays on the stack underneath.
                    UISystem.PushScene(new CitySelectScene() { mainScene = this });
                }
            };
            ImageBox_main_icon.TouchEventReceived += (sender, e) =>
            {
                if (e.TouchEvents.PrimaryTouchEvent.Type == TouchEventType.Down)
                {
                    UISystem.PushScene(new SettingScene() { HomeScene = this });
                }
            };
            ImageBox_btn_refresh.TouchEventReceived += (sender, e) =>
            {
                if (e.TouchEvents.PrimaryTouchEvent.Type == TouchEventType.Down)
                {
                    // Refresh repeats the startup load. It re-reads the stored unit and city, then
                    // either fetches weather for the saved coordinates or starts a new GPS
                    // session.
                    initConfigInfo();
                }
            };
            Label_temp_unit_switch.TouchEventReceived += (sender, e) =>
            {
                if (e.TouchEvents.PrimaryTouchEvent.Type == TouchEventType.Down)
                {
                    // The new choice is saved before isSheShiDu is flipped. While the flag is
                    // true, the switch moves to HUASHI and stores false, and the reverse. After
                    // the flip, the saved value and the flag agree.
                    if (isSheShiDu)
                    {
                        Label_temp_unit_switch.Text = HUASHI;
                        SettingUtil.getInstace().SaveSheShiDu(false);
                    }
                    else
                    {
                        Label_temp_unit_switch.Text = SHESHIDU;
                        SettingUtil.getInstace().SaveSheShiDu(true);
                    }

                    isSheShiDu = !isSheShiDu;
                    // Only temperatures are redrawn, and refreshDisplayTemp does nothing when
                    // fewer than four days are loaded. Rebuilding the section then reassigns it to
                    // the panel so the rows are refreshed through WeatherItemUpdater in the new
                    // unit.
                    refreshDisplayTemp();
                    notifyWeatherListDatasetChanged();
                }
            };

            // The first load starts before the list panel is wired to its sections and updater.
            // The parsers only fill weatherList and flags, and the panel is first refreshed from
            // OnUpdate, after the next line has run.
            initConfigInfo();

            initWeatherListPanel();
        }

        /// <summary>
        /// Connects the panel to the shared section collection and to WeatherItemUpdater. The row
        /// creator was set in InitializeWidget, so creating rows and filling them are set up in two
        /// places.
        /// </summary>
        private void initWeatherListPanel()
        {
            weather_listPanel.Sections = weatherListPanelSections;
            weather_listPanel.SetListItemUpdater(WeatherItemUpdater);
        }

        /// <summary>
        /// Fills one list row. The row's Index is used directly as an index into weatherList, so
        /// row 0 shows today and row n shows forecast entry n. A row that is not a WeatherItem, or
        /// whose index is past the end of the list, is left unchanged.
        /// </summary>
        private void WeatherItemUpdater(ListPanelItem panelItem)
        {
            if (null != panelItem && panelItem is WeatherItem)
            {
                WeatherItem weatherItem = panelItem as WeatherItem;
                int index = weatherItem.Index;
                if (index < weatherList.Count)
                {
                    WeatherModel weatherModel = weatherList[index];
                    weatherItem.setWeatherModel(weatherModel);
                }
            }
        }

        /// <summary>
        /// Rebuilds the single section so its row count equals weatherList.Count, or 0 while
        /// weatherList is null. The panel picks up the new count when Sections is assigned again.
        /// Example: a forecast with seven periods leaves seven entries, giving a section of seven
        /// rows.
        /// </summary>
        private void notifyWeatherListDatasetChanged()
        {
            this.weatherListPanelSections.Clear();
            this.weatherListPanelSections.Add(new ListSection("sections", weatherList == null ? 0 : weatherList.Count));

            weather_listPanel.Sections = weatherListPanelSections;
        }

        /// <summary>
        /// Rewrites only temperatures from data already loaded, in the unit isSheShiDu selects:
        /// today's current, minimum and maximum, plus the minimum and maximum of entries 1 to 3. It
        /// reads indices 0 to 3, so with fewer than four entries it does nothing. Condition text,
        /// icons and weekday names are left alone.
        /// </summary>
        private void refreshDisplayTemp()
        {
            if (this.weatherList != null && this.weatherList.Count >= 4)
            {
                WeatherModel weatherModel = this.weatherList[0];

                string tempUnit = isSheShiDu ? SHESHIDU : HUASHI;
                // A float joined to the sign uses the float's default string form. For example,
                // tempC 21.5 with SHESHIDU gives 21.5℃, and 20 gives 20℃.
                Label_today_temp.Text = (isSheShiDu ? weatherModel.tempC : weatherModel.tempF) + tempUnit;

                string tempMinStr = (isSheShiDu ? weatherModel.minTempC : weatherModel.minTempF) + tempUnit;
                Label_today_min_temp.Text = string.Format(UIStringTable.Get(UIStringID.ID_TODAY_MIN_TEMP_FORMAT), tempMinStr);
                string tempMaxStr = (isSheShiDu ? weatherModel.maxTempC : weatherModel.maxTempF) + tempUnit;
                Label_today_max_temp.Text = string.Format(UIStringTable.Get(UIStringID.ID_TODAY_MAX_TEMP_FORMAT), tempMaxStr);

                // Entries 1 to 3 feed the three fixed next-day panels. The horizontal layout hides
                // those panels, but their labels are still kept in the current unit.
                weatherModel = this.weatherList[1];
                tempMinStr = (isSheShiDu ? weatherModel.minTempC : weatherModel.minTempF) + tempUnit;
                Label_next_1_min_temp.Text = string.Format(UIStringTable.Get(UIStringID.ID_OTHER_MIN_TEMP_FORMAT), tempMinStr);
                tempMaxStr = (isSheShiDu ? weatherModel.maxTempC : weatherModel.maxTempF) + tempUnit;
                Label_next_1_max_temp.Text = string.Format(UIStringTable.Get(UIStringID.ID_OTHER_MAX_TEMP_FORMAT), tempMaxStr);

                weatherModel = this.weatherList[2];
                tempMinStr = (isSheShiDu ? weatherModel.minTempC : weatherModel.minTempF) + tempUnit;
                Label_next_2_min_temp.Text = string.Format(UIStringTable.Get(UIStringID.ID_OTHER_MIN_TEMP_FORMAT), tempMinStr);
                tempMaxStr = (isSheShiDu ? weatherModel.maxTempC : weatherModel.maxTempF) + tempUnit;
                Label_next_2_max_temp.Text = string.Format(UIStringTable.Get(UIStringID.ID_OTHER_MAX_TEMP_FORMAT), tempMaxStr);

                weatherModel = this.weatherList[3];
                tempMinStr = (isSheShiDu ? weatherModel.minTempC : weatherModel.minTempF) + tempUnit;
                Label_next_3_min_temp.Text = string.Format(UIStringTable.Get(UIStringID.ID_OTHER_MIN_TEMP_FORMAT), tempMinStr);
                tempMaxStr = (isSheShiDu ? weatherModel.maxTempC : weatherModel.maxTempF) + tempUnit;
                Label_next_3_max_temp.Text = string.Format(UIStringTable.Get(UIStringID.ID_OTHER_MAX_TEMP_FORMAT), tempMaxStr);
            }
        }

        /// <summary>
        /// True shows the C fields with SHESHIDU; false shows the F fields with HUASHI.
        /// initConfigInfo overwrites it from the stored config value whenever that key is present.
        /// </summary>
        private bool isSheShiDu = true;

        /// <summary>
        /// Whole minutes derived from CalendarUtil's second count. The date is redrawn only when
        /// this value changes, and starting at 0 makes the first frame redraw unless the clock also
        /// reads minute 0.
        /// </summary>
        private long currDateTimeMinutes = 0;
        /// <summary>
        /// Last formatted date text. OnShown reapplies it.
        /// </summary>
        private string currDateTime = null;

        /// <summary>
        /// GPS polling state. isStarted is true while Location runs and OnUpdate should poll it.
        /// isEnabled records whether a location device was available on the last polled frame.
        /// loopCount counts polled frames toward the 150-frame limit.
        /// </summary>
        private bool isStarted = false;
        private bool isEnabled = false;
        private int loopCount = 0;
        /// <summary>
        /// False tells OnUpdate to push weatherList to the screen. analyWeatherJson clears it after
        /// each forecast parse, and OnUpdate sets it once the push has been made.
        /// </summary>
        private bool hasRefreshWeather = false;

        /// <summary>
        /// is24Hour backs the Is24Hour property. isNeedUpdateHourSetting makes OnUpdate reformat
        /// the date within the current minute after the format changes.
        /// </summary>
        private bool is24Hour = false;
        private bool isNeedUpdateHourSetting = false;

        protected override void OnUpdate(float elapsedTime)
        {
            base.OnUpdate(elapsedTime);

            // The clock text is rebuilt only when the whole-minute value changes. Example:
            // timestamps 3599 and 3600 give minutes 59 and 60, so the second frame redraws; 3600
            // through 3659 all give 60 and cause no further redraw.
            long timeStamp = CalendarUtil.getInstance().GetCurrentTimeForSeconds();
            long timeMinutes = timeStamp / 60;
            if (timeMinutes != currDateTimeMinutes || isNeedUpdateHourSetting)
            {
                // The flag is cleared here, so one format change causes exactly one extra redraw.
                if (isNeedUpdateHourSetting)
                {
                    isNeedUpdateHourSetting = false;
                }
                currDateTimeMinutes = timeMinutes;
                this.currDateTime = CalendarUtil.getInstance().getFormatWeatherDateDescription(timeStamp, Is24Hour);
                this.Label_today_date.Text = this.currDateTime;

                Label_apm.Text = CalendarUtil.getInstance().getFormatWeatherAPMDescription(timeStamp);
            }

            // GPS polling is counted in frames, not time. loopCount values 0, 30, 60, 90 and 120
            // each trigger a getLocationData read, five reads in all. When loopCount reaches 149,
            // 149+1 is no longer below 150, so GPS stops, the counter resets and the no-GPS toast
            // appears. A complete reading in getLocationData clears isStarted and ends the loop
            // sooner.
            if (isStarted)
            {
                // While no location device is available, the frame is skipped without advancing
                // loopCount. Polling simply waits until a device appears.
                if (Location.GetEnableDevices() == LocationDeviceType.None)
                {
                    isEnabled = false;
                }
                else
                {
                    if (loopCount + 1 >= 150)
                    {
                        isEnabled = false;
                        Location.Stop();
                        isStarted = false;
                        loopCount = 0;
                        showToast(UIStringTable.Get(UIStringID.ID_NO_GPS_HINT));
                    }
                    else
                    {
                        isEnabled = true;
                        // Post-increment: the test sees the old value, so the first polled frame
                        // (loopCount 0) reads at once.
                        if (loopCount++ % 30 == 0)
                        {
                            getLocationData();
                        }
                    }
                }
            }
            // Pushes one forecast load to the screen. It waits for four entries because the
            // display methods index up to weatherList[3], and it checks again every frame until
            // then. Only today's details and the list panel are refreshed here; the three fixed
            // next-day panels are not.
            if (!hasRefreshWeather)
            {
                if (null != weatherList && weatherList.Count >= 4)
                {
                    hasRefreshWeather = true;
                    WeatherModel weatherModel = weatherList[0];
                    refreshWeatherForToday(weatherModel);
                    notifyWeatherListDatasetChanged();
                }
            }

            // Watchdog for the fetch. The value getWeather sets to 1 grows by elapsedTime each
            // frame until a callback resets it or it passes HTTP_TIME_OUT. When it passes, the
            // request is cancelled through NetworkUtil, the wait dialog closes and the timeout
            // toast shows. It is not re-armed between the observation and forecast requests, so
            // the two requests share one budget.
            if (httpCheckTime > 0)
            {
                httpCheckTime += elapsedTime;
                if (httpCheckTime > HTTP_TIME_OUT)
                {
                    httpCheckTime = -1;
                    NetworkUtil.getInstance().cancelHttp();
                    hideWaitDialog();
                    showToast(UIStringTable.Get(UIStringID.ID_TIMEOUT));
                }
            }
        }

        /// <summary>
        /// Reads one GPS sample. A sample with both latitude and longitude stops Location and ends
        /// polling. It then saves the coordinates under cityLat and cityLon in the store
        /// initConfigInfo reads, and starts a weather fetch with the doubles narrowed to float. A
        /// sample missing either coordinate only clears the locationModel field, and OnUpdate keeps
        /// polling.
        /// </summary>
        private void getLocationData()
        {
            Console.WriteLine("getLocationData -- start");
            LocationData locationData = Location.GetData();

            Console.WriteLine("lat:" + locationData.Latitude + " lon:" + locationData.Longitude + " alt:" + locationData.Altitude);
            // This local hides the field of the same name; the field is assigned only after a
            // complete reading.
            LocationModel locationModel = new LocationModel();
            if (locationData.HasLatitude && locationData.HasLongitude)
            {
                Console.WriteLine("getLocationData -- end:" + locationData.ToString());
                Location.Stop();
                isStarted = false;
                locationModel.Latitude = locationData.Latitude;
                locationModel.Longitude = locationData.Longitude;
                locationModel.Altitude = locationData.Altitude;

                this.locationModel = locationModel;
                // The coordinates are stored as doubles. initConfigInfo reads them back with
                // ToString and float.TryParse, so later loads use float precision.
                library_SharePreferences.SharedPreference.getInstance().editor("sola_weather_config_info").PutDouble("cityLat", locationModel.Latitude).PutDouble("cityLon", locationModel.Longitude).Commit();

                getWeather((float)(locationModel.Latitude), (float)(locationModel.Longitude));
            }
            else
            {
                this.locationModel = null;
            }
        }

        /// <summary>
        /// Current wallpaper path, compared by the MainBgPath setter. The setter reloads only when
        /// a different path arrives, so a stored path equal to this initial value keeps the image
        /// InitializeWidget loaded.
        /// </summary>
        string mainBgPath = "/Application/assets/wallpaper/10001/main_page_background.jpg";

        /// <summary>
        /// Reapplies the cached date text and the last-update line when the scene is shown, without
        /// waiting for the next minute change.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();

            Label_today_date.Text = this.currDateTime;
            refreshLastUpdatedTime();
        }

        /// <summary>
        /// Puts the text from CalendarUtil.getLastUpdatedTime into the localized format string. It
        /// runs from OnShown and at the end of each refresh of today's details.
        /// </summary>
        private void refreshLastUpdatedTime()
        {
            string lastUpdateTimeStr = CalendarUtil.getInstance().getLastUpdatedTime();
            string msg = string.Format(UIStringTable.Get(UIStringID.ID_LAST_UPDATE_TIME_STR), lastUpdateTimeStr);
            Label_last_update_time.Text = msg;
        }
		/// <summary>
		/// Writes every detail label for one day; OnUpdate always passes weatherList[0]. For the
		/// empty model getWeather adds when no observation was parsed, the current temperature
		/// label is hidden, but the other labels are still written from that model's default
		/// values. The city name prefers the one stored in settings and falls back to the model's
		/// name.
		/// </summary>
		private void refreshWeatherForToday(WeatherModel weatherModel)
        {
            Label_today_temp.Text = isSheShiDu ? (weatherModel.tempC + SHESHIDU) : (weatherModel.tempF + HUASHI);
            if (weatherModel.isEmpty)
            {
                Label_today_temp.Visible = false;
            }
            else
            {
                Label_today_temp.Visible = true;
            }

            string weather = weatherModel.weather;
            if (null == weather)
                weather = "";
            Label_today_weather.Text = string.Format(UIStringTable.Get(UIStringID.ID_TODAY_WEATHER_FORMAT), weather);

            float tempMin = (isSheShiDu ? weatherModel.minTempC : weatherModel.minTempF);
            string tempMinStr = tempMin + (isSheShiDu ? SHESHIDU : HUASHI);
            string msg1 = string.Format(UIStringTable.Get(UIStringID.ID_TODAY_MIN_TEMP_FORMAT), tempMinStr);
            Label_today_min_temp.Text = msg1;

            float tempMax = (isSheShiDu ? weatherModel.maxTempC : weatherModel.maxTempF);
            string tempMaxStr = tempMax + (isSheShiDu ? SHESHIDU : HUASHI);
            string msg2 = string.Format(UIStringTable.Get(UIStringID.ID_TODAY_MAX_TEMP_FORMAT), tempMaxStr);
            Label_today_max_temp.Text = msg2;

            float humidity = weatherModel.humidity;
            string humidityStr = "" + humidity;
            string msg3 = string.Format(UIStringTable.Get(UIStringID.ID_TODAY_HUMIDITY_FORMAT), humidityStr);
            Label_today_clother.Text = msg3;

            string cityName = SettingUtil.getInstace().GetCityName();
            if (null == cityName)
            {
                cityName = weatherModel.name;
            }
            Label_city_name.Text = cityName;

            // The icon field is a file name under the weather assets folder; a null or empty name
            // leaves the image box empty. The previous image is disposed and removed from the
            // image cache before the new one is set, so repeated refreshes do not keep old icons
            // cached.
            string weatherIcon = weatherModel.icon;
            ImageAsset weatherIconImage = null;
            if (!string.IsNullOrEmpty(weatherIcon))
            {
                weatherIconImage = new ImageAsset("/Application/assets/weather/" + weatherIcon);
            }
            if (null != ImageBox_today_weather_icon.Image)
            {
                ImageBox_today_weather_icon.Image.Dispose();
                if (null != ImageBox_today_weather_icon.Image.FilePath)
                {
                    ImageAsset.UnloadFromCache(ImageBox_today_weather_icon.Image.FilePath);
                }
                ImageBox_today_weather_icon.Image = null;
            }
            this.ImageBox_today_weather_icon.Image = weatherIconImage;

            // Wind speed and visibility are strings copied from the observation. The km/h and km
            // suffixes are appended after formatting, outside the localized format.
            string windSpeed = weatherModel.windSpeed;
            string msg4 = string.Format(UIStringTable.Get(UIStringID.ID_WIND_SPEED), windSpeed) + " km/h";
            Label_today_windspeed.Text = msg4;

            string windDir = weatherModel.windDir;
            string msg5 = string.Format(UIStringTable.Get(UIStringID.ID_WIND_DIR), windDir);
            Label_today_winddir.Text = msg5;

            string visibilityKM = weatherModel.visibilityKM;
            string msg6 = string.Format(UIStringTable.Get(UIStringID.ID_VISIBILITY), visibilityKM) + " km";
            Label_today_visibility.Text = msg6;

            refreshLastUpdatedTime();
        }

        /// <summary>
        /// Fills the three fixed next-day panels from entries 1 to 3 of the given list. It skips
        /// index 0 (today), stops when it reaches index 4, and changes nothing unless the list has
        /// at least four entries. Each case repeats the dispose, unload and replace steps used for
        /// today's icon. The default label shares the body of case 3, but inside the switch the
        /// index is always 1, 2 or 3.
        /// </summary>
        private void refreshWeatherForOtherDays(List<WeatherModel> weatherModelList)
        {
            if (null != weatherModelList && weatherModelList.Count >= 4)
            {
                int index = -1;
                foreach (WeatherModel weatherModel in weatherModelList)
                {
                    index++;
                    if (index > 0 && index < 4)
                    {
                        switch (index)
                        {
                            case 1:
                                // The weekday text comes from the period timestamp that
                                // analyWeatherJson parsed.
                                Label_next_1.Text = CalendarUtil.getInstance().GetFormatWeekdayDescription(weatherModel.timestamp);
                                string maxTemp1 = (isSheShiDu ? (weatherModel.maxTempC + "℃") : (weatherModel.maxTempF + "℉"));
                                Label_next_1_max_temp.Text = string.Format(UIStringTable.Get(UIStringID.ID_OTHER_MAX_TEMP_FORMAT), maxTemp1);
                                string minTemp1 = (isSheShiDu ? weatherModel.minTempC : weatherModel.minTempF) + (isSheShiDu ? "℃" : "℉");
                                Label_next_1_min_temp.Text = string.Format(UIStringTable.Get(UIStringID.ID_OTHER_MIN_TEMP_FORMAT), minTemp1);
                                string weatherIcon1 = weatherModel.icon;
                                ImageAsset weatherIconImage1 = null;
                                if (!string.IsNullOrEmpty(weatherIcon1))
                                {
                                    weatherIconImage1 = new ImageAsset("/Application/assets/weather/" + weatherIcon1);
                                }
                                if (null != ImageBox_next_1_weather.Image)
                                {
                                    ImageBox_next_1_weather.Image.Dispose();
                                    if (null != ImageBox_next_1_weather.Image.FilePath)
                                    {
                                        ImageAsset.UnloadFromCache(ImageBox_next_1_weather.Image.FilePath);
                                    }
                                    ImageBox_next_1_weather.Image = null;
                                }
                                this.ImageBox_next_1_weather.Image = weatherIconImage1;
                                break;
                            case 2:
                                Label_next_2.Text = CalendarUtil.getInstance().GetFormatWeekdayDescription(weatherModel.timestamp);
                                string maxTemp2 = (isSheShiDu ? weatherModel.maxTempC : weatherModel.maxTempF) + (isSheShiDu ? "℃" : "℉");
                                Label_next_2_max_temp.Text = string.Format(UIStringTable.Get(UIStringID.ID_OTHER_MAX_TEMP_FORMAT), maxTemp2);
                                string minTemp2 = (isSheShiDu ? weatherModel.minTempC : weatherModel.minTempF) + (isSheShiDu ? "℃" : "℉");
                                Label_next_2_min_temp.Text = string.Format(UIStringTable.Get(UIStringID.ID_OTHER_MIN_TEMP_FORMAT), minTemp2);
                                string weatherIcon2 = weatherModel.icon;
                                ImageAsset weatherIconImage2 = null;
                                if (!string.IsNullOrEmpty(weatherIcon2))
                                {
                                    weatherIconImage2 = new ImageAsset("/Application/assets/weather/" + weatherIcon2);
                                }
                                if (null != ImageBox_next_2_weather.Image)
                                {
                                    ImageBox_next_2_weather.Image.Dispose();
                                    if (null != ImageBox_next_2_weather.Image.FilePath)
                                    {
                                        ImageAsset.UnloadFromCache(ImageBox_next_2_weather.Image.FilePath);
                                    }
                                    ImageBox_next_2_weather.Image = null;
                                }
                                this.ImageBox_next_2_weather.Image = weatherIconImage2;
                                break;
                            case 3:
                            default:
                                Label_next_3.Text = CalendarUtil.getInstance().GetFormatWeekdayDescription(weatherModel.timestamp);
                                string maxTemp3 = (isSheShiDu ? weatherModel.maxTempC : weatherModel.maxTempF) + (isSheShiDu ? "℃" : "℉");
                                Label_next_3_max_temp.Text = string.Format(UIStringTable.Get(UIStringID.ID_OTHER_MAX_TEMP_FORMAT), maxTemp3);
                                string minTemp3 = (isSheShiDu ? weatherModel.minTempC : weatherModel.minTempF) + (isSheShiDu ? "℃" : "℉");
                                Label_next_3_min_temp.Text = string.Format(UIStringTable.Get(UIStringID.ID_OTHER_MIN_TEMP_FORMAT), minTemp3);
                                string weatherIcon3 = weatherModel.icon;
                                ImageAsset weatherIconImage3 = null;
                                if (!string.IsNullOrEmpty(weatherIcon3))
                                {
                                    weatherIconImage3 = new ImageAsset("/Application/assets/weather/" + weatherIcon3);
                                }
                                if (null != ImageBox_next_3_weather.Image)
                                {
                                    ImageBox_next_3_weather.Image.Dispose();
                                    if (null != ImageBox_next_3_weather.Image.FilePath)
                                    {
                                        ImageAsset.UnloadFromCache(ImageBox_next_3_weather.Image.FilePath);
                                    }
                                    ImageBox_next_3_weather.Image = null;
                                }
                                this.ImageBox_next_3_weather.Image = weatherIconImage3;
                                break;
                        }
                    }
                    else if (index >= 4)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Loads settings from the sola_weather_config_info store and decides how weather is
        /// obtained. Keys that are present update isSheShiDu and cityModel; a missing key keeps the
        /// current value. If both coordinates end up 0 (never saved, or unparsable on first use),
        /// GPS is started, or the no-GPS toast shows when no device is available. Otherwise the
        /// city name is saved and weather is fetched for the stored coordinates.
        /// </summary>
        private void initConfigInfo()
        {
            SharedPreference sharedPreference = SharedPreference.getInstance();
            string configPreferencesName = "sola_weather_config_info";
            Editor configEditor = sharedPreference.editor(configPreferencesName);
            Dictionary<string, object> configDictionary = configEditor.configDictionary;
            if (null != configDictionary)
            {
                object obj;
                if (configDictionary.ContainsKey("isSheShiDu"))
                {
                    obj = configDictionary["isSheShiDu"];
                    if (null != obj)
                    {
                        int isSheShiDu_tmp = 0;
                        // isSheShiDu becomes true only when the stored text parses as the integer
                        // 0. Example: stored 0 gives true; stored 1 gives false; text that is not
                        // an integer also gives false.
                        isSheShiDu = int.TryParse(obj.ToString(), out isSheShiDu_tmp) && isSheShiDu_tmp == 0;
                    }
                }
                // cityModel survives between calls, so only the keys present now overwrite its
                // fields.
                if (null == this.cityModel)
                {
                    this.cityModel = new CityModel();
                }
                if (configDictionary.ContainsKey("cityName"))
                {
                    obj = configDictionary["cityName"];
                    if (null != obj)
                        cityModel.name = obj.ToString();
                }
                if (configDictionary.ContainsKey("cityLat"))
                {
                    obj = configDictionary["cityLat"];
                    if (null != obj)
                    {
                        string cityLatStr = obj.ToString();
                        float result = 0;
                        // A value that fails to parse keeps the previous latitude (0 on first
                        // use). If longitude is also 0, the flow below takes the GPS path.
                        if(float.TryParse(cityLatStr, out result))
                        {
                            cityModel.lat = result;
                        }
                    }
                }
                if (configDictionary.ContainsKey("cityLon"))
                {
                    obj = configDictionary["cityLon"];
                    if (null != obj)
                    {
                        string cityLonStr = obj.ToString();
                        float result = 0;
                        if (float.TryParse(cityLonStr, out result))
                        {
                            cityModel.lon = result;
                        }
                    }
                }
            }

            // Matches the switch to the stored unit, replacing the literal sign UpdateLanguage set
            // during construction.
            Label_temp_unit_switch.Text = isSheShiDu ? SHESHIDU : HUASHI;

            // Exactly 0,0 is treated as having no saved location, so a real point at 0,0 would
            // also go to GPS.
            if (this.cityModel.lat == 0 && this.cityModel.lon == 0)
            {
                if (Location.GetEnableDevices() == LocationDeviceType.None)
                {
                    showToast(UIStringTable.Get(UIStringID.ID_NO_GPS_HINT));
                }
                else
                {
                    // Resets the frame counter for a new GPS session. isStarted takes the result
                    // of Location.Start, so a false result means OnUpdate does not poll.
                    loopCount = 0;
                    isStarted = Location.Start();
                }
            }
            else
            {
                // The name is written back to settings before the fetch, because
                // refreshWeatherForToday shows the settings name in preference to the observed
                // one.
                SettingUtil.getInstace().SaveCityName(this.cityModel.name);
                getWeather(this.cityModel.lat, this.cityModel.lon);
            }
        }

        /// <summary>
        /// Writes two sample keys, tag_1 and tag_8, into the same config store and commits them
        /// together through the editor's chained calls.
        /// </summary>
        private void testSharedPreferences()
        {
            SharedPreference sharedPreference = SharedPreference.getInstance();
            string configPreferencesName = "sola_weather_config_info";
            Editor configEditor = sharedPreference.editor(configPreferencesName);
            configEditor.PutString("tag_1", "change tag 1").
            PutLong("tag_8", 2).
            Commit();
        }

        /// <summary>
        /// Public entry that repeats the startup load, so a city whose name and coordinates are now
        /// in the config store is fetched.
        /// </summary>
        public void GetWeatherForSpecialCity()
        {
            initConfigInfo();
        }

        /// <summary>
        /// A change of format moves the date box by 61 pixels and shows or hides ImageBox_3 and
        /// Label_apm. Positions are measured from the root width: at 960, 24-hour mode puts
        /// ImageBox_1 at 723 and the date at 730, and 12-hour mode puts them at 662 and 670, the
        /// same values SetWidgetLayout uses. Setting the current value does nothing; a change asks
        /// OnUpdate to reformat the date.
        /// </summary>
        public bool Is24Hour
        {
            get
            {
                return is24Hour;
            }
            set
            {
                if(is24Hour != value)
                {
                    is24Hour = value;

                    int width = (int)this.RootWidget.Width;
                    if (is24Hour)
                    {
                        ImageBox_1.SetPosition(width - 237, ImageBox_1.Y);
                        Label_today_date.SetPosition(width - 230, Label_today_date.Y);
                        this.ImageBox_3.Visible = false;
                        this.Label_apm.Visible = false;
                    }
                    else
                    {
                        ImageBox_1.SetPosition(width - 298, ImageBox_1.Y);
                        Label_today_date.SetPosition(width - 290, Label_today_date.Y);
                        this.ImageBox_3.Visible = true;
                        this.Label_apm.Visible = true;
                    }

                    isNeedUpdateHourSetting = true;
                }
            }
        }

        /// <summary>
        /// The new path is recorded before loading. If the load throws, the path is still recorded,
        /// the old image stays on screen and the exception is only logged. The new image is
        /// assigned before the old one is disposed, so the box never holds a disposed image.
        /// </summary>
        public string MainBgPath
        {
            get
            {
                return mainBgPath;
            }
            set
            {
                if (mainBgPath != value)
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
                        Console.WriteLine("mainBgPath Exception."+e.ToString());
                    }
                }
            }
        }

        UIColor textColor;
        /// <summary>
        /// UIColor values are compared component by component. On a change, the colour goes to the
        /// today detail labels and the last-update line; the city name, date, Label_apm and unit
        /// labels keep the colours InitializeWidget gave them. The backing field starts with all
        /// components 0, so setting exactly that value first time changes nothing.
        /// </summary>
        public UIColor TextColor
        {
            get
            {
                return textColor;
            }
            set
            {
                 if (textColor.A != value.A || textColor.R != value.R || textColor.G != value.G || textColor.B != value.B)
                {
                    textColor = value;
                    this.Label_today_weather.TextColor = textColor;
                    this.Label_today_max_temp.TextColor = textColor;
                    this.Label_today_min_temp.TextColor = textColor;
                    this.Label_today_clother.TextColor = textColor;
                    this.Label_last_update_time.TextColor = textColor;
                    this.Label_today_temp.TextColor = textColor;
                    this.Label_today_windspeed.TextColor = textColor;
                    this.Label_today_winddir.TextColor = textColor;
                    this.Label_today_visibility.TextColor = textColor;
                }
            }
        }

        /// <summary>
        /// Re-reads the three display preferences through their property setters, each of which
        /// acts only when the value really differs.
        /// </summary>
        public void RefreshLoadConfigInfo()
        {
            Is24Hour = SettingUtil.getInstace().Is24Hour();
            MainBgPath = SettingUtil.getInstace().GetWallPaperMainBgPath();
            TextColor = Util.GetTextColorForMainPage();
        }

        /********  API *******/


        private void getWeather(float lat, float lon)
        {
            // Coordinate lookup: a null name selects the closest-observation request.
            getWeather(lat, lon, null);
        }

        private void getWeather(string name)
        {
            // Name lookup passes 0,0, and getWeather hands those same coordinates to the forecast
            // request.
            getWeather(0, 0, name);
        }

        /// <summary>
        /// Starts the two-step fetch: it shows the wait dialog, arms the watchdog at 1, and
        /// requests the current observation either near lat,lon or by place name. The callback
        /// rebuilds weatherList, parses the observation, and then calls getForecastWeatherList with
        /// the lat and lon given here. Each failure path hides the dialog, disarms the watchdog and
        /// shows the timeout toast. On success, only the forecast callback closes the dialog.
        /// </summary>
        private void getWeather(float lat, float lon, string name)
        {
            showWaitDialog(UIStringTable.Get(UIStringID.ID_LOADING));
            NetworkUtil networkUtil = NetworkUtil.getInstance();
            httpCheckTime = 1;
            string url = "";
            if (null == name)
            {

                // limit=1 asks for a single observation, matching the one element
                // analyCurrentWeatherJson reads.
                url = "http://api.aerisapi.com/observations/closest?p=" + lat + "," + lon + "&limit=1";
            }
            else
            {
                url = "http://api.aerisapi.com/observations/search?query=name:" + name;
            }
            networkUtil.httpGet(
                url
                , (ar) =>
                {
                    FluentHttpResponse response = ar.Response;
                    // A missing response, a missing HTTP response, or any status other than 200 OK
                    // is reported to the user with the timeout message.
                    if (response == null || response.HttpWebResponse == null || response.HttpWebResponse.StatusCode != System.Net.HttpStatusCode.OK)
                    {
                        hideWaitDialog();
                        httpCheckTime = -1;
                        showToast(UIStringTable.Get(UIStringID.ID_TIMEOUT));
                    }
                    else
                    {
                        // The body is read from a saved stream, which must be rewound to its start
                        // first. A missing or non-seekable stream is handled as a failure.
                        if (response != null && null != response.SaveStream && response.SaveStream.CanSeek)
                        {
                            response.SaveStream.Seek(0, SeekOrigin.Begin);
                        }
                        else
                        {
                            hideWaitDialog();
                            httpCheckTime = -1;
                            showToast(UIStringTable.Get(UIStringID.ID_TIMEOUT));
                            return;
                        }
                        // The rewound stream is turned into one string for the JSON reader.
                        string result = FluentHttpRequest.ToString(response.SaveStream);

                        // An empty body returns without closing the dialog, and the watchdog ends
                        // the wait after HTTP_TIME_OUT.
                        if (null != result && result.Length > 0)
                        {
                            // Old entries are dropped before parsing, so days from two fetches
                            // never mix.
                            if (null != weatherList)
                            {
                                weatherList.Clear();
                            }
                            else
                            {
                                weatherList = new List<WeatherModel>();
                            }
                            analyCurrentWeatherJson(result);

                            // If parsing added nothing (an error reply, an empty response array or
                            // an exception), an empty model marked isEmpty stands in as today. The
                            // forecast still runs, and refreshWeatherForToday hides the current
                            // temperature.
                            if (weatherList.Count == 0)
                            {
                                WeatherModel weatherModel = new WeatherModel();
                                weatherModel.isEmpty = true;
                                weatherList.Add(weatherModel);
                            }

                            // Because the list was cleared and the parser adds at most one model,
                            // the list here holds exactly one entry, today, which analyWeatherJson
                            // extends with forecast periods.
                            if (weatherList.Count == 1)
                            {
                                getForecastWeatherList(lat, lon);
                            }
                            else
                            {
                                hideWaitDialog();
                                httpCheckTime = -1;
                                showToast(UIStringTable.Get(UIStringID.ID_TIMEOUT));
                            }
                        }
                    }
                }
            );
        }

        /// <summary>
        /// Parses the observation JSON and appends at most one WeatherModel, built from the first
        /// element of response: coordinates from loc, names from place, and current temperatures,
        /// wind and optional visibility from ob. A missing required key or a value of the wrong
        /// type throws and is only logged, so nothing is appended. An empty response array closes
        /// the wait dialog and appends nothing.
        /// </summary>
        private void analyCurrentWeatherJson(string responseStr)
        {
            try
            {
                JsonReader reader = new JsonReader();
                Dictionary<string, object> dict = reader.Read<Dictionary<string, object>>(responseStr);

                // The cast throws if success is missing or not a boolean. The catch below logs it,
                // and getWeather then adds the empty model.
                bool success = (bool)(dict["success"]);
                if (success)
                {

                    // An empty array means no observation came back. The dialog closes here, and
                    // getWeather still goes on to request the forecast.
                    Array responseList = (Array)dict["response"];
                    if (responseList.Length == 0)
                    {
                        hideWaitDialog();
                        return;
                    }

                    // Only element 0 is read, which matches limit=1 in the request.
                    Dictionary<string, object> weatherInfo = (Dictionary<string, object>)(responseList.GetValue(0));
                    Dictionary<string, object> loc = (Dictionary<string, object>)(weatherInfo["loc"]);
                    float longitude = float.Parse(loc["long"].ToString());
                    float lat = float.Parse(loc["lat"].ToString());

                    Dictionary<string, object> place = (Dictionary<string, object>)(weatherInfo["place"]);
                    string name = place["name"].ToString();
                    string state = place["state"].ToString();
                    string country = place["country"].ToString();

                    Dictionary<string, object> ob = (Dictionary<string, object>)(weatherInfo["ob"]);
                    WeatherModel weatherModel = new WeatherModel();
                    weatherModel.lon = longitude;
                    weatherModel.lat = lat;

                    weatherModel.name = name;
                    weatherModel.state = state;
                    weatherModel.country = country;
                    weatherModel.tempC = float.Parse(ob["tempC"].ToString());
                    weatherModel.tempF = float.Parse(ob["tempF"].ToString());
                    weatherModel.windSpeed = ob["windKPH"].ToString();
                    weatherModel.windDir = ob["windDir"].ToString();
                    // visibilityKM is the only optional field. Without it, the model keeps its
                    // default visibility value.
                    if(ob.ContainsKey("visibilityKM"))
                        weatherModel.visibilityKM = ob["visibilityKM"].ToString();

                    weatherList.Add(weatherModel);

                    // SetCityName
                    string name1 = SettingUtil.getInstace().GetCityName();
                    // The observed place name is saved only when settings hold no name, so a
                    // stored city name is never overwritten here. Names of 16 or more characters
                    // are cut at the first space: North Lake Village (18 characters) is saved as
                    // North. A long name without spaces is kept whole.
                    if (null == name1 || name1.Length < 1)
                    {
                        // Errors while trimming or saving are swallowed, so they cannot undo the
                        // model already appended above.
                        try
                        {
                            string name2 = weatherModel.name;
                            if(name2.Length>=16)
                            {
                                string[] ss = name2.Split(new char[] { ' ' });
                                if (ss.Length > 0)
                                {
                                    name2 = ss[0];
                                }
                            }

                            SettingUtil.getInstace().SaveCityName(name2);
                        }
                        catch (Exception)
                        {

                        }
                    }

                }
                else
                {
                    // On an unsuccessful reply, the error value is logged. A non-string error
                    // would throw and be caught below.
                    string error = (string)(dict["error"]);
                    Console.WriteLine("get weather api error:" + error);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("analyCurrentWeatherJson exception:" + e);
            }
        }

        /// <summary>
        /// Second step of the fetch: requests up to seven forecast periods near lat,lon. Its
        /// callback first closes the wait dialog and disarms the watchdog, so every outcome,
        /// including an empty body, ends the wait here.
        /// </summary>
        private void getForecastWeatherList(float lat, float lon)
        {
            NetworkUtil networkUtil = NetworkUtil.getInstance();
            string url = "http://api.aerisapi.com/forecasts/closest?p=" + lat + "," + lon + "&limit=7";
            networkUtil.httpGet(
                url
                , (ar) =>
                {
                    hideWaitDialog();
                    httpCheckTime = -1;
                    FluentHttpResponse response = ar.Response;

                    if (response == null || response.HttpWebResponse == null || response.HttpWebResponse.StatusCode != System.Net.HttpStatusCode.OK)
                    {
                        showToast(UIStringTable.Get(UIStringID.ID_TIMEOUT));
                    }
                    else
                    {
                        if (response != null && null != response.SaveStream && response.SaveStream.CanSeek)
                        {
                            response.SaveStream.Seek(0, SeekOrigin.Begin);
                        }
                        else
                        {
                            showToast(UIStringTable.Get(UIStringID.ID_TIMEOUT));
                            return;
                        }
                        string result = FluentHttpRequest.ToString(response.SaveStream);

                        if (null != result && result.Length > 0)
                        {
                            // If the body is empty, weatherList keeps only today, so OnUpdate's
                            // four-entry check does not pass and nothing new is displayed.
                            analyWeatherJson(result);
                        }
                    }
                }
            );
        }


        /// <summary>
        /// Merges the forecast into weatherList. Period 0 is written into the existing entry 0, so
        /// today combines the current observation with the first period's minimum and maximum,
        /// humidity, condition and icon. Each later period becomes a new entry; seven periods leave
        /// seven entries. Clearing hasRefreshWeather lets OnUpdate display the result. A parse
        /// failure shows the no-weather toast and keeps any entries already appended.
        /// </summary>
        private void analyWeatherJson(string responseStr)
        {
            try
            {
                JsonReader reader = new JsonReader();
                Dictionary<string, object> dict = reader.Read<Dictionary<string, object>>(responseStr);

                bool success = (bool)(dict["success"]);
                if (success)
                {

                    Array responseList = (Array)dict["response"];
                    // Only the first location in the response is used. Its loc coordinates
                    // overwrite lat and lon on every model, today's included.
                    Dictionary<string, object> weatherInfo = (Dictionary<string, object>)(responseList.GetValue(0));
                    Dictionary<string, object> loc = (Dictionary<string, object>)(weatherInfo["loc"]);
                    float longitude = float.Parse(loc["long"].ToString());
                    float lat = float.Parse(loc["lat"].ToString());

                    // periods holds the forecast days; the request asks for at most seven.
                    Array periodList = (Array)(weatherInfo["periods"]);
                    for (int i = 0; i < periodList.Length; i++)
                    {
                        WeatherModel weatherModel = null;
                        // weatherList[0] exists here because getWeather makes sure there is one
                        // entry, real or empty, before requesting the forecast.
                        if (i == 0)
                            weatherModel = this.weatherList[0];
                        else
                        {
                            weatherModel = new WeatherModel();
                        }

                        weatherModel.lon = longitude;
                        weatherModel.lat = lat;

                        Dictionary<string, object> periodInfo = (Dictionary<string, object>)(periodList.GetValue(i));

                        // timestamp, the minimum and maximum values and humidity are required.
                        // weather and icon are cast directly, so a non-string value throws.
                        weatherModel.timestamp = long.Parse(periodInfo["timestamp"].ToString());
                        weatherModel.maxTempC = float.Parse(periodInfo["maxTempC"].ToString());
                        weatherModel.maxTempF = float.Parse(periodInfo["maxTempF"].ToString());
                        weatherModel.minTempC = float.Parse(periodInfo["minTempC"].ToString());
                        weatherModel.minTempF = float.Parse(periodInfo["minTempF"].ToString());
                        weatherModel.humidity = float.Parse(periodInfo["humidity"].ToString());
                        weatherModel.weather = (string)(periodInfo["weather"]);
                        weatherModel.icon = (string)(periodInfo["icon"]);

                        if (i > 0)
                        {
                            weatherList.Add(weatherModel);
                        }
                    }

                    // Set only after every period has been stored, so OnUpdate never displays a
                    // half-built list from this parse.
                    hasRefreshWeather = false;

                }
                else
                {
                    string error = (string)(dict["error"]);
                    Console.WriteLine("get weather api error:" + error);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("analyWeatherJson exception:" + e);
                showToast(UIStringTable.Get(UIStringID.ID_NO_WEATHER));
            }
        }

        /// <summary>
        /// Default construction uses the horizontal 960x544 layout.
        /// </summary>
        private void InitializeWidget()
        {
            InitializeWidget(LayoutOrientation.Horizontal);
        }

        /// <summary>
        /// Creates every widget and attaches it to the root or to its panel, then sets fixed
        /// images, fonts and colours. After that it applies the layout for the orientation and the
        /// localized texts. The layout must come after creation because SetWidgetLayout writes to
        /// every widget field.
        /// </summary>
        private void InitializeWidget(LayoutOrientation orientation)
        {
            ImageBox_background = new ImageBox();
            ImageBox_background.Name = "ImageBox_background";
            ImageBox_main_city = new ImageBox();
            ImageBox_main_city.Name = "ImageBox_main_city";
            ImageBox_main_icon = new ImageBox();
            ImageBox_main_icon.Name = "ImageBox_main_icon";
            ImageBox_5 = new ImageBox();
            ImageBox_5.Name = "ImageBox_5";
            Label_city_name = new Label();
            Label_city_name.Name = "Label_city_name";
            ImageBox_btn_refresh = new ImageBox();
            ImageBox_btn_refresh.Name = "ImageBox_btn_refresh";
            ImageBox_3 = new ImageBox();
            ImageBox_3.Name = "ImageBox_3";
            Label_apm = new Label();
            Label_apm.Name = "Label_apm";
            ImageBox_1 = new ImageBox();
            ImageBox_1.Name = "ImageBox_1";
            Label_today_date = new Label();
            Label_today_date.Name = "Label_today_date";
            Label_last_update_time = new Label();
            Label_last_update_time.Name = "Label_last_update_time";
            Panel_other_day = new Panel();
            Panel_other_day.Name = "Panel_other_day";
            ImageBox_2 = new ImageBox();
            ImageBox_2.Name = "ImageBox_2";
            Label_2 = new Label();
            Label_2.Name = "Label_2";
            Panel_next_1 = new Panel();
            Panel_next_1.Name = "Panel_next_1";
            Label_next_1 = new Label();
            Label_next_1.Name = "Label_next_1";
            Label_next_1_max_temp = new Label();
            Label_next_1_max_temp.Name = "Label_next_1_max_temp";
            Label_next_1_min_temp = new Label();
            Label_next_1_min_temp.Name = "Label_next_1_min_temp";
            ImageBox_next_1_weather = new ImageBox();
            ImageBox_next_1_weather.Name = "ImageBox_next_1_weather";
            Panel_next_2 = new Panel();
            Panel_next_2.Name = "Panel_next_2";
            Label_next_2 = new Label();
            Label_next_2.Name = "Label_next_2";
            Label_next_2_max_temp = new Label();
            Label_next_2_max_temp.Name = "Label_next_2_max_temp";
            Label_next_2_min_temp = new Label();
            Label_next_2_min_temp.Name = "Label_next_2_min_temp";
            ImageBox_next_2_weather = new ImageBox();
            ImageBox_next_2_weather.Name = "ImageBox_next_2_weather";
            Panel_next_3 = new Panel();
            Panel_next_3.Name = "Panel_next_3";
            Label_next_3 = new Label();
            Label_next_3.Name = "Label_next_3";
            Label_next_3_max_temp = new Label();
            Label_next_3_max_temp.Name = "Label_next_3_max_temp";
            Label_next_3_min_temp = new Label();
            Label_next_3_min_temp.Name = "Label_next_3_min_temp";
            ImageBox_next_3_weather = new ImageBox();
            ImageBox_next_3_weather.Name = "ImageBox_next_3_weather";
            weather_listPanel = new ListPanel();
            weather_listPanel.Name = "weather_listPanel";
            Label_today_temp = new Label();
            Label_today_temp.Name = "Label_today_temp";
            Label_today_weather = new Label();
            Label_today_weather.Name = "Label_today_weather";
            Label_today_max_temp = new Label();
            Label_today_max_temp.Name = "Label_today_max_temp";
            Label_today_min_temp = new Label();
            Label_today_min_temp.Name = "Label_today_min_temp";
            Label_today_clother = new Label();
            Label_today_clother.Name = "Label_today_clother";
            Label_today_windspeed = new Label();
            Label_today_windspeed.Name = "Label_today_windspeed";
            Label_today_winddir = new Label();
            Label_today_winddir.Name = "Label_today_winddir";
            Label_today_visibility = new Label();
            Label_today_visibility.Name = "Label_today_visibility";
            ImageBox_today_weather_icon = new ImageBox();
            ImageBox_today_weather_icon.Name = "ImageBox_today_weather_icon";
            ImageBox_4 = new ImageBox();
            ImageBox_4.Name = "ImageBox_4";
            Label_temp_unit_switch = new Label();
            Label_temp_unit_switch.Name = "Label_temp_unit_switch";

            // MainScene
            this.RootWidget.AddChildLast(ImageBox_background);
            // Children are drawn in the order they are added. The background, added first, lies
            // under everything, and each image such as ImageBox_1 or ImageBox_3 sits under the
            // label added right after it.
            this.RootWidget.AddChildLast(ImageBox_main_city);
            this.RootWidget.AddChildLast(ImageBox_main_icon);
            this.RootWidget.AddChildLast(ImageBox_5);
            this.RootWidget.AddChildLast(Label_city_name);
            this.RootWidget.AddChildLast(ImageBox_btn_refresh);
            this.RootWidget.AddChildLast(ImageBox_3);
            this.RootWidget.AddChildLast(Label_apm);
            this.RootWidget.AddChildLast(ImageBox_1);
            this.RootWidget.AddChildLast(Label_today_date);
            this.RootWidget.AddChildLast(Label_last_update_time);
            this.RootWidget.AddChildLast(Panel_other_day);
            this.RootWidget.AddChildLast(Label_today_temp);
            this.RootWidget.AddChildLast(Label_today_weather);
            this.RootWidget.AddChildLast(Label_today_max_temp);
            this.RootWidget.AddChildLast(Label_today_min_temp);
            this.RootWidget.AddChildLast(Label_today_clother);
            this.RootWidget.AddChildLast(Label_today_windspeed);
            this.RootWidget.AddChildLast(Label_today_winddir);
            this.RootWidget.AddChildLast(Label_today_visibility);
            this.RootWidget.AddChildLast(ImageBox_today_weather_icon);
            this.RootWidget.AddChildLast(ImageBox_4);
            this.RootWidget.AddChildLast(Label_temp_unit_switch);

            // ImageBox_background
            ImageBox_background.Image = new ImageAsset("/Application/assets/main_page_background.jpg");

            // ImageBox_main_city
            ImageBox_main_city.Image = new ImageAsset("/Application/assets/main_page_city_bg.png");

            // ImageBox_main_icon
            ImageBox_main_icon.Image = new ImageAsset("/Application/assets/main_page_icon_2.png");

            // ImageBox_5
            ImageBox_5.Image = new ImageAsset("/Application/assets/weather_city_edit.png");

            // Label_city_name
            Label_city_name.TextColor = new UIColor(1f, 1f, 1f, 1f);
            Label_city_name.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            Label_city_name.LineBreak = LineBreak.Character;
            Label_city_name.HorizontalAlignment = HorizontalAlignment.Center;

            // ImageBox_btn_refresh
            ImageBox_btn_refresh.Image = new ImageAsset("/Application/assets/main_page_refresh.png");

            // ImageBox_3
            ImageBox_3.Image = new ImageAsset("/Application/assets/main_page_apm_icon_bg.png");

            // Label_apm
            Label_apm.TextColor = new UIColor(0f, 0f, 0f, 1f);
            Label_apm.Font = new UIFont(FontAlias.System, 28, FontStyle.Bold);
            Label_apm.TextTrimming = TextTrimming.None;
            Label_apm.LineBreak = LineBreak.Character;
            Label_apm.HorizontalAlignment = HorizontalAlignment.Center;

            // ImageBox_1
            ImageBox_1.Image = new ImageAsset("/Application/assets/main_page_date.png");

            // Label_today_date
            Label_today_date.TextColor = new UIColor(0f, 0f, 0f, 1f);
            Label_today_date.Font = new UIFont(FontAlias.System, 60, FontStyle.Bold);
            Label_today_date.TextTrimming = TextTrimming.None;
            Label_today_date.LineBreak = LineBreak.Character;
            Label_today_date.HorizontalAlignment = HorizontalAlignment.Center;

            // Label_last_update_time
            Label_last_update_time.TextColor = new UIColor(1f, 1f, 1f, 1f);
            Label_last_update_time.Font = new UIFont(FontAlias.System, 20, FontStyle.Regular);
            Label_last_update_time.LineBreak = LineBreak.Character;

            // Panel_other_day
            Panel_other_day.BackgroundColor = new UIColor(1f, 1f, 1f, 0f);
            Panel_other_day.Clip = true;
            // Inside the side panel, ImageBox_2 is the backdrop and Label_2 the heading, followed
            // by the three fixed day panels and the scrolling list, which share the same area.
            Panel_other_day.AddChildLast(ImageBox_2);
            Panel_other_day.AddChildLast(Label_2);
            Panel_other_day.AddChildLast(Panel_next_1);
            Panel_other_day.AddChildLast(Panel_next_2);
            Panel_other_day.AddChildLast(Panel_next_3);
            Panel_other_day.AddChildLast(weather_listPanel);

            // ImageBox_2
            ImageBox_2.Image = new ImageAsset("/Application/assets/main_page_other_day.png");

            // Label_2
            Label_2.TextColor = new UIColor(0.69803923f, 0.6862745f, 0.6862745f, 1f);
            Label_2.Font = new UIFont(FontAlias.System, 16, FontStyle.Regular);
            Label_2.LineBreak = LineBreak.Character;
            Label_2.HorizontalAlignment = HorizontalAlignment.Center;

            // Panel_next_1
            Panel_next_1.BackgroundColor = new UIColor(1f, 1f, 1f, 0f);
            Panel_next_1.Clip = true;
            Panel_next_1.AddChildLast(Label_next_1);
            Panel_next_1.AddChildLast(Label_next_1_max_temp);
            Panel_next_1.AddChildLast(Label_next_1_min_temp);
            Panel_next_1.AddChildLast(ImageBox_next_1_weather);

            // Label_next_1
            Label_next_1.TextColor = new UIColor(0.69803923f, 0.6862745f, 0.6862745f, 1f);
            Label_next_1.Font = new UIFont(FontAlias.System, 15, FontStyle.Regular);
            Label_next_1.LineBreak = LineBreak.Character;

            // Label_next_1_max_temp
            Label_next_1_max_temp.TextColor = new UIColor(0.69803923f, 0.6862745f, 0.6862745f, 1f);
            Label_next_1_max_temp.Font = new UIFont(FontAlias.System, 15, FontStyle.Regular);
            Label_next_1_max_temp.LineBreak = LineBreak.Character;

            // Label_next_1_min_temp
            Label_next_1_min_temp.TextColor = new UIColor(0.69803923f, 0.6862745f, 0.6862745f, 1f);
            Label_next_1_min_temp.Font = new UIFont(FontAlias.System, 15, FontStyle.Regular);
            Label_next_1_min_temp.LineBreak = LineBreak.Character;

            // ImageBox_next_1_weather
            ImageBox_next_1_weather.Image = new ImageAsset("/Application/assets/weather/sunny.png");

            // Panel_next_2
            Panel_next_2.BackgroundColor = new UIColor(1f, 1f, 1f, 0f);
            Panel_next_2.Clip = true;
            Panel_next_2.AddChildLast(Label_next_2);
            Panel_next_2.AddChildLast(Label_next_2_max_temp);
            Panel_next_2.AddChildLast(Label_next_2_min_temp);
            Panel_next_2.AddChildLast(ImageBox_next_2_weather);

            // Label_next_2
            Label_next_2.TextColor = new UIColor(0.69803923f, 0.6862745f, 0.6862745f, 1f);
            Label_next_2.Font = new UIFont(FontAlias.System, 15, FontStyle.Regular);
            Label_next_2.LineBreak = LineBreak.Character;

            // Label_next_2_max_temp
            Label_next_2_max_temp.TextColor = new UIColor(0.69803923f, 0.6862745f, 0.6862745f, 1f);
            Label_next_2_max_temp.Font = new UIFont(FontAlias.System, 15, FontStyle.Regular);
            Label_next_2_max_temp.LineBreak = LineBreak.Character;

            // Label_next_2_min_temp
            Label_next_2_min_temp.TextColor = new UIColor(0.69803923f, 0.6862745f, 0.6862745f, 1f);
            Label_next_2_min_temp.Font = new UIFont(FontAlias.System, 15, FontStyle.Regular);
            Label_next_2_min_temp.LineBreak = LineBreak.Character;

            // ImageBox_next_2_weather
            ImageBox_next_2_weather.Image = new ImageAsset("/Application/assets/weather/sunny.png");

            // Panel_next_3
            Panel_next_3.BackgroundColor = new UIColor(1f, 1f, 1f, 0f);
            Panel_next_3.Clip = true;
            Panel_next_3.AddChildLast(Label_next_3);
            Panel_next_3.AddChildLast(Label_next_3_max_temp);
            Panel_next_3.AddChildLast(Label_next_3_min_temp);
            Panel_next_3.AddChildLast(ImageBox_next_3_weather);

            // Label_next_3
            Label_next_3.TextColor = new UIColor(0.69803923f, 0.6862745f, 0.6862745f, 1f);
            Label_next_3.Font = new UIFont(FontAlias.System, 15, FontStyle.Regular);
            Label_next_3.LineBreak = LineBreak.Character;

            // Label_next_3_max_temp
            Label_next_3_max_temp.TextColor = new UIColor(0.69803923f, 0.6862745f, 0.6862745f, 1f);
            Label_next_3_max_temp.Font = new UIFont(FontAlias.System, 15, FontStyle.Regular);
            Label_next_3_max_temp.LineBreak = LineBreak.Character;

            // Label_next_3_min_temp
            Label_next_3_min_temp.TextColor = new UIColor(0.69803923f, 0.6862745f, 0.6862745f, 1f);
            Label_next_3_min_temp.Font = new UIFont(FontAlias.System, 15, FontStyle.Regular);
            Label_next_3_min_temp.LineBreak = LineBreak.Character;

            // ImageBox_next_3_weather
            ImageBox_next_3_weather.Image = new ImageAsset("/Application/assets/weather/sunny.png");

            // weather_listPanel
            weather_listPanel.ScrollBarVisibility = ScrollBarVisibility.ScrollableVisible;
            // Section headers and item borders are hidden, so the single section from
            // notifyWeatherListDatasetChanged shows as a plain column of rows.
            weather_listPanel.ShowItemBorder = false;
            weather_listPanel.ShowSection = false;
            weather_listPanel.ShowEmptySection = false;
            // Rows are created by WeatherItem.Creator; WeatherItemUpdater fills only rows that are
            // WeatherItem instances.
            weather_listPanel.SetListItemCreator(WeatherItem.Creator);

            // Label_today_temp
            Label_today_temp.TextColor = new UIColor(0f, 0f, 0f, 1f);
            Label_today_temp.Font = new UIFont(FontAlias.System, 72, FontStyle.Regular);
            Label_today_temp.LineBreak = LineBreak.Character;

            // Label_today_weather
            Label_today_weather.TextColor = new UIColor(0f, 0f, 0f, 1f);
            Label_today_weather.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            Label_today_weather.LineBreak = LineBreak.Character;

            // Label_today_max_temp
            Label_today_max_temp.TextColor = new UIColor(0f, 0f, 0f, 1f);
            Label_today_max_temp.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            Label_today_max_temp.LineBreak = LineBreak.Character;

            // Label_today_min_temp
            Label_today_min_temp.TextColor = new UIColor(0f, 0f, 0f, 1f);
            Label_today_min_temp.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            Label_today_min_temp.LineBreak = LineBreak.Character;

            // Label_today_clother
            Label_today_clother.TextColor = new UIColor(0f, 0f, 0f, 1f);
            Label_today_clother.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            Label_today_clother.LineBreak = LineBreak.Character;
            Label_today_clother.VerticalAlignment = VerticalAlignment.Top;

            // Label_today_windspeed
            Label_today_windspeed.TextColor = new UIColor(0f, 0f, 0f, 1f);
            Label_today_windspeed.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            Label_today_windspeed.LineBreak = LineBreak.Character;
            Label_today_windspeed.VerticalAlignment = VerticalAlignment.Top;

            // Label_today_winddir
            Label_today_winddir.TextColor = new UIColor(0f, 0f, 0f, 1f);
            Label_today_winddir.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            Label_today_winddir.LineBreak = LineBreak.Character;
            Label_today_winddir.VerticalAlignment = VerticalAlignment.Top;

            // Label_today_visibility
            Label_today_visibility.TextColor = new UIColor(0f, 0f, 0f, 1f);
            Label_today_visibility.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
            Label_today_visibility.LineBreak = LineBreak.Character;
            Label_today_visibility.VerticalAlignment = VerticalAlignment.Top;

            // ImageBox_today_weather_icon
            ImageBox_today_weather_icon.Image = new ImageAsset("/Application/assets/weather/sunny.png");

            // ImageBox_4
            ImageBox_4.Image = new ImageAsset("/Application/assets/main_page_temp_unit_switch_bg.png");

            // Label_temp_unit_switch
            Label_temp_unit_switch.TextColor = new UIColor(1f, 1f, 1f, 1f);
            Label_temp_unit_switch.Font = new UIFont(FontAlias.System, 28, FontStyle.Bold);
            Label_temp_unit_switch.LineBreak = LineBreak.Character;
            Label_temp_unit_switch.HorizontalAlignment = HorizontalAlignment.Center;

            // Sizes and positions are applied only once every widget exists. UpdateLanguage then
            // sets the heading and a default unit sign, which initConfigInfo later replaces.
            SetWidgetLayout(orientation);

            UpdateLanguage();
        }

        /// <summary>
        /// Places every widget for one orientation and records that orientation. The vertical
        /// branch sets a 544x960 design size with its own positions. The default branch, used for
        /// horizontal and any other value, sets 960x544.
        /// </summary>
        public void SetWidgetLayout(LayoutOrientation orientation)
        {
            switch (orientation)
            {
                case LayoutOrientation.Vertical:
                    this.DesignWidth = 544;
                    this.DesignHeight = 960;

                    ImageBox_background.SetPosition(293, 184);
                    ImageBox_background.SetSize(200, 200);
                    ImageBox_background.Anchors = Anchors.None;
                    ImageBox_background.Visible = true;

                    ImageBox_main_city.SetPosition(238, 96);
                    ImageBox_main_city.SetSize(200, 200);
                    ImageBox_main_city.Anchors = Anchors.None;
                    ImageBox_main_city.Visible = true;

                    ImageBox_main_icon.SetPosition(19, 0);
                    ImageBox_main_icon.SetSize(200, 200);
                    ImageBox_main_icon.Anchors = Anchors.None;
                    ImageBox_main_icon.Visible = true;

                    ImageBox_5.SetPosition(281, -36);
                    ImageBox_5.SetSize(200, 200);
                    ImageBox_5.Anchors = Anchors.None;
                    ImageBox_5.Visible = true;

                    Label_city_name.SetPosition(35, 7);
                    Label_city_name.SetSize(214, 36);
                    Label_city_name.Anchors = Anchors.None;
                    Label_city_name.Visible = true;

                    ImageBox_btn_refresh.SetPosition(19, 344);
                    ImageBox_btn_refresh.SetSize(200, 200);
                    ImageBox_btn_refresh.Anchors = Anchors.None;
                    ImageBox_btn_refresh.Visible = true;

                    ImageBox_3.SetPosition(706, 44);
                    ImageBox_3.SetSize(200, 200);
                    ImageBox_3.Anchors = Anchors.None;
                    ImageBox_3.Visible = true;

                    Label_apm.SetPosition(717, 72);
                    Label_apm.SetSize(214, 36);
                    Label_apm.Anchors = Anchors.None;
                    Label_apm.Visible = true;

                    ImageBox_1.SetPosition(760, 0);
                    ImageBox_1.SetSize(200, 200);
                    ImageBox_1.Anchors = Anchors.None;
                    ImageBox_1.Visible = true;

                    Label_today_date.SetPosition(717, 72);
                    Label_today_date.SetSize(214, 36);
                    Label_today_date.Anchors = Anchors.None;
                    Label_today_date.Visible = true;

                    Label_last_update_time.SetPosition(20, 501);
                    Label_last_update_time.SetSize(214, 36);
                    Label_last_update_time.Anchors = Anchors.None;
                    Label_last_update_time.Visible = true;

                    Panel_other_day.SetPosition(572, 248);
                    Panel_other_day.SetSize(100, 100);
                    Panel_other_day.Anchors = Anchors.None;
                    Panel_other_day.Visible = true;

                    ImageBox_2.SetPosition(702, 187);
                    ImageBox_2.SetSize(200, 200);
                    ImageBox_2.Anchors = Anchors.None;
                    ImageBox_2.Visible = true;

                    Label_2.SetPosition(697, 175);
                    Label_2.SetSize(214, 36);
                    Label_2.Anchors = Anchors.None;
                    Label_2.Visible = true;

                    Panel_next_1.SetPosition(783, 206);
                    Panel_next_1.SetSize(100, 100);
                    Panel_next_1.Anchors = Anchors.None;
                    Panel_next_1.Visible = true;

                    Label_next_1.SetPosition(669, 218);
                    Label_next_1.SetSize(214, 36);
                    Label_next_1.Anchors = Anchors.None;
                    Label_next_1.Visible = true;

                    Label_next_1_max_temp.SetPosition(703, 247);
                    Label_next_1_max_temp.SetSize(214, 36);
                    Label_next_1_max_temp.Anchors = Anchors.None;
                    Label_next_1_max_temp.Visible = true;

                    Label_next_1_min_temp.SetPosition(-19, 41);
                    Label_next_1_min_temp.SetSize(214, 36);
                    Label_next_1_min_temp.Anchors = Anchors.None;
                    Label_next_1_min_temp.Visible = true;

                    ImageBox_next_1_weather.SetPosition(760, 164);
                    ImageBox_next_1_weather.SetSize(200, 200);
                    ImageBox_next_1_weather.Anchors = Anchors.None;
                    ImageBox_next_1_weather.Visible = true;

                    Panel_next_2.SetPosition(62, 31);
                    Panel_next_2.SetSize(100, 100);
                    Panel_next_2.Anchors = Anchors.None;
                    Panel_next_2.Visible = true;

                    Label_next_2.SetPosition(-53, 12);
                    Label_next_2.SetSize(214, 36);
                    Label_next_2.Anchors = Anchors.None;
                    Label_next_2.Visible = true;

                    Label_next_2_max_temp.SetPosition(-19, 41);
                    Label_next_2_max_temp.SetSize(214, 36);
                    Label_next_2_max_temp.Anchors = Anchors.None;
                    Label_next_2_max_temp.Visible = true;

                    Label_next_2_min_temp.SetPosition(-169, 83);
                    Label_next_2_min_temp.SetSize(214, 36);
                    Label_next_2_min_temp.Anchors = Anchors.None;
                    Label_next_2_min_temp.Visible = true;

                    ImageBox_next_2_weather.SetPosition(37, -41);
                    ImageBox_next_2_weather.SetSize(200, 200);
                    ImageBox_next_2_weather.Anchors = Anchors.None;
                    ImageBox_next_2_weather.Visible = true;

                    Panel_next_3.SetPosition(-659, -144);
                    Panel_next_3.SetSize(100, 100);
                    Panel_next_3.Anchors = Anchors.None;
                    Panel_next_3.Visible = true;

                    Label_next_3.SetPosition(-53, 12);
                    Label_next_3.SetSize(214, 36);
                    Label_next_3.Anchors = Anchors.None;
                    Label_next_3.Visible = true;

                    Label_next_3_max_temp.SetPosition(-975, 44);
                    Label_next_3_max_temp.SetSize(214, 36);
                    Label_next_3_max_temp.Anchors = Anchors.None;
                    Label_next_3_max_temp.Visible = true;

                    Label_next_3_min_temp.SetPosition(-169, 83);
                    Label_next_3_min_temp.SetSize(214, 36);
                    Label_next_3_min_temp.Anchors = Anchors.None;
                    Label_next_3_min_temp.Visible = true;

                    ImageBox_next_3_weather.SetPosition(37, -41);
                    ImageBox_next_3_weather.SetSize(200, 200);
                    ImageBox_next_3_weather.Anchors = Anchors.None;
                    ImageBox_next_3_weather.Visible = true;

                    weather_listPanel.SetPosition(223, 101);
                    weather_listPanel.SetSize(854, 400);
                    weather_listPanel.Anchors = Anchors.None;
                    weather_listPanel.Visible = true;

                    Label_today_temp.SetPosition(0, 92);
                    Label_today_temp.SetSize(214, 36);
                    Label_today_temp.Anchors = Anchors.None;
                    Label_today_temp.Visible = true;

                    Label_today_weather.SetPosition(22, 247);
                    Label_today_weather.SetSize(214, 36);
                    Label_today_weather.Anchors = Anchors.None;
                    Label_today_weather.Visible = true;

                    Label_today_max_temp.SetPosition(22, 247);
                    Label_today_max_temp.SetSize(214, 36);
                    Label_today_max_temp.Anchors = Anchors.None;
                    Label_today_max_temp.Visible = true;

                    Label_today_min_temp.SetPosition(22, 247);
                    Label_today_min_temp.SetSize(214, 36);
                    Label_today_min_temp.Anchors = Anchors.None;
                    Label_today_min_temp.Visible = true;

                    Label_today_clother.SetPosition(22, 247);
                    Label_today_clother.SetSize(214, 36);
                    Label_today_clother.Anchors = Anchors.None;
                    Label_today_clother.Visible = true;

                    Label_today_windspeed.SetPosition(22, 247);
                    Label_today_windspeed.SetSize(214, 36);
                    Label_today_windspeed.Anchors = Anchors.None;
                    Label_today_windspeed.Visible = true;

                    Label_today_winddir.SetPosition(22, 247);
                    Label_today_winddir.SetSize(214, 36);
                    Label_today_winddir.Anchors = Anchors.None;
                    Label_today_winddir.Visible = true;

                    Label_today_visibility.SetPosition(22, 247);
                    Label_today_visibility.SetSize(214, 36);
                    Label_today_visibility.Anchors = Anchors.None;
                    Label_today_visibility.Visible = true;

                    ImageBox_today_weather_icon.SetPosition(268, 23);
                    ImageBox_today_weather_icon.SetSize(200, 200);
                    ImageBox_today_weather_icon.Anchors = Anchors.None;
                    ImageBox_today_weather_icon.Visible = true;

                    ImageBox_4.SetPosition(654, 437);
                    ImageBox_4.SetSize(200, 200);
                    ImageBox_4.Anchors = Anchors.None;
                    ImageBox_4.Visible = true;

                    Label_temp_unit_switch.SetPosition(746, 512);
                    Label_temp_unit_switch.SetSize(214, 36);
                    Label_temp_unit_switch.Anchors = Anchors.None;
                    Label_temp_unit_switch.Visible = true;

                    break;

                default:
                    // In this layout, the right-anchored date and Label_apm widgets line up with
                    // the 12-hour positions the Is24Hour setter computes from the root width.
                    this.DesignWidth = 960;
                    this.DesignHeight = 544;

                    ImageBox_background.SetPosition(0, 0);
                    ImageBox_background.SetSize(960, 544);
                    ImageBox_background.Anchors = Anchors.Top | Anchors.Left;
                    ImageBox_background.Visible = true;

                    ImageBox_main_city.SetPosition(0, 0);
                    ImageBox_main_city.SetSize(312, 43);
                    ImageBox_main_city.Anchors = Anchors.Top | Anchors.Left;
                    ImageBox_main_city.Visible = true;

                    ImageBox_main_icon.SetPosition(0, 0);
                    ImageBox_main_icon.SetSize(80, 43);
                    ImageBox_main_icon.Anchors = Anchors.Top | Anchors.Left;
                    ImageBox_main_icon.Visible = true;

                    ImageBox_5.SetPosition(251, 12);
                    ImageBox_5.SetSize(20, 19);
                    ImageBox_5.Anchors = Anchors.Top;
                    ImageBox_5.Visible = true;

                    Label_city_name.SetPosition(80, 0);
                    Label_city_name.SetSize(194, 43);
                    Label_city_name.Anchors = Anchors.Top;
                    Label_city_name.Visible = true;

                    ImageBox_btn_refresh.SetPosition(0, 501);
                    ImageBox_btn_refresh.SetSize(93, 43);
                    ImageBox_btn_refresh.Anchors = Anchors.Bottom | Anchors.Left;
                    ImageBox_btn_refresh.Visible = true;

                    ImageBox_3.SetPosition(860, 63);
                    ImageBox_3.SetSize(66, 64);
                    ImageBox_3.Anchors = Anchors.Top | Anchors.Height | Anchors.Right | Anchors.Width;
                    ImageBox_3.Visible = true;

                    Label_apm.SetPosition(860, 65);
                    Label_apm.SetSize(64, 62);
                    Label_apm.Anchors = Anchors.Top | Anchors.Height | Anchors.Right | Anchors.Width;
                    Label_apm.Visible = true;

                    // 662 and 670 equal 960 minus 298 and 960 minus 290, the same x values the
                    // Is24Hour setter uses in 12-hour mode at this width.
                    ImageBox_1.SetPosition(662, 24);
                    ImageBox_1.SetSize(208, 105);
                    ImageBox_1.Anchors = Anchors.Top | Anchors.Height | Anchors.Right | Anchors.Width;
                    ImageBox_1.Visible = true;

                    Label_today_date.SetPosition(670, 33);
                    Label_today_date.SetSize(196, 85);
                    Label_today_date.Anchors = Anchors.Top | Anchors.Height | Anchors.Right | Anchors.Width;
                    Label_today_date.Visible = true;

                    Label_last_update_time.SetPosition(126, 501);
                    Label_last_update_time.SetSize(724, 43);
                    Label_last_update_time.Anchors = Anchors.Bottom | Anchors.Left | Anchors.Right;
                    Label_last_update_time.Visible = true;

                    Panel_other_day.SetPosition(721, 155);
                    Panel_other_day.SetSize(203, 326);
                    Panel_other_day.Anchors = Anchors.Bottom | Anchors.Right;
                    Panel_other_day.Visible = true;

                    ImageBox_2.SetPosition(2, 0);
                    ImageBox_2.SetSize(203, 326);
                    ImageBox_2.Anchors = Anchors.None;
                    ImageBox_2.Visible = true;

                    Label_2.SetPosition(2, 0);
                    Label_2.SetSize(201, 31);
                    Label_2.Anchors = Anchors.None;
                    Label_2.Visible = true;

                    // The three fixed next-day panels are invisible in this layout. The scrolling
                    // list at 3,28, sized 201x298 inside the 203x326 Panel_other_day, shows the
                    // forecast instead, below the 31-pixel heading.
                    Panel_next_1.SetPosition(2, 31);
                    Panel_next_1.SetSize(201, 93);
                    Panel_next_1.Anchors = Anchors.None;
                    Panel_next_1.Visible = false;

                    Label_next_1.SetPosition(17, 17);
                    Label_next_1.SetSize(184, 24);
                    Label_next_1.Anchors = Anchors.None;
                    Label_next_1.Visible = true;

                    Label_next_1_max_temp.SetPosition(17, 40);
                    Label_next_1_max_temp.SetSize(184, 24);
                    Label_next_1_max_temp.Anchors = Anchors.None;
                    Label_next_1_max_temp.Visible = true;

                    Label_next_1_min_temp.SetPosition(17, 63);
                    Label_next_1_min_temp.SetSize(184, 24);
                    Label_next_1_min_temp.Anchors = Anchors.None;
                    Label_next_1_min_temp.Visible = true;

                    ImageBox_next_1_weather.SetPosition(127, 28);
                    ImageBox_next_1_weather.SetSize(48, 48);
                    ImageBox_next_1_weather.Anchors = Anchors.Height | Anchors.Right | Anchors.Width;
                    ImageBox_next_1_weather.Visible = true;

                    Panel_next_2.SetPosition(3, 124);
                    Panel_next_2.SetSize(201, 93);
                    Panel_next_2.Anchors = Anchors.None;
                    Panel_next_2.Visible = false;

                    Label_next_2.SetPosition(17, 17);
                    Label_next_2.SetSize(184, 24);
                    Label_next_2.Anchors = Anchors.None;
                    Label_next_2.Visible = true;

                    Label_next_2_max_temp.SetPosition(17, 40);
                    Label_next_2_max_temp.SetSize(184, 24);
                    Label_next_2_max_temp.Anchors = Anchors.None;
                    Label_next_2_max_temp.Visible = true;

                    Label_next_2_min_temp.SetPosition(17, 63);
                    Label_next_2_min_temp.SetSize(184, 24);
                    Label_next_2_min_temp.Anchors = Anchors.None;
                    Label_next_2_min_temp.Visible = true;

                    ImageBox_next_2_weather.SetPosition(127, 28);
                    ImageBox_next_2_weather.SetSize(48, 48);
                    ImageBox_next_2_weather.Anchors = Anchors.Height | Anchors.Right | Anchors.Width;
                    ImageBox_next_2_weather.Visible = true;

                    Panel_next_3.SetPosition(3, 222);
                    Panel_next_3.SetSize(201, 93);
                    Panel_next_3.Anchors = Anchors.None;
                    Panel_next_3.Visible = false;

                    Label_next_3.SetPosition(17, 17);
                    Label_next_3.SetSize(184, 24);
                    Label_next_3.Anchors = Anchors.None;
                    Label_next_3.Visible = true;

                    Label_next_3_max_temp.SetPosition(17, 40);
                    Label_next_3_max_temp.SetSize(184, 24);
                    Label_next_3_max_temp.Anchors = Anchors.None;
                    Label_next_3_max_temp.Visible = true;

                    Label_next_3_min_temp.SetPosition(17, 63);
                    Label_next_3_min_temp.SetSize(184, 24);
                    Label_next_3_min_temp.Anchors = Anchors.None;
                    Label_next_3_min_temp.Visible = true;

                    ImageBox_next_3_weather.SetPosition(127, 28);
                    ImageBox_next_3_weather.SetSize(48, 48);
                    ImageBox_next_3_weather.Anchors = Anchors.Height | Anchors.Right | Anchors.Width;
                    ImageBox_next_3_weather.Visible = true;

                    weather_listPanel.SetPosition(3, 28);
                    weather_listPanel.SetSize(201, 298);
                    weather_listPanel.Anchors = Anchors.None;
                    weather_listPanel.Visible = true;

                    Label_today_temp.SetPosition(40, 85);
                    Label_today_temp.SetSize(450, 111);
                    Label_today_temp.Anchors = Anchors.Top | Anchors.Left;
                    Label_today_temp.Visible = true;

                    Label_today_weather.SetPosition(56, 203);
                    Label_today_weather.SetSize(630, 36);
                    Label_today_weather.Anchors = Anchors.Bottom | Anchors.Left;
                    Label_today_weather.Visible = true;

                    Label_today_max_temp.SetPosition(56, 239);
                    Label_today_max_temp.SetSize(630, 36);
                    Label_today_max_temp.Anchors = Anchors.Bottom | Anchors.Left;
                    Label_today_max_temp.Visible = true;

                    Label_today_min_temp.SetPosition(56, 271);
                    Label_today_min_temp.SetSize(630, 36);
                    Label_today_min_temp.Anchors = Anchors.Bottom | Anchors.Left;
                    Label_today_min_temp.Visible = true;

                    Label_today_clother.SetPosition(56, 306);
                    Label_today_clother.SetSize(630, 36);
                    Label_today_clother.Anchors = Anchors.Bottom | Anchors.Left;
                    Label_today_clother.Visible = true;

                    Label_today_windspeed.SetPosition(56, 341);
                    Label_today_windspeed.SetSize(630, 36);
                    Label_today_windspeed.Anchors = Anchors.Bottom | Anchors.Left;
                    Label_today_windspeed.Visible = true;

                    Label_today_winddir.SetPosition(56, 377);
                    Label_today_winddir.SetSize(630, 36);
                    Label_today_winddir.Anchors = Anchors.Bottom | Anchors.Left;
                    Label_today_winddir.Visible = true;

                    Label_today_visibility.SetPosition(56, 413);
                    Label_today_visibility.SetSize(630, 36);
                    Label_today_visibility.Anchors = Anchors.Bottom | Anchors.Left;
                    Label_today_visibility.Visible = true;

                    ImageBox_today_weather_icon.SetPosition(250, 73);
                    ImageBox_today_weather_icon.SetSize(110, 110);
                    ImageBox_today_weather_icon.Anchors = Anchors.Height | Anchors.Width;
                    ImageBox_today_weather_icon.Visible = true;

                    ImageBox_4.SetPosition(867, 502);
                    ImageBox_4.SetSize(93, 43);
                    ImageBox_4.Anchors = Anchors.Bottom | Anchors.Right;
                    ImageBox_4.Visible = true;

                    Label_temp_unit_switch.SetPosition(891, 502);
                    Label_temp_unit_switch.SetSize(69, 43);
                    Label_temp_unit_switch.Anchors = Anchors.Bottom | Anchors.Right;
                    Label_temp_unit_switch.Visible = true;

                    break;
            }
            // Recorded for the onShowing and onShown handlers.
            _currentLayoutOrientation = orientation;
        }

        /// <summary>
        /// Sets the side panel heading from the string table and a fixed SHESHIDU sign.
        /// initConfigInfo runs later in construction and puts the saved unit in place of that sign.
        /// </summary>
        public void UpdateLanguage()
        {
            Label_2.Text = UIStringTable.Get(UIStringID.ID_OTHER_DAY_TITLE);

            Label_temp_unit_switch.Text = "℃";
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
    }
}
