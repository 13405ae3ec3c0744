/*
 * Builds a feedback form with an email field, a message field, a submit button and a back button,
 * and sends the entered text over HTTP as a JSON email request. The constructor builds and lays
 * out the widgets, then hooks up the buttons. Submit goes through sendEmail, which shows a wait
 * dialog and posts the request with this scene as the callback target. The reply arrives in
 * httpCallBack, which hides the dialog and passes the reply to analySendEmailJson. A 200 status
 * sets need_popscene, and OnUpdate later pops the scene once needHideWaitDlg is false.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Web;

namespace SolarWeather
{
	public class FeedbackScene : BaseScene, HttpInterface
	{
		private Panel Panel_1;
		private ImageBox ImageBox_2;
		private Button submit_btn;
		private Label Label_2;
		private EditableText email_box;
		private EditableText content_box;
		private Label Label_3;
		private Panel top_panel;
		private ImageBox ImageBox_1;
		private Label Label_1;
		private Button back_btn;

		/// <summary>
		/// Holds the orientation last applied by SetWidgetLayout.
		/// </summary>
		private LayoutOrientation _currentLayoutOrientation;

		private void InitializeWidget()
		{
			// With no argument the screen is built for landscape, because Horizontal falls into
			// the default branch of SetWidgetLayout.
			InitializeWidget(LayoutOrientation.Horizontal);
		}

		private void InitializeWidget(LayoutOrientation orientation)
		{
			// Every widget is created and named before any is configured or positioned, because
			// the later steps refer to them across the tree.
			Panel_1 = new Panel();
			Panel_1.Name = "Panel_1";
			ImageBox_2 = new ImageBox();
			ImageBox_2.Name = "ImageBox_2";
			submit_btn = new Button();
			submit_btn.Name = "submit_btn";
			Label_2 = new Label();
			Label_2.Name = "Label_2";
			email_box = new EditableText();
			email_box.Name = "email_box";
			content_box = new EditableText();
			content_box.Name = "content_box";
			Label_3 = new Label();
			Label_3.Name = "Label_3";
			top_panel = new Panel();
			top_panel.Name = "top_panel";
			ImageBox_1 = new ImageBox();
			ImageBox_1.Name = "ImageBox_1";
			Label_1 = new Label();
			Label_1.Name = "Label_1";
			back_btn = new Button();
			back_btn.Name = "back_btn";

			// scene
			this.RootWidget.AddChildLast(Panel_1);
			// top_panel is added after Panel_1, so the header bar follows the full-screen form
			// panel in the root's child order.
			this.RootWidget.AddChildLast(top_panel);

			// Panel_1
			Panel_1.BackgroundColor = new UIColor(1f, 1f, 1f, 1f);
			Panel_1.Clip = true;
			// ImageBox_2 is the first child of Panel_1. In landscape it fills the whole 960x544
			// panel as the form background, behind the labels, fields and button added after it.
			Panel_1.AddChildLast(ImageBox_2);
			Panel_1.AddChildLast(submit_btn);
			Panel_1.AddChildLast(Label_2);
			Panel_1.AddChildLast(email_box);
			Panel_1.AddChildLast(content_box);
			Panel_1.AddChildLast(Label_3);

			// ImageBox_2
			ImageBox_2.Image = new ImageAsset("/Application/assets/feedback/email_bg.png");

			// submit_btn
			submit_btn.TextColor = new UIColor(1f, 1f, 1f, 1f);
			submit_btn.TextFont = new UIFont(FontAlias.System, 36, FontStyle.Bold);
			// A grey shadow offset 2 pixels right and 2 pixels down sits behind the white submit
			// text.
			submit_btn.TextShadow = new TextShadowSettings()
			{
				Color = new UIColor(0.5019608f, 0.5019608f, 0.5019608f, 1f),
				HorizontalOffset = 2f,
				VerticalOffset = 2f,
			};
			submit_btn.Style = ButtonStyle.Custom;
			submit_btn.CustomImage = new CustomButtonImageSettings()
			{
				BackgroundNormalImage = new ImageAsset("/Application/assets/feedback/email_submit_btn.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/feedback/email_submit_btn_hl.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};

			// Label_2
			Label_2.TextColor = new UIColor(0f, 0f, 0f, 1f);
			Label_2.Font = new UIFont(FontAlias.System, 30, FontStyle.Bold);
			Label_2.LineBreak = LineBreak.Character;
			Label_2.HorizontalAlignment = HorizontalAlignment.Right;

			// email_box
			email_box.TextColor = new UIColor(0f, 0f, 0f, 1f);
			email_box.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			email_box.LineBreak = LineBreak.Character;

			// content_box
			content_box.TextColor = new UIColor(0f, 0f, 0f, 1f);
			content_box.Font = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			content_box.LineBreak = LineBreak.Character;
			// Top alignment makes a multi-line message start at the top of the box, which is 212
			// pixels tall in landscape.
			content_box.VerticalAlignment = VerticalAlignment.Top;

			// Label_3
			Label_3.TextColor = new UIColor(0f, 0f, 0f, 1f);
			Label_3.Font = new UIFont(FontAlias.System, 30, FontStyle.Bold);
			Label_3.LineBreak = LineBreak.Character;
			Label_3.HorizontalAlignment = HorizontalAlignment.Right;

			// top_panel
			top_panel.BackgroundColor = new UIColor(1f, 1f, 1f, 1f);
			top_panel.Clip = true;
			top_panel.AddChildLast(ImageBox_1);
			top_panel.AddChildLast(Label_1);
			top_panel.AddChildLast(back_btn);

			// ImageBox_1
			ImageBox_1.Image = new ImageAsset("/Application/assets/feedback/email_topbar_back.png");

			// Label_1
			Label_1.TextColor = new UIColor(1f, 1f, 1f, 1f);
			Label_1.Font = new UIFont(FontAlias.System, 48, FontStyle.Bold);
			Label_1.LineBreak = LineBreak.Character;
			Label_1.HorizontalAlignment = HorizontalAlignment.Center;

			// back_btn
			back_btn.TextColor = new UIColor(0f, 0f, 0f, 1f);
			back_btn.TextFont = new UIFont(FontAlias.System, 25, FontStyle.Regular);
			back_btn.Style = ButtonStyle.Custom;
			back_btn.CustomImage = new CustomButtonImageSettings()
			{
				BackgroundNormalImage = new ImageAsset("/Application/assets/feedback/email_back_btn.png"),
				BackgroundPressedImage = new ImageAsset("/Application/assets/feedback/email_back_btn_hl.png"),
				BackgroundDisabledImage = null,
				BackgroundNinePatchMargin = new NinePatchMargin(0, 0, 0, 0),
			};

			// The layout is applied only after every child exists, and the localized texts are set
			// last.
			SetWidgetLayout(orientation);

			UpdateLanguage();
		}

		public void SetWidgetLayout(LayoutOrientation orientation)
		{
			// Only Vertical has its own case. Horizontal, and any other value, falls to the
			// default 960x544 landscape layout.
			switch (orientation)
			{
			case LayoutOrientation.Vertical:
				this.DesignWidth = 544;
				this.DesignHeight = 960;

				Panel_1.SetPosition(156, 59);
				Panel_1.SetSize(100, 100);
				Panel_1.Anchors = Anchors.None;
				Panel_1.Visible = true;

				ImageBox_2.SetPosition(149, 145);
				ImageBox_2.SetSize(200, 200);
				ImageBox_2.Anchors = Anchors.None;
				ImageBox_2.Visible = true;

				submit_btn.SetPosition(365, 394);
				submit_btn.SetSize(214, 56);
				submit_btn.Anchors = Anchors.None;
				submit_btn.Visible = true;

				Label_2.SetPosition(43, 138);
				Label_2.SetSize(214, 36);
				Label_2.Anchors = Anchors.None;
				Label_2.Visible = true;

				email_box.SetPosition(436, 113);
				email_box.SetSize(360, 56);
				email_box.Anchors = Anchors.None;
				email_box.Visible = true;

				content_box.SetPosition(303, 233);
				content_box.SetSize(360, 56);
				content_box.Anchors = Anchors.None;
				content_box.Visible = true;

				Label_3.SetPosition(49, 303);
				Label_3.SetSize(214, 36);
				Label_3.Anchors = Anchors.None;
				Label_3.Visible = true;

				top_panel.SetPosition(316, 146);
				top_panel.SetSize(100, 100);
				top_panel.Anchors = Anchors.None;
				top_panel.Visible = true;

				ImageBox_1.SetPosition(320, 28);
				ImageBox_1.SetSize(200, 200);
				ImageBox_1.Anchors = Anchors.None;
				ImageBox_1.Visible = true;

				Label_1.SetPosition(300, 19);
				Label_1.SetSize(214, 36);
				Label_1.Anchors = Anchors.None;
				Label_1.Visible = true;

				back_btn.SetPosition(78, 15);
				back_btn.SetSize(214, 56);
				back_btn.Anchors = Anchors.None;
				back_btn.Visible = true;

				break;

			default:
				this.DesignWidth = 960;
				this.DesignHeight = 544;

				Panel_1.SetPosition(0, 0);
				Panel_1.SetSize(960, 544);
				Panel_1.Anchors = Anchors.None;
				Panel_1.Visible = true;

				ImageBox_2.SetPosition(0, 0);
				ImageBox_2.SetSize(960, 544);
				ImageBox_2.Anchors = Anchors.None;
				ImageBox_2.Visible = true;

				submit_btn.SetPosition(180, 459);
				submit_btn.SetSize(599, 66);
				submit_btn.Anchors = Anchors.None;
				submit_btn.Visible = true;

				Label_2.SetPosition(40, 116);
				Label_2.SetSize(263, 56);
				Label_2.Anchors = Anchors.None;
				Label_2.Visible = true;

				email_box.SetPosition(376, 116);
				email_box.SetSize(505, 56);
				email_box.Anchors = Anchors.None;
				email_box.Visible = true;

				content_box.SetPosition(376, 223);
				content_box.SetSize(505, 212);
				content_box.Anchors = Anchors.None;
				content_box.Visible = true;

				Label_3.SetPosition(40, 301);
				Label_3.SetSize(263, 56);
				Label_3.Anchors = Anchors.None;
				Label_3.Visible = true;

				top_panel.SetPosition(0, 0);
				top_panel.SetSize(960, 88);
				// The header bar and its image are anchored Top, Height and Right, while every
				// other widget uses Anchors.None.
				top_panel.Anchors = Anchors.Top | Anchors.Height | Anchors.Right;
				top_panel.Visible = true;

				ImageBox_1.SetPosition(0, 0);
				ImageBox_1.SetSize(960, 88);
				ImageBox_1.Anchors = Anchors.Top | Anchors.Height | Anchors.Right;
				ImageBox_1.Visible = true;

				Label_1.SetPosition(0, 0);
				Label_1.SetSize(960, 88);
				Label_1.Anchors = Anchors.None;
				Label_1.Visible = true;

				back_btn.SetPosition(22, 10);
				back_btn.SetSize(112, 68);
				back_btn.Anchors = Anchors.None;
				back_btn.Visible = true;

				break;
			}
			// The orientation is recorded after either branch has run.
			_currentLayoutOrientation = orientation;
		}

		public void UpdateLanguage()
		{
			// Each text is looked up by ID in UIStringTable, so rerunning this method reassigns
			// all four captions from the table.
			submit_btn.Text = UIStringTable.Get(UIStringID.ID_SUBMIT);
			Label_2.Text = UIStringTable.Get(UIStringID.ID_YOUR_EMAIL);
			Label_3.Text = UIStringTable.Get(UIStringID.ID_YOUR_SUGGESTION);
			Label_1.Text = UIStringTable.Get(UIStringID.ID_SETTING_FEEDBACK);
		}

		public FeedbackScene ()
		{
			// This must run before the handlers are attached, because the button fields are null
			// until InitializeWidget creates them.
			InitializeWidget ();
			
			submit_btn.ButtonAction += (object sender, TouchEventArgs e) =>
			{
				string fromEmail = email_box.Text;
				string content = content_box.Text;

				// If StringUtil.isEmpty reports either field as empty, the tap does nothing and no
				// message is shown.
				if(!StringUtil.isEmpty(fromEmail) && !StringUtil.isEmpty(content)){
					sendEmail(fromEmail, content);
				}
			};

			back_btn.ButtonAction += (object sender, TouchEventArgs e) => {
				// Back leaves the screen without sending anything.
				UISystem.PopScene();
			};
		}

		public void sendEmail(string fromEmail,string content){
			// The wait dialog stays up until httpCallBack hides it, which it does on both the
			// empty-reply path and the normal path.
			showWaitDialog(UIStringTable.Get(UIStringID.ID_SENDING_EMAIL));

			string textBody = "From:"+fromEmail+"\n"+content;

			string sendEmailUrl = Constant.EMAIL_API_BASE_URL+"/send/email/";

			Dictionary<string,object> json_data = new Dictionary<string,object>();
			json_data.Add("FromAddress",Constant.EMAIL_FROM_ADDRESS);
			json_data.Add("ToAddress",Constant.EMAIL_TO_ADDRESS);
			json_data.Add("Subject",Constant.EMAIL_SUBJECT);
			json_data.Add("TextBody",textBody);

			JsonFx.Json.JsonWriter jsonWriter = new JsonFx.Json.JsonWriter();
			// The dictionary is written as one JSON object with four keys, the last of which
			// carries the user's text.
			string jsonDataStr = jsonWriter.Write(json_data);

			// The key and this scene are passed along with the JSON, and httpCallBack switches on
			// that same key to route the reply here.
			networkUtil.httpPostJson(sendEmailUrl,"POST",HTTP_KEY_SEND_EMAIL,jsonDataStr, null, this);
		}
		/// <summary>
		/// Tags email requests so httpCallBack can tell their replies apart from replies to other
		/// keys.
		/// </summary>
		private const int HTTP_KEY_SEND_EMAIL = 2001;

		private void analySendEmailJson(string responseStr){
			try{
				JsonFx.Json.JsonReader r = new JsonFx.Json.JsonReader();
				Dictionary<string,object> result = r.Read<Dictionary<string,object>>(responseStr);
				// Status is converted with ToString and then int.Parse, so it is accepted as
				// either a number or a numeric string. A missing key or a non-numeric value throws
				// and ends in the catch.
				int status = int.Parse(result["Status"].ToString());
				if(status==200){//success
					showToast(UIStringTable.Get(UIStringID.ID_SEND_EMAIL_SUCCESS));
					// The scene is not popped here. The flag hands that off to OnUpdate, which
					// waits until the wait dialog is no longer pending.
					need_popscene = true;
				}else{//error
					showToast(UIStringTable.Get(UIStringID.ID_SEND_EMAIL_FAIL));
				}
			}catch(Exception ex){
				// Malformed JSON and bad fields all land here: the exception is logged, and a
				// generic toast with the contact address is shown.
				Console.WriteLine("analySendEmailJson exception:"+ex);
				showToast("Unknown error.Please contact us:"+Constant.EMAIL_TO_ADDRESS);
			}
		}
		/// <summary>
		/// Set only on a 200 reply and cleared by OnUpdate. A failed send leaves the form open so
		/// the user can retry.
		/// </summary>
		private bool need_popscene = false;

		public void httpCallBack (int key, string responseStr, object obj)
		{
			Console.WriteLine("-------------httpCallBack---------------------");
			Console.WriteLine (responseStr);

			// An empty reply is treated as a timeout: a toast is shown, the dialog is hidden, and
			// the key switch is skipped.
			if(StringUtil.isEmpty(responseStr)){
				showToast(UIStringTable.Get(UIStringID.ID_SEND_EMAIL_TIMEOUT));
				hideWaitDialog();
				return;
			}

			// The dialog is hidden before parsing, so it closes whichever toast follows.
			hideWaitDialog();
			switch (key)
			{
			case HTTP_KEY_SEND_EMAIL:
				analySendEmailJson(responseStr);
				break;
			// Replies with any other key are only logged.
			default:
				Console.WriteLine("httpCallBack has other Key:"+key);
				break;
			}
		}

		protected override void OnUpdate(float elapsedTime){
			base.OnUpdate(elapsedTime);

			// Checked every frame. The flag is cleared before PopScene, so a successful send pops
			// the scene only once.
			if(need_popscene && !needHideWaitDlg){
				need_popscene = false;
				UISystem.PopScene();
			}
		}
	}
}
