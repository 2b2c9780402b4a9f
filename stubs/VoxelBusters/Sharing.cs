// Stand-in for the native plug-in's sharing and UI (VoxelBusters.NativePlugins): the share sheet is
// printed (text, URL, screenshot attached or not) and reported closed.
using System;

namespace VoxelBusters.NativePlugins {
	public enum eShareResult {
		CLOSED
	}

	public class ShareSheet {
		public string Text { get; set; }
		public string URL { get; set; }
		public bool ScreenShotAttached { get; private set; }

		public void AttachScreenShot() {
			ScreenShotAttached = true;
		}
	}

	public class Sharing {
		public delegate void SharingCompletion(eShareResult _result);

		public void ShowView(ShareSheet _shareSheet, SharingCompletion _onCompletion) {
			Console.WriteLine("[Share sheet] \"" + _shareSheet.Text.Replace("\n", " ") + "\" " + _shareSheet.URL + (_shareSheet.ScreenShotAttached ? " with screenshot" : " without screenshot"));
			if (_onCompletion != null) {
				_onCompletion(eShareResult.CLOSED);
			}
		}
	}

	public class UI {
		public void SetPopoverPointAtLastTouchPosition() {
		}
	}
}

namespace VoxelBusters.Utility {
}
