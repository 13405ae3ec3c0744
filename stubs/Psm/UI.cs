// Stand-in for the PlayStation Mobile UI toolkit (Sce.PlayStation.HighLevel.UI): the widgets, scenes and dialogs
// Solar Weather calls, without rendering. Images are not loaded: an ImageAsset keeps its path.
// Each widget tells what it shows (Content), which UISystem prints as the screen.
using System;
using System.Collections.Generic;

namespace Sce.PlayStation.HighLevel.UI
{
	public struct UIColor
	{
		public float R, G, B, A;

		public UIColor (float r, float g, float b, float a)
		{
			R = r; G = g; B = b; A = a;
		}
	}

	public enum FontAlias { System }
	public enum FontStyle { Regular, Bold }
	public enum LineBreak { Character }
	public enum HorizontalAlignment { Center, Right }
	public enum VerticalAlignment { Top }
	public enum TextTrimming { None }
	[Flags]
	public enum Anchors { None = 0, Top = 1, Bottom = 2, Height = 4, Left = 8, Right = 16, Width = 32 }
	public enum LayoutOrientation { Horizontal, Vertical }
	public enum ImageScaleType { Stretch, NinePatch }
	public enum ScrollBarVisibility { ScrollableVisible, ScrollingVisible }
	public enum ButtonStyle { Custom }
	public enum CheckBoxStyle { Custom }
	public enum GridListScrollOrientation { Horizontal, Vertical }
	public enum TouchEventType { Down, Up }

	public class UIFont
	{
		/// <summary>
		/// Ignores all three arguments in this stub, whereas PSM builds a font of that alias, size
		/// and style.
		/// </summary>
		public UIFont (FontAlias alias, int size, FontStyle style)
		{
		}
	}

	public struct NinePatchMargin
	{
		/// <summary>
		/// Drops the margins in this stub, whereas PSM keeps them for nine-patch scaling.
		/// </summary>
		public NinePatchMargin (int left, int top, int right, int bottom)
		{
		}
	}

	public class TextShadowSettings
	{
		public UIColor Color { get; set; }
		public float HorizontalOffset { get; set; }
		public float VerticalOffset { get; set; }
	}

	public class CustomButtonImageSettings
	{
		public ImageAsset BackgroundNormalImage { get; set; }
		public ImageAsset BackgroundPressedImage { get; set; }
		public ImageAsset BackgroundDisabledImage { get; set; }
		public NinePatchMargin BackgroundNinePatchMargin { get; set; }
	}

	public class CustomCheckBoxImageSettings
	{
		public ImageAsset NormalCheckedImage { get; set; }
		public ImageAsset NormalUncheckedImage { get; set; }
		public ImageAsset PressedCheckedImage { get; set; }
		public ImageAsset PressedUncheckedImage { get; set; }
	}

	public class TouchEvent
	{
		public TouchEventType Type { get; internal set; }
	}

	public class TouchEventCollection
	{
		public TouchEvent PrimaryTouchEvent { get; internal set; }
	}

	public class TouchEventArgs : EventArgs
	{
		public TouchEventCollection TouchEvents { get; private set; }

		internal TouchEventArgs (TouchEventType type)
		{
			TouchEvents = new TouchEventCollection () { PrimaryTouchEvent = new TouchEvent () { Type = type } };
		}
	}

	public class ListPanelItemSelectChangedEventArgs : EventArgs
	{
		public int Index { get; internal set; }
	}

	public delegate ListPanelItem ListItemCreator ();
	public delegate void ListItemUpdater (ListPanelItem item);
	public delegate float AnimationInterpolator (float from, float to, float ratio);

	public static class AnimationUtility
	{
		public static float EaseOutCubicInterpolator (float from, float to, float ratio)
		{
			float t = ratio - 1.0f;
			return from + (to - from) * (t * t * t + 1.0f);
		}
	}

	public class ImageAsset : IDisposable
	{
		public string FilePath { get; private set; }

		public ImageAsset (string filePath)
		{
			FilePath = filePath;
		}

		/// <summary>
		/// Releases nothing, since this stub never loads an image, whereas PSM frees the loaded
		/// image.
		/// </summary>
		public void Dispose ()
		{
		}

		/// <summary>
		/// Empty in this stub, whereas PSM removes the image for that path from its cache.
		/// </summary>
		public static void UnloadFromCache (string filePath)
		{
		}
	}

	public class Widget : IDisposable
	{
		internal readonly List<Widget> Children = new List<Widget> ();

		public string Name { get; set; }
		public bool Visible { get; set; }
		public float X { get; set; }
		public float Y { get; set; }
		public float Width { get; set; }
		public float Height { get; set; }
		public Anchors Anchors { get; set; }

		public event EventHandler<TouchEventArgs> TouchEventReceived;

		public Widget ()
		{
			Visible = true;
		}

		public void SetPosition (float x, float y)
		{
			X = x;
			Y = y;
		}

		public void SetSize (float width, float height)
		{
			Width = width;
			Height = height;
		}

		public void AddChildLast (Widget child)
		{
			Children.Add (child);
		}

		public virtual void Dispose ()
		{
		}

		protected virtual void OnUpdate (float elapsedTime)
		{
		}

		internal void Update (float elapsedTime)
		{
			OnUpdate (elapsedTime);
		}

		// what the widget shows, null for nothing
		internal virtual string Content {
			get { return null; }
		}

		internal virtual void Touch ()
		{
			if (TouchEventReceived != null) {
				TouchEventReceived (this, new TouchEventArgs (TouchEventType.Down));
				TouchEventReceived (this, new TouchEventArgs (TouchEventType.Up));
			}
		}
	}

	public class Panel : Widget
	{
		public UIColor BackgroundColor { get; set; }
		public bool Clip { get; set; }
	}

	public class Label : Widget
	{
		public string Text { get; set; }
		public UIColor TextColor { get; set; }
		public UIFont Font { get; set; }
		public LineBreak LineBreak { get; set; }
		public HorizontalAlignment HorizontalAlignment { get; set; }
		public VerticalAlignment VerticalAlignment { get; set; }
		public TextTrimming TextTrimming { get; set; }

		internal override string Content {
			get { return Text; }
		}
	}

	public class ImageBox : Widget
	{
		public ImageAsset Image { get; set; }
		public ImageScaleType ImageScaleType { get; set; }
		public NinePatchMargin NinePatchMargin { get; set; }

		internal override string Content {
			get { return Image == null ? null : Image.FilePath; }
		}
	}

	public class Button : Widget
	{
		public string Text { get; set; }
		public UIColor TextColor { get; set; }
		public UIFont TextFont { get; set; }
		public TextShadowSettings TextShadow { get; set; }
		public ButtonStyle Style { get; set; }
		public CustomButtonImageSettings CustomImage { get; set; }
		public ImageAsset IconImage { get; set; }

		public event EventHandler<TouchEventArgs> ButtonAction;

		internal override string Content {
			get {
				if (!string.IsNullOrEmpty (Text) || CustomImage == null || CustomImage.BackgroundNormalImage == null)
					return Text;
				return CustomImage.BackgroundNormalImage.FilePath;
			}
		}

		internal override void Touch ()
		{
			base.Touch ();
			if (ButtonAction != null)
				ButtonAction (this, new TouchEventArgs (TouchEventType.Up));
		}
	}

	public class EditableText : Widget
	{
		public string Text { get; set; }
		public string DefaultText { get; set; }
		public UIColor DefaultTextColor { get; set; }
		public UIColor TextColor { get; set; }
		public UIFont Font { get; set; }
		public LineBreak LineBreak { get; set; }
		public VerticalAlignment VerticalAlignment { get; set; }

		internal override string Content {
			get { return string.IsNullOrEmpty (Text) ? DefaultText : Text; }
		}
	}

	public class CheckBox : Widget
	{
		public bool Checked { get; set; }
		public CheckBoxStyle Style { get; set; }
		public CustomCheckBoxImageSettings CustomCheckBoxImage { get; set; }

		public event EventHandler<TouchEventArgs> CheckedChanged;

		internal override string Content {
			get { return Checked ? "checked" : "unchecked"; }
		}

		internal override void Touch ()
		{
			base.Touch ();
			Checked = !Checked;
			if (CheckedChanged != null)
				CheckedChanged (this, new TouchEventArgs (TouchEventType.Up));
		}
	}

	public class ListPanelItem : Panel
	{
		public int Index { get; set; }
	}

	public class ListSection
	{
		public int ItemCount { get; private set; }

		public ListSection (string title, int itemCount)
		{
			// The title is dropped in this stub, whereas PSM keeps it for the section header.
			ItemCount = itemCount;
		}
	}

	public class ListSectionCollection : List<ListSection>
	{
	}

	// what ListPanel and GridListPanel share: their items are made by the creator and filled by the updater
	public abstract class ListWidget : Widget
	{
		private ListItemCreator creator;
		private ListItemUpdater updater;

		public ScrollBarVisibility ScrollBarVisibility { get; set; }
		public UIColor BackgroundColor { get; set; }

		public event EventHandler<ListPanelItemSelectChangedEventArgs> SelectItemChanged;

		public void SetListItemCreator (ListItemCreator creator)
		{
			this.creator = creator;
		}

		public void SetListItemUpdater (ListItemUpdater updater)
		{
			this.updater = updater;
		}

		public ListPanelItem GetListItem (int index)
		{
			return index >= 0 && index < Children.Count ? (ListPanelItem)Children [index] : null;
		}

		protected void createItems (int count)
		{
			Children.Clear ();
			for (int i = 0; i < count; i++) {
				ListPanelItem item = creator ();
				item.Index = i;
				Children.Add (item);
				if (updater != null)
					updater (item);
			}
		}

		internal override string Content {
			get { return Children.Count + " items"; }
		}

		internal bool Select (int index)
		{
			if (index < 0 || index >= Children.Count)
				return false;
			if (SelectItemChanged != null)
				SelectItemChanged (this, new ListPanelItemSelectChangedEventArgs () { Index = index });
			return true;
		}
	}

	public class ListPanel : ListWidget
	{
		private ListSectionCollection sections;

		public bool ShowItemBorder { get; set; }
		public bool ShowSection { get; set; }
		public bool ShowEmptySection { get; set; }

		public ListSectionCollection Sections {
			get { return sections; }
			set {
				sections = value;
				int count = 0;
				foreach (ListSection section in sections)
					count += section.ItemCount;
				createItems (count);
			}
		}
	}

	public class GridListPanel : ListWidget
	{
		private int itemCount;

		public float ItemWidth { get; set; }
		public float ItemHeight { get; set; }
		public bool SnapScroll { get; set; }

		/// <summary>
		/// The orientation is ignored in this stub, whereas PSM scrolls the grid along it.
		/// </summary>
		public GridListPanel (GridListScrollOrientation orientation)
		{
		}

		public int ItemCount {
			get { return itemCount; }
			set {
				itemCount = value;
				createItems (value);
			}
		}
	}

	public class Dialog : Widget
	{
		public void Show ()
		{
			UISystem.ShowDialog (this);
		}

		public void Hide ()
		{
			UISystem.HideDialog (this);
		}
	}

	public class Scene
	{
		public Panel RootWidget { get; private set; }
		public float DesignWidth { get; set; }
		public float DesignHeight { get; set; }

		public Scene ()
		{
			RootWidget = new Panel ();
			RootWidget.SetSize (960, 544);
		}

		protected virtual void OnUpdate (float elapsedTime)
		{
		}

		protected virtual void OnShown ()
		{
		}

		protected virtual void OnHidden ()
		{
		}

		internal void Update (float elapsedTime)
		{
			OnUpdate (elapsedTime);
		}

		internal void Shown ()
		{
			OnShown ();
		}

		internal void Hidden ()
		{
			OnHidden ();
		}
	}

	public class Transition
	{
		public float Time { get; set; }
		public AnimationInterpolator Interpolator { get; set; }

		public event EventHandler TransitionEnd;

		internal void End ()
		{
			if (TransitionEnd != null)
				TransitionEnd (this, EventArgs.Empty);
		}
	}

	public class CrossFadeTransition : Transition
	{
	}

	public class FlipBoardTransition : Transition
	{
	}
}
