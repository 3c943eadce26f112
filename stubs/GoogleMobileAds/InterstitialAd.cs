// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): an ad loads at once; Show prints that
// an ad is showing and, a few frames later, closes it (raises AdClosed) through a small MonoBehaviour of its own.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class InterstitialAd
	{
		/// <summary>Frames an ad stays on screen before it closes.</summary>
		public const int showFrames = 5;

		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

		string unitId;
		bool loaded;

		public InterstitialAd(string _unitId) { unitId = _unitId; }

		public void LoadAd(AdRequest _request) { loaded = true; }

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded)
				return;
			loaded = false;
			Console.WriteLine("[ad] showing an ad (" + unitId + ")");
			new GameObject("AdCloser").AddComponent<AdCloser>().ad = this;
		}

		public void Destroy() { loaded = false; }

		internal void close()
		{
			Console.WriteLine("[ad] ad closed");
			if (AdClosed != null)
				AdClosed(this, EventArgs.Empty);
		}
	}

	class AdCloser : MonoBehaviour
	{
		internal InterstitialAd ad;
		int frames;

		void Update()
		{
			if (++frames < InterstitialAd.showFrames)
				return;
			Destroy(gameObject);
			ad.close();
		}
	}
}
