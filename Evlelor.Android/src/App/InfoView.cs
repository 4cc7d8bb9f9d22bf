/*
 * Shows an information screen: an HTML text taken from the "info_text" constant, wrapped in white
 * Arial and drawn in a transparent WebView, plus a button that opens the "made_in_link" constant
 * through an ACTION_VIEW intent. A shared instance is created lazily on PlatformUtility.context,
 * while each constructor builds an independent view.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Webkit;

using Evlelor.Core.PlatformUtilities;
using Evlelor.Core.Android;

using Evlelor.Core;

namespace Evlelor.App
{
	/// <summary>
	/// Вьюха для информации.
	/// </summary>
	public class InfoView : RelativeLayout
	{
		/// <summary>
		/// Set only by the Instance getter; the constructors leave it alone, so a view built by a
		/// constructor is separate from the shared one.
		/// </summary>
		private static InfoView instance;
		private WebView InfoWebView;
		private Button  madeInButton;

		public InfoView (Context context) : base (context)
		{
			Initialize ();
		}
		
		public InfoView (Context context, IAttributeSet attrs): base (context, attrs)
		{
			Initialize ();
		}
		
		public InfoView (Context context, IAttributeSet attrs, int defStyle): base (context, attrs, defStyle)
		{
			Initialize ();
		}

		public static InfoView Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new InfoView (PlatformUtility.context);
				}
				
				return instance;
			}
		}

		private void Initialize()
		{
			// UI
			var inflater = (LayoutInflater)Context.GetSystemService (Context.LayoutInflaterService);
			var view = inflater.Inflate (Resource.Layout.ViewInfoView, null);
			view.LayoutParameters = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
			InfoWebView = view.FindViewById<WebView>(Resource.Id.infoWebView);
			
			madeInButton = view.FindViewById<Button>(Resource.Id.madeInButton);
			
			AddView(view);
			
			// Both setup calls use InfoWebView and madeInButton, so they run only after
			// FindViewById has set those fields.
			SetupInfoText();
			SetupMadeInButton();
			
			ScreenSizeUtility.UpdateRelativePosition(InfoWebView);
			ScreenSizeUtility.UpdateRelativePosition(madeInButton);
		}

		/// <summary>
		/// Setups the info text.
		/// </summary>
		protected void SetupInfoText()
		{
			var text = Constants.GetStringConstant("info_text");
			// White text is needed because the WebView background is made transparent below.
			text = "<div style=\"color:white; font-family: arial;\">" + text + "</div>";
			
			// No base URL or history URL is given; the string is loaded as UTF-8 HTML.
			InfoWebView.LoadDataWithBaseURL(null, text, "text/html", "UTF-8", null);
			
			InfoWebView.SetBackgroundColor(Android.Graphics.Color.Transparent);
		}

		/// <summary>
		/// Setups the made in button.
		/// </summary>
		protected void SetupMadeInButton()
		{
			string madeInLink = Constants.GetStringConstant("made_in_link");
			
			// The link is read once at setup and parsed again on every click.
			madeInButton.Click += (object sender, EventArgs e) => {
				var uri = Android.Net.Uri.Parse(madeInLink);
				var intent = new Intent(Intent.ActionView, uri);
				// The implicit intent lets the system pick whichever app handles the URI.
				Context.StartActivity(intent);
			};
		}
	}
}
