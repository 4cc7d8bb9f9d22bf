/*
 * Builds the shop screens: ShopListView, one shared list fed by ShopListAdapter from
 * ShopController.GetList, and ShopDetailsView for a single Shop. The adapter rebinds recycled row
 * views. For each row view it keeps one location-update handler and one click handler in two
 * dictionaries, replacing both on every rebind. A row click opens a ShopDetailsView through
 * MenuView.GoTo. Distances come from PlatformUtility.getLocationDistance against
 * MainActivity.currentLocation. They show as kilometres with one decimal, or as ∞ when the
 * distance is 99000 or more.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using static Evlelor.Core.Synchronizer;
using Android.Net;
using System.Collections.Generic;
using Android.Locations;
using System;
using Evlelor.Core;
using Android.Graphics;
using Evlelor.Core.PlatformUtilities;

namespace Evlelor.App
{
	class ShopListAdapter : CustomAdapter<Shop>
	{
		/// <summary>
		/// Keyed by row view object. It holds the click handler now attached to that row, and a
		/// key's presence also marks that the row's layout has already been scaled.
		/// </summary>
		Dictionary<View, EventHandler> openEventsDict = new Dictionary<View, EventHandler>();
		/// <summary>
		/// Keyed by row view object. It holds the OnLocationUpdated handler now subscribed for that
		/// row, so a rebind can unsubscribe it.
		/// </summary>
		Dictionary<View, EventHandler<LocationUpdatedEvent>> locationEventsDict = new Dictionary<View, EventHandler<LocationUpdatedEvent>>();

		public ShopListAdapter (Context context) : base (context, Resource.Layout.ShopsRow) { }

		public override void SetObject(View view, Shop shop)
		{
			var titleTextView = view.FindViewById<TextView>(Resource.Id.shopName);
            titleTextView.Text = shop.Name;
			var shopDistance = view.FindViewById<TextView>(Resource.Id.shopDistance);
			// Cleared so a recycled row never shows the previous shop's distance. With empty text,
			// shopBg stays hidden until this row's first location update.
			shopDistance.Text = string.Empty;

			var shopBg = view.FindViewById<RelativeLayout>(Resource.Id.sr_bg);

			// A recycled row drops the location handler of the shop it showed before, so each row
			// keeps one handler, for its current shop.
			if(locationEventsDict.ContainsKey(view))
			{
				EventsHandler.OnLocationUpdated -= locationEventsDict[view];
			}
			// The handler captures this shop and this row's text view. For a distance of 1234 it
			// gives Math.Round(1.234, 1) = 1.2 and shows 1.2км (the decimal separator follows the
			// current culture). The /1000 and the км suffix treat the distance as metres. A
			// distance of 99000 or more shows ∞.
			locationEventsDict[view]=delegate {
				var distance=PlatformUtility.getLocationDistance(new Location(string.Empty){Latitude=shop.LocationLatitude, Longitude=shop.LocationLongitude}, MainActivity.currentLocation);
				if(distance>=99000)
				{
					shopDistance.Text="∞";
				}
				else
				{
					distance=Math.Round(distance/1000.0, 1);
					shopDistance.Text=distance+"км";
				}
				shopBg.Visibility = shopDistance.Text==string.Empty ? ViewStates.Gone : ViewStates.Visible;
			};
			EventsHandler.OnLocationUpdated += locationEventsDict[view];
			shopBg.Visibility = shopDistance.Text==string.Empty ? ViewStates.Gone : ViewStates.Visible;

			var descriptionTextView = view.FindViewById<TextView>(Resource.Id.shopDescription);
			descriptionTextView.Text = shop.Address;
			var image=view.FindViewById<CustomImageView>(Resource.Id.imageView1);
			image.ImageURL=shop.PictureListUrl;
			image.Radius = ScreenSizeUtility.Get (15, ScreenSizeUtility.Orientatation.WIDTH);

			// A key is missing only the first time a view is bound. Scaling runs just then,
			// because scaling the already scaled sizes again would enlarge them on every rebind.
			if(!openEventsDict.ContainsKey(view))
			{
				var cover = view.FindViewById<RelativeLayout> (Resource.Id.shopRow_cover);
				cover.LayoutParameters.Width = ScreenSizeUtility.Get (cover.LayoutParameters.Width);
				cover.LayoutParameters.Height = ScreenSizeUtility.Get (cover.LayoutParameters.Height);
				ScreenSizeUtility.UpdateRelativePosition(image);
				ScreenSizeUtility.UpdateRelativePosition(shopBg);
				ScreenSizeUtility.UpdateRelativePosition(titleTextView);
				ScreenSizeUtility.UpdateRelativePosition(descriptionTextView);
				ScreenSizeUtility.UpdateRelativePosition(shopDistance);
			}

			if(openEventsDict.ContainsKey(view))
			{
				view.Click -= openEventsDict[view];
			}
			// Setting null and then adding the delegate stores exactly one handler. The old one
			// was detached from Click just above.
			openEventsDict[view]=null;
			openEventsDict[view]+=delegate {
				var sdview=new ShopDetailsView(shop);
				MenuView.GoTo(sdview);
			};
			view.Click += openEventsDict[view];
		}
	}
	
	public class ShopListView : FrameLayout
	{
		/// <summary>
		/// Created on the first read of Instance and then reused, as with the news list.
		/// </summary>
		static ShopListView instance;

		ListView listView;
		List<Shop> itemList;
		
		public ShopListView(Context context) : base(context)
		{
			Initialize();
		}
		
		public ShopListView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}
		
		public ShopListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize();
		}

		public static ShopListView Instance {
			get {
				if (instance == null) {
					instance = new ShopListView (PlatformUtility.context);
				}
				return instance;
			}
		}

		void Initialize()
		{
			var inflater = (LayoutInflater)Context.GetSystemService (Context.LayoutInflaterService);
			var view=inflater.Inflate(Resource.Layout.EvlelorShopListView, null);
			view.LayoutParameters = new RelativeLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			listView=view.FindViewById<ListView>(Resource.Id.itemsListView);
			var adapter = new ShopListAdapter(Context);
			itemList = ShopController.GetList();
			adapter.SetObjectList(itemList);
			listView.Adapter=adapter;
			// Never unsubscribed. Each data update refetches the shops and reassigns the adapter,
			// so the ListView rebuilds its rows.
			EventsHandler.OnDataUpdateFinished += delegate {
				itemList = ShopController.GetList ();
				adapter.SetObjectList (itemList);
				listView.Adapter = adapter;
			};
			this.AddView(view);
		}
	}

	class ShopDetailsView : RelativeLayout
	{
		Shop shop;
		
		GestureDetector gestureDetector;
		bool isShowedFullDetails;
		bool isShowingFullDetails;

		/// <summary>
		/// This is the constructor that sets shop, and it must do so before Initialize reads shop
		/// for every field.
		/// </summary>
		public ShopDetailsView(Shop shop) : base(Evlelor.Core.PlatformUtilities.PlatformUtility.context)
		{
			this.shop = shop;
			Initialize();
		}
		
		public ShopDetailsView(Context context) : base(context)
		{
			Initialize();
		}
		
		public ShopDetailsView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}
		
		public ShopDetailsView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize();
		}
		
		void Initialize()
		{
			var inflater = (LayoutInflater)Context.GetSystemService (Context.LayoutInflaterService);
			var view = inflater.Inflate(Resource.Layout.ShopDetailsView, null);
			view.LayoutParameters = new RelativeLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

			var nameTextView = view.FindViewById<TextView> (Resource.Id.shopName);
			ScreenSizeUtility.UpdateRelativePosition (nameTextView);
			var descriptionTextView = view.FindViewById<TextView> (Resource.Id.shopDescription);
			ScreenSizeUtility.UpdateRelativePosition (descriptionTextView);
			var imageView = view.FindViewById<CustomImageView> (Resource.Id.sd_image);
			var locationButton = view.FindViewById<TextView> (Resource.Id.sd_location);
			ScreenSizeUtility.UpdateRelativePosition (locationButton);
			var backButton = view.FindViewById<Button> (Resource.Id.nd_back);
			ScreenSizeUtility.UpdateRelativePosition (backButton);
			var phoneButton = view.FindViewById<Button> (Resource.Id.sd_phone);
			ScreenSizeUtility.UpdateRelativePosition (phoneButton);

			nameTextView.Text = shop.Name;
			descriptionTextView.Text = shop.Description;
			var distanceView = view.FindViewById<RelativeLayout> (Resource.Id.shopDetails_distance);
			ScreenSizeUtility.UpdateRelativePosition (distanceView);
			var distanceText = view.FindViewById<TextView> (Resource.Id.shopDistance);
			ScreenSizeUtility.UpdateRelativePosition (distanceText);
			distanceText.Text=string.Empty;
			// The distance is computed once, here, and is not refreshed by later location updates.
			// With no current location the text stays empty and the badge is hidden below.
			if(MainActivity.currentLocation!=null)
			{
				var distance=PlatformUtility.getLocationDistance(new Location(string.Empty){Latitude=shop.LocationLatitude, Longitude=shop.LocationLongitude}, MainActivity.currentLocation);
				if(distance>=99000)
				{
					distanceText.Text="∞";
				}
				else
				{
					distance=Math.Round(distance/1000.0, 1);
					distanceText.Text=distance+"км";
				}
			}
			var cover = view.FindViewById<RelativeLayout> (Resource.Id.sr_bg);
			ScreenSizeUtility.UpdateRelativePosition (cover);
			if(distanceText.Text==string.Empty)
			{
				cover.Visibility=ViewStates.Gone;
			}
			imageView.ImageURL=shop.PictureBackgroundUrl;

			backButton.Click+=(sender, e) => {
				((MainActivity)Context).BackToPreviousView();
			};
			locationButton.Click+=(sender, e) => {
				// Builds a geo URI that queries the shop's coordinates, e.g.
				// geo:0,0?q=55.75000000,37.62000000, for any app that handles it.
				Intent i = new Intent (Intent.ActionView, Android.Net.Uri.Parse ("geo:0,0?q=" + formatCoord(shop.LocationLatitude) + "," + formatCoord(shop.LocationLongitude))); 
				try
				{
					// StartActivity throws when no activity can handle the intent. That failure is
					// only logged.
					Context.StartActivity(i);
				}
				catch(Exception)
				{
					Console.WriteLine("Not found Google Maps");
				}
			};

			phoneButton.Text=shop.Phone;
			// ActionCall dials directly rather than opening the dialer, which on Android requires
			// the CALL_PHONE permission. A null or blank phone does nothing.
			phoneButton.Click+=(e, s) => {
				if(shop.Phone!=null && shop.Phone.Trim()!=string.Empty)
				{
					var uri = Android.Net.Uri.Parse ("tel:"+shop.Phone);
					var intent = new Intent (Intent.ActionCall, uri);
					Context.StartActivity (intent);
				}
			};

			this.AddView(view);
		}

		/// <summary>
		/// Formats the coordinate with eight decimals and turns a comma separator into a dot, so
		/// the URI is the same under any culture. For example, 37.6 becomes "37.60000000".
		/// </summary>
		static string formatCoord(double coord)
		{
			return String.Format ("{0:0.00000000}", coord).Replace(",", ".");
		}
	}
}
