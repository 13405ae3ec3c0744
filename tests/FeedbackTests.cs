/*
 * Checks the feedback form. A filled form is mailed through the stub server and leads back to
 * settings, an empty field sends nothing, no answer gives a timeout message, and a non-200 status
 * gives a failure message. The last test drives the scene inside the test process rather than a
 * child process and captures what it renders.
 */
using System;
using System.IO;
using Sce.PlayStation.HighLevel.UI;
using Xunit;

namespace SolarWeather.Tests
{
	public class FeedbackTests : AppTest
	{
		private const string OpenFeedback = "wait 4500\ntouch ImageBox_main_icon\ntouch Label_feedback\n";
		/// <summary>
		/// Both fields are filled, so the form is complete.
		/// </summary>
		private const string Send = OpenFeedback + "type email_box me@example.com\ntype content_box Please add a weekly chart.\ntouch submit_btn\nwait 2500";

		private static string lastScene(string output)
		{
			// Whichever scene header appears last in the output wins; LastIndexOf gives -1 for a
			// header that never appears.
			return output.LastIndexOf("\nSettingScene\n") > output.LastIndexOf("\nFeedbackScene\n") ? "SettingScene" : "FeedbackScene";
		}

		[Fact]
		public void SendsTheSuggestionByMail()
		{
			string output = Run(Send);

			Assert.Contains("Label_msg: Sending email...\n", output);
			Assert.Contains("Label_toast: Thanks for your feedback.\n", output);
			Assert.Equal("SettingScene", lastScene(output));
			// The record carries the sender, recipient and subject from Constant, and a body that
			// starts with "From:" and the typed address ahead of the message.
			Assert.Equal("From: feedback@solarweather.net\nTo: support@solarweather.net\nSubject: Solar Weather feedback\n\n"
				+ "From:me@example.com\nPlease add a weekly chart.\n-----\n", File.ReadAllText(Outbox));
		}

		[Fact]
		public void AnEmptyFieldSendsNothingAndBackReturns()
		{
			// Only the address is filled; the content box stays empty.
			string output = Run(OpenFeedback + "type email_box me@example.com\ntouch submit_btn\nwait 1000\ntouch back_btn\nwait 100");

			Assert.DoesNotContain("Sending email...", output);
			// The outbox is still as GetTempFileName left it: empty.
			Assert.Equal("", File.ReadAllText(Outbox));
			Assert.Equal("SettingScene", lastScene(output));
		}

		[Fact]
		public void NoAnswerTellsOfATimeout()
		{
			// Requests now go to a port that refuses connections.
			StopServer();

			string output = Run(Send);

			Assert.Contains("Label_toast: Network timeout, please retry.\n", output);
			Assert.Equal("FeedbackScene", lastScene(output));
		}

		[Fact]
		public void AnAnswerOtherThan200TellsOfAFailure()
		{
			FeedbackScene scene = new FeedbackScene();
			UISystem.SetScene(scene);
			// Hands the scene an answer with status 400 directly, as if the mail service had
			// replied.
			scene.httpCallBack(2001, "{\"Status\":400}", null);
			UISystem.Update(null);
			// Render prints the screen to Console.Out, so output is captured in a StringWriter for
			// that one call, and the old writer is then restored.
			TextWriter console = Console.Out;
			StringWriter screen = new StringWriter();
			Console.SetOut(screen);
			UISystem.Render();
			Console.SetOut(console);

			Assert.Contains("Label_toast: Failed to send feedback.\n", screen.ToString());
		}
	}
}
