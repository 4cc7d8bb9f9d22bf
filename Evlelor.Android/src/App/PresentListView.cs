/*
 * Screen listing presents. It inflates the list layout, loads the items from PresentController
 * into a PresentListAdapter, and reloads them whenever EventsHandler reports that a data update
 * finished. The single shared instance is created on first access to Instance from
 * PlatformUtility.context.
 */
namespace Evlelor.App
{
	using Android.App;
	using Android.Content;
	using Android.Graphics;
	using Android.Net;
	using Android.OS;
	using Android.Text;
	using Android.Util;
	using Android.Views;
	using Android.Util;
	using Android.Content.PM;
	using Android.Content.Res;
	using Android.Graphics.Drawables;
	using Android.Runtime;
	using Android.Widget;
	using Android.Graphics.Drawables.Shapes;
	using System.Collections.Generic;
	using Evlelor.Core;
	using Evlelor.Core.PlatformUtilities;

	public class PresentListView : FrameLayout
	{
		/// <summary>
		/// Created lazily by Instance; MenuView and CardView navigate to this same object.
		/// </summary>
		private static PresentListView instance;
		private ListView listView;
		private List<Present> itemList;

		#region PresentListView
		public PresentListView(Context context) : base(context)
		{
			Initialize();
		}
		
		public PresentListView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}
		
		public PresentListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize();
		}

		public static PresentListView Instance 
		{
			get {
				if (instance == null){
					instance = new PresentListView(PlatformUtility.context);
				}
				return instance;
			}
		}
		
		void Initialize ()
		{
			/* Init default Content */
			LayoutInflater inflater = (LayoutInflater)Context.GetSystemService (Context.LayoutInflaterService);
			View view = inflater.Inflate (Resource.Layout.list__presents, null);
			view.LayoutParameters = new RelativeLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

			/* Load vars */
			listView = view.FindViewById<ListView> (Resource.Id.present_list);

			PresentListAdapter adapter = new PresentListAdapter(Context);
			// itemList keeps the list handed to the adapter, so the field and the adapter refer to
			// the same items.
			itemList = PresentController.GetList();
			adapter.SetObjectList(itemList);
			
			listView.Adapter = adapter;
			
			// On each finished update the list is fetched again and the adapter is reassigned to
			// the ListView, which makes the list rebind its rows. The handler stays subscribed for
			// the life of the event.
			EventsHandler.OnDataUpdateFinished += delegate {
				itemList = PresentController.GetList();
				adapter.SetObjectList(itemList);
				listView.Adapter = adapter;
			};
			
			AddView (view);
		}
		#endregion
	}
}
