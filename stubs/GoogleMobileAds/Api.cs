// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): a banner that loads, shows and hides, and an
// interstitial that is loaded after LoadAd, prints when shown and then raises OnAdClosed. A test may
// make requests load nothing.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api {
	public enum AdPosition {
		Bottom
	}

	public class AdSize {
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest {
		public readonly List<string> testDevices = new List<string>();

		public class Builder {
			readonly AdRequest request = new AdRequest();

			public Builder AddTestDevice(string deviceId) {
				request.testDevices.Add(deviceId);
				return this;
			}

			public AdRequest Build() {
				return request;
			}
		}
	}

	public static class MobileAds {
		/// <summary>
		/// When false, requests load nothing.
		/// </summary>
		public static bool fills = true;

		static MobileAds() {
			UnityEngine.Host.Unloaded += () => fills = true;
		}
	}

	public class BannerView {
		readonly string adUnitId;
		public bool visible { get; private set; }

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
			this.adUnitId = adUnitId;
		}

		/// <summary>
		/// A loaded banner shows at once.
		/// </summary>
		public void LoadAd(AdRequest request) {
			visible = MobileAds.fills;
			Console.WriteLine("[AdMob] banner " + adUnitId + (visible ? " loaded and shown" : " not filled"));
		}

		public void Show() {
			visible = true;
			Console.WriteLine("[AdMob] banner shown");
		}

		public void Hide() {
			visible = false;
			Console.WriteLine("[AdMob] banner hidden");
		}
	}

	public class InterstitialAd {
		readonly string adUnitId;
		bool loaded;

		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) {
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request) {
			loaded = MobileAds.fills;
		}

		public bool IsLoaded() {
			return loaded;
		}

		public void Show() {
			if (!loaded) {
				return;
			}
			loaded = false;
			Console.WriteLine("[AdMob] interstitial " + adUnitId + " shown");
			if (OnAdClosed != null) {
				OnAdClosed(this, EventArgs.Empty);
			}
		}
	}
}
