// Stand-in for the PlayStation Mobile UISystem: the scene stack, dialogs and transitions, run frame by frame.
// Input is one command a line on standard input, one command a frame:
//   touch NAME | type NAME TEXT | select NAME INDEX | pick PATH | cancel | wait MS | quit   (end of input: quit)
// The screen is printed on standard output each time it changes: the scene's class name, then a line
// "NAME: CONTENT" per visible widget that shows something, list items indented, then the open dialogs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

namespace Sce.PlayStation.HighLevel.UI
{
	/// <summary>
	/// A background thread started in Initialize copies standard-input lines into a queue and adds
	/// a final quit at end of input. Each Update takes at most one command, and only once any wait
	/// has run out, then updates the top scene, every open dialog and the running transition, which
	/// ends once its time has passed.
	/// </summary>
	public static class UISystem
	{
		private static readonly List<Scene> scenes = new List<Scene> ();
		private static readonly List<Dialog> dialogs = new List<Dialog> ();
		private static readonly BlockingCollection<string> commands = new BlockingCollection<string> ();
		private static readonly Stopwatch clock = new Stopwatch ();
		private static Transition transition;
		private static float transitionTime;
		private static float lastFrame;
		private static float waitUntil;
		private static string lastScreen;

		/// <summary>
		/// The graphics context is ignored here, whereas the PlayStation Mobile UISystem renders
		/// through it.
		/// </summary>
		public static void Initialize (GraphicsContext graphics)
		{
			// the writable folder of the PSM host
			Directory.CreateDirectory ("/Documents");
			clock.Start ();
			Thread reader = new Thread (() => {
				string line;
				while ((line = Console.In.ReadLine ()) != null)
					commands.Add (line);
				commands.Add ("quit");
			});
			reader.IsBackground = true;
			reader.Start ();
		}

		private static Scene CurrentScene {
			get { return scenes.Count == 0 ? null : scenes [scenes.Count - 1]; }
		}

		public static void SetScene (Scene scene)
		{
			SetScene (scene, null);
		}

		public static void SetScene (Scene scene, Transition trans)
		{
			Scene left = CurrentScene;
			scenes.Clear ();
			change (left, scene, trans);
		}

		public static void PushScene (Scene scene)
		{
			change (CurrentScene, scene, null);
		}

		public static void PopScene ()
		{
			Scene left = CurrentScene;
			if (left == null)
				return;
			scenes.RemoveAt (scenes.Count - 1);
			left.Hidden ();
			if (CurrentScene != null)
				CurrentScene.Shown ();
		}

		private static void change (Scene left, Scene shown, Transition trans)
		{
			scenes.Add (shown);
			if (left != null)
				left.Hidden ();
			shown.Shown ();
			transition = trans;
			transitionTime = 0;
		}

		internal static void ShowDialog (Dialog dialog)
		{
			if (!dialogs.Contains (dialog))
				dialogs.Add (dialog);
		}

		internal static void HideDialog (Dialog dialog)
		{
			dialogs.Remove (dialog);
		}

		/// <summary>
		/// The touch list is ignored in this stub, while the PlayStation Mobile UISystem dispatches
		/// these touches to widgets; here input comes only from the command queue.
		/// </summary>
		public static void Update (List<TouchData> touchData)
		{
			float now = (float)clock.Elapsed.TotalMilliseconds;
			float elapsed = now - lastFrame;
			lastFrame = now;

			string command;
			if (now >= waitUntil && commands.TryTake (out command))
				run (command.Trim (), now);

			if (CurrentScene != null)
				CurrentScene.Update (elapsed);
			foreach (Dialog dialog in dialogs.ToArray ())
				dialog.Update (elapsed);

			if (transition != null) {
				transitionTime += elapsed;
				if (transitionTime >= transition.Time) {
					Transition ended = transition;
					transition = null;
					ended.End ();
				}
			}
		}

		public static void Render ()
		{
			StringBuilder screen = new StringBuilder ();
			if (CurrentScene != null) {
				screen.AppendLine (CurrentScene.GetType ().Name);
				describeChildren (CurrentScene.RootWidget, "", screen);
			}
			foreach (Dialog dialog in dialogs.ToArray ()) {
				screen.AppendLine (dialog.GetType ().Name);
				describeChildren (dialog, "", screen);
			}
			if (CommonDialog.Current != null)
				screen.AppendLine (CommonDialog.Current.GetType ().Name + ": pick PATH or cancel");
			string text = screen.ToString ();
			if (text != lastScreen) {
				lastScreen = text;
				Console.Write (text + System.Environment.NewLine);
			}
		}

		private static void describeChildren (Widget parent, string indent, StringBuilder screen)
		{
			foreach (Widget child in parent.Children.ToArray ()) {
				if (!child.Visible)
					continue;
				if (child is ListPanelItem) {
					StringBuilder item = new StringBuilder ();
					describeChildren (child, "", item);
					screen.AppendLine (indent + "  [" + ((ListPanelItem)child).Index + "] "
						+ item.ToString ().TrimEnd ().Replace (System.Environment.NewLine, ", "));
					continue;
				}
				string content = child.Content;
				if (!string.IsNullOrEmpty (content))
					screen.AppendLine (indent + child.Name + ": " + content);
				describeChildren (child, indent, screen);
			}
		}

		private static Widget find (string name)
		{
			for (int i = dialogs.Count - 1; i >= 0; i--) {
				Widget found = find (dialogs [i], name);
				if (found != null)
					return found;
			}
			return CurrentScene == null ? null : find (CurrentScene.RootWidget, name);
		}

		private static Widget find (Widget parent, string name)
		{
			foreach (Widget child in parent.Children) {
				if (!child.Visible)
					continue;
				if (child.Name == name)
					return child;
				Widget found = find (child, name);
				if (found != null)
					return found;
			}
			return null;
		}

		private static void run (string command, float now)
		{
			string[] words = command.Split (new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return;
			string argument = command.Substring (words [0].Length).Trim ();
			Widget widget = words.Length > 1 ? find (words [1]) : null;
			int number;
			switch (words [0]) {
			case "quit":
				System.Environment.Exit (0);
				return;
			case "wait":
				if (int.TryParse (argument, out number)) {
					waitUntil = now + number;
					return;
				}
				break;
			case "touch":
				if (widget != null) {
					widget.Touch ();
					return;
				}
				break;
			case "type":
				if (widget is EditableText) {
					((EditableText)widget).Text = words.Length > 2 ? words [2] : "";
					return;
				}
				break;
			case "select":
				if (widget is ListWidget && words.Length > 2 && int.TryParse (words [2], out number)
					&& ((ListWidget)widget).Select (number))
					return;
				break;
			case "pick":
			case "cancel":
				if (CommonDialog.Current != null) {
					CommonDialog.Current.Answer (words [0] == "pick" ? argument : null);
					return;
				}
				break;
			}
			Console.WriteLine ("cannot do: " + command);
		}
	}
}
