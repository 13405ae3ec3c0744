namespace SolarWeather
{
	/// <summary>
	/// Holds the on-screen text for every supported language. Get returns text from the row picked
	/// by UILanguage, indexed by the numeric value of a UIStringID.
	/// </summary>
	public static class UIStringTable
	{		
		/// <summary>
		/// Always the row of textTable for currentLanguageId. The static constructor and the
		/// UILanguage setter are the only places that assign it.
		/// </summary>
		private static string[] currentTable;

		private static UILanguage currentLanguageId;
		private static UILanguage defaultLanguageId = UILanguage.English;

		/// <summary>
		/// The outer index is (int)UILanguage, so the row order must follow the enum values. Within
		/// a row, lookup is purely by position as (int)UIStringID. The trailing comments play no
		/// part, and some labels repeat. Every row must therefore have the same length, 37 entries,
		/// in the same order. Adding a string means inserting it at the same position in all four
		/// rows. Entries with "{0}" take one argument through composite formatting. "{COUNT}" is
		/// not a numbered placeholder and must be replaced by plain text substitution, because
		/// string.Format rejects it.
		/// </summary>
		private static string[][] textTable = new string[][] {
			// English (new UILanguage.English)
			new string[] {
				"Weather Forecast", // (new UIStringID.FORECAST_TITLE)
				"High：{0}", // new UIStringID.HIGH_TEMP)
				"Low：{0}", // (new UIStringID.LOW_TEMP)
				"Select a city", // (new UIStringID.SELECT_CITY)
				"Please enter a city name", // (new UIStringID.NotifyInputCity)
				"Latest update：{0}", // (new UIStringID.UPDATE_TIME)
				"Weather：{0}", // (new UIStringID.WEATHER_WORD)
				"Low：{0}", // (new UIStringID.LOW_TEMP)
				"High：{0}", // (new UIStringID.HIGH_TEMP)
				"Humidity：{0}", // (new UIStringID.HUMIDITY)
				"High：{0}", // (new UIStringID.HIGH_TEMP)
				"Low：{0}", // (new UIStringID.LOW_TEMP)
				"No search result.Please enter the city's English name.", // (new UIStringID.ERROR_NO_CITY)
				"Loading, please wait...", // (new UIStringID.LOADING)
				"Network timeout, please retry.", // (new UIStringID.NCKERROR_TIMEOUT)
				"No weather info for this city, please choose another city.", // (new UIStringID.ERROR_NO_WEATHER)
				"The location information cannot be obtained, Please manually set your location.", //  (new UIStringID.LOCATION_REQUEST_DENY)
				"WallPaper", // (new UIStringID.WIDGET_TITLE)
				"{COUNT} Hours", // (new UIStringID.FORECAST_NEXT)
				"Feedback", // (new UIStringID.FEEDBACK_TITLE)
				"Custom wallpaper", // (new UIStringID.ALERT_TITLE)
				"Insert picture ", // (new UIStringID.ALERT_CONTENT)
				"Camera", // (new UIStringID.ALERT_OP_CAMERA)
				"Album", // (new UIStringID.ALERT_OP_GALLERY)
				"Cancel", // (new UIStringID.ALERT_OP_CANCEL)
				"No Camera Device", // (new UIStringID.ALERT_NO_CAMERA)
				"SUBMIT", // (new UIStringID.SUBMIT)
				"Your Email", // (new UIStringID.FEEDBACK_EMAIL_HINT)
				"Your Suggestion", // (new UIStringID.FEEDBACK_SUGGESTION_HINT)
				"Feedback", // (new UIStringID.FEEDBACK_TITLE)
				"Sending email...", // (new UIStringID.FEEDBACK_SENDING)
				"Thanks for your feedback.", // (new UIStringID.FEEDBACK_SUCC)
				"Failed to send feedback.", // (new UIStringID.FEEDBACK_FAIL)
				"Network timeout, please retry.", // (new UIStringID.NCKERROR_TIMEOUT)
				"Wind speed：{0}", // (new UIStringID.WIND_SPEED)
				"Wind direction：{0}", // (new UIStringID.WIND_DIRECTION)
				"Visibility：{0}" // (new UIStringID.VISIBILITY)

			},
			// ChineseSimple (UILanguage.Chinese_simple)
			new string[] {
				"天气預報", // (new UIStringID.FORECAST_TITLE)
				"最高:{0}", // new UIStringID.HIGH_TEMP)
                "最低:{0}", // (new UIStringID.LOW_TEMP)
                "選擇城市", // (new UIStringID.SELECT_CITY)
                "請輸入城市名称", // (new UIStringID.NotifyInputCity)
                "最后更新：{0}", // (new UIStringID.UPDATE_TIME)
                "天气：{0}", // (new UIStringID.WEATHER_WORD)
                "最低温度：{0}", // (new UIStringID.LOW_TEMP)
                "最高温度：{0}", // (new UIStringID.HIGH_TEMP)
                "湿度：{0}", // (new UIStringID.HUMIDITY)
                "最高：{0}", // (new UIStringID.HIGH_TEMP)
                "最低：{0}", // (new UIStringID.LOW_TEMP)
                "没有搜索到相关城市, 请输入城市的英文名称.", // (new UIStringID.ERROR_NO_CITY)
                "正在加载，请稍候...", // (new UIStringID.LOADING)
                "网络超时，请重试.", // (new UIStringID.NCKERROR_TIMEOUT)
                "没有本城市天气，请选择其它城市", // (new UIStringID.ERROR_NO_WEATHER)
                "不能获取到您的位置信息，请手动设置城市.", //  (new UIStringID.LOCATION_REQUEST_DENY)
                "墙纸", // (new UIStringID.WIDGET_TITLE)
                "{COUNT}小时", // (new UIStringID.FORECAST_NEXT)
                "反馈", // (new UIStringID.FEEDBACK_TITLE)
                "自定义墙纸", // (new UIStringID.ALERT_TITLE)
                "插入图片", // (new UIStringID.ALERT_CONTENT)
                "照相机", // (new UIStringID.ALERT_OP_CAMERA)
                "相册", // (new UIStringID.ALERT_OP_GALLERY)
                "取消", // (new UIStringID.ALERT_OP_CANCEL)
                "找不到摄像头", // (new UIStringID.ALERT_NO_CAMERA)
                "提交", // (new UIStringID.SUBMIT)
                "您的邮箱", // (new UIStringID.FEEDBACK_EMAIL_HINT)
                "您的建议", // (new UIStringID.FEEDBACK_SUGGESTION_HINT)
                "反馈", // (new UIStringID.FEEDBACK_TITLE)
                "邮件发送中...", // (new UIStringID.FEEDBACK_SENDING)
                "感谢你的反馈.", // (new UIStringID.FEEDBACK_SUCC)
                "反馈发送失败.", // (new UIStringID.FEEDBACK_FAIL)
                "网络超时，请重试.", // (new UIStringID.NCKERROR_TIMEOUT)
				"风速：{0}", // (new UIStringID.WIND_SPEED)
				"风向：{0}", // (new UIStringID.WIND_DIRECTION)
				"能见度：{0}" // (new UIStringID.VISIBILITY)
			},
			// Chinese_tradition (new UILanguage.Chinese_tradition)
			new string[] {
				"天氣預報", // (new UIStringID.FORECAST_TITLE)
				"最高:{0}", // new UIStringID.HIGH_TEMP)
                "最低:{0}", // (new UIStringID.LOW_TEMP)
                "選擇城市", // (new UIStringID.SELECT_CITY)
                "請輸入城市名稱", // (new UIStringID.NotifyInputCity)
                "最後更新：{0}", // (new UIStringID.UPDATE_TIME)
                "天氣：{0}", // (new UIStringID.WEATHER_WORD)
                "最低溫度：{0}", // (new UIStringID.LOW_TEMP)
                "最高溫度：{0}", // (new UIStringID.HIGH_TEMP)
                "濕度：{0}", // (new UIStringID.HUMIDITY)
                "最高：{0}", // (new UIStringID.HIGH_TEMP)
                "最低：{0}", // (new UIStringID.LOW_TEMP)
                "沒有搜索到相關城市, 請輸入城市的英文名稱.", // (new UIStringID.ERROR_NO_CITY)
                "正在加載，請稍候...", // (new UIStringID.LOADING)
                "網絡超時，請重試.", // (new UIStringID.NCKERROR_TIMEOUT)
                "沒有本城市天氣，請選擇其它城市", // (new UIStringID.ERROR_NO_WEATHER)
                "不能獲取到您的位置信息，請手動設置城市.", //  (new UIStringID.LOCATION_REQUEST_DENY)
                "墻紙", // (new UIStringID.WIDGET_TITLE)
                "{COUNT}小時", // (new UIStringID.FORECAST_NEXT)
                "反饋", // (new UIStringID.FEEDBACK_TITLE)
                "自定義墻紙", // (new UIStringID.ALERT_TITLE)
                "插入圖片", // (new UIStringID.ALERT_CONTENT)
                "照相機", // (new UIStringID.ALERT_OP_CAMERA)
                "相冊", // (new UIStringID.ALERT_OP_GALLERY)
                "取消", // (new UIStringID.ALERT_OP_CANCEL)
                "找不到攝像頭", // (new UIStringID.ALERT_NO_CAMERA)
                "提交", // (new UIStringID.SUBMIT)
                "你的郵箱", // (new UIStringID.FEEDBACK_EMAIL_HINT)
                "你的建議", // (new UIStringID.FEEDBACK_SUGGESTION_HINT)
                "反饋", // (new UIStringID.FEEDBACK_TITLE)
                "郵件發送中...", // (new UIStringID.FEEDBACK_SENDING)
                "感謝你的反饋.", // (new UIStringID.FEEDBACK_SUCC)
                "反馈发送失败.", // (new UIStringID.FEEDBACK_FAIL)
                "網絡超時，請重試.", // (new UIStringID.NCKERROR_TIMEOUT)
				"風速：{0}", // (new UIStringID.WIND_SPEED)
				"風向：{0}", // (new UIStringID.WIND_DIRECTION)
				"能見度：{0}" // (new UIStringID.VISIBILITY)
			},
			// Japanese (UILanguage.Janpanse)
			new string[] {
				"天気予報", // (new UIStringID.FORECAST_TITLE)
				"最高:{0}", // new UIStringID.HIGH_TEMP)
                "最低:{0}", // (new UIStringID.LOW_TEMP)
                "都市を選択", // (new UIStringID.SELECT_CITY)
                "都市名を入力してください", // (new UIStringID.NotifyInputCity)
                "アップデート：{0}", // (new UIStringID.UPDATE_TIME)
                "天候：{0}", // (new UIStringID.WEATHER_WORD)
                "最低気温：{0}", // (new UIStringID.LOW_TEMP)
                "最高温度：{0}", // (new UIStringID.HIGH_TEMP)
                "湿度：{0}", // (new UIStringID.HUMIDITY)
                "最高：{0}", // (new UIStringID.HIGH_TEMP)
                "最低：{0}", // (new UIStringID.LOW_TEMP)
                "検索結果いません，都市の英語名を入力してください。", // (new UIStringID.ERROR_NO_CITY)
                "読み込み中...", // (new UIStringID.LOADING)
                "タイムアウトしました、もう一度試して下さい。", // (new UIStringID.NCKERROR_TIMEOUT)
                "この都市の気象情報は存在しません、別の都市を選択して下さい。", // (new UIStringID.ERROR_NO_WEATHER)
                "ロケーション情報を取得することはできません、マニュアルで都市を設定してください。", //  (new UIStringID.LOCATION_REQUEST_DENY)
                "壁紙", // (new UIStringID.WIDGET_TITLE)
                "{COUNT}時間", // (new UIStringID.FORECAST_NEXT)
                "フィードバック", // (new UIStringID.FEEDBACK_TITLE)
                "カスタムの壁紙", // (new UIStringID.ALERT_TITLE)
                "画像を挿入", // (new UIStringID.ALERT_CONTENT)
                "カメラ", // (new UIStringID.ALERT_OP_CAMERA)
                "アルバム", // (new UIStringID.ALERT_OP_GALLERY)
                "キャンセル", // (new UIStringID.ALERT_OP_CANCEL)
                "カメラが見つかりません", // (new UIStringID.ALERT_NO_CAMERA)
                "送信", // (new UIStringID.SUBMIT)
                "メールアドレス", // (new UIStringID.FEEDBACK_EMAIL_HINT)
                "ご提案", // (new UIStringID.FEEDBACK_SUGGESTION_HINT)
                "フィードバック", // (new UIStringID.FEEDBACK_TITLE)
                "送信中...", // (new UIStringID.FEEDBACK_SENDING)
                "ご意見をいただきありがとうございます。", // (new UIStringID.FEEDBACK_SUCC)
                "送信に失敗しました.", // (new UIStringID.FEEDBACK_FAIL)
                "タイムアウトしました、もう一度試して下さい。", // (new UIStringID.NCKERROR_TIMEOUT)
				"風速：{0}", // (new UIStringID.WIND_SPEED)
				"風向：{0}", // (new UIStringID.WIND_DIRECTION)
				"可視性：{0}" // (new UIStringID.VISIBILITY)
			}
		};

		/// <summary>
		/// There is no bounds check. An id whose value is past the end of the current row throws
		/// IndexOutOfRangeException rather than falling back to another language.
		/// </summary>
		public static string Get (UIStringID id)
		{
			return currentTable [(int)id];
		}

		public static UILanguage UILanguage {
			get { return currentLanguageId;}
			set {
				// Assigning the language already in use does nothing. Because the static
				// constructor starts with English, setting English at startup leaves the table as
				// it is.
				if (currentLanguageId != value){
					currentLanguageId = value;
					// The value must be a valid index into textTable, or this line throws.
					currentTable = textTable [(int)currentLanguageId];
				}
			}
		}

		/// <summary>
		/// This runs before the first access to any member, so currentTable is never null when Get
		/// is called. Static field initializers run first, which means textTable and
		/// defaultLanguageId are already set here.
		/// </summary>
		static UIStringTable ()
		{
			currentLanguageId = defaultLanguageId;
			currentTable = textTable [(int)currentLanguageId];
		}
	}
}
