/*
 * Shows a document in a WebView by loading an embedded viewer page whose url parameter is the name
 * read from the "menu_file_name" constant. JavaScript and plugins are enabled for that page, and a
 * WebViewClient keeps any navigation inside the WebView. Every construction stores the new view as
 * the static instance.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.OS;
using Java.IO;

using Evlelor.Core.PlatformUtilities;
using Evlelor.Core.Android;

using Evlelor.Core;
using Android.Net;

namespace Evlelor.App
{
	/// <summary>
	/// Вьюха для информации.
	/// </summary>
	public class PDFView : RelativeLayout
	{
		private static PDFView instance;
		
		public PDFView (Context context) : base (context)
		{
			Initialize ();
		}
		
		public PDFView (Context context, IAttributeSet attrs): base (context, attrs)
		{
			Initialize ();
		}
		
		public PDFView (Context context, IAttributeSet attrs, int defStyle): base (context, attrs, defStyle)
		{
			Initialize ();
		}

		public static PDFView Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new PDFView (PlatformUtility.context);
				}
				
				return instance;
			}
		}

		private void Initialize()
		{
			// Runs on every construction, so the last PDFView built becomes what Instance returns,
			// even one made by a constructor.
			instance = this;
			
			// UI
			var inflater = (LayoutInflater)Context.GetSystemService (Context.LayoutInflaterService);
			var view = inflater.Inflate (Resource.Layout.WebView, null);
			view.LayoutParameters = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
			var webView = view.FindViewById<WebView>(Resource.Id.infoWebView);
			webView.Settings.JavaScriptEnabled = true;
			webView.Settings.PluginsEnabled = true;
					
			// Without a client, links would be handed to another app; this one keeps loading
			// inside the WebView.
			webView.SetWebViewClient(new Callback());
			
			var doc = GetDocument();
			
			// The constant's value is appended as the viewer page's url parameter.
			webView.LoadUrl("http://docs.google.com/gview?embedded=true&url="+ doc);
			
			AddView(view);
		}

		/// <summary>
		/// Returns the configured document name and logs it.
		/// </summary>
		public string GetDocument()
		{
			var docName = Constants.GetStringConstant("menu_file_name");
			System.Console.WriteLine("Menu = " + docName);
			
			return docName;
		}
		
		private class Callback : WebViewClient {
			public Callback() {}
		
			public override bool ShouldOverrideUrlLoading(WebView view, string url) {
				// Returning false lets the WebView load the URL itself.
				return false;
			}
		}
	}
}
