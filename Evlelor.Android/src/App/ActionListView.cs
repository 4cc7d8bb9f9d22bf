/*
 * Shows the list of actions as a full-screen list. ActionListView inflates the list layout and
 * fills an ActionListAdapter with ActionController.GetAllowedList(). It reloads the list from
 * ActionController.GetList() each time EventsHandler.OnDataUpdateFinished fires. The adapter binds
 * one action per row view and wires a tap on the row to open an ActionDetailsView through
 * MenuView.GoTo. Row views are recycled, so the adapter keeps a per-view dictionary of click
 * handlers, and a view's presence in it also marks that the view's sizes were already scaled by
 * ScreenSizeUtility.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Text.Format;
using Android.Util;
using Android.Views;
using Android.Widget;
using Evlelor.Core;
using Evlelor.Core.PlatformUtilities;

namespace Evlelor.App
{
	class ActionListAdapter : CustomAdapter<Evlelor.Core.Action>
	{
		/// <summary>
		/// Maps each row view to the click handler currently attached to it. A view being present
		/// as a key means it was bound before, which the binding uses both to detach the stale
		/// handler and to skip rescaling.
		/// </summary>
		private Dictionary<View, EventHandler>	openEventsDict			= new Dictionary<View, EventHandler> ();

		public ActionListAdapter(Context context) : base(context, Resource.Layout.item_action_list)
		{

		}

		/// <summary>
		/// Runs on every bind, including rebinds of a recycled view to a different action, so every
		/// field is reset here rather than only set when a value is present.
		/// </summary>
		public override void SetObject(View view, Evlelor.Core.Action action)
		{
			TextView		actionTitle				= view.FindViewById<TextView> (Resource.Id.actionTitle);
			actionTitle.Text					= action.name;

			TextView		actionDateText			= view.FindViewById<TextView>(Resource.Id.actionDateText);
			// Cleared first so a recycled row does not keep the dates of its previous action. The
			// start and stop parts are appended only when their value exists, with a newline after
			// the start part.
			actionDateText.Text					= string.Empty;
			if (action.datetime_start.HasValue)
			{
				actionDateText.Text				= actionDateText.Text + "с " + action.datetime_start.Value.ToString(Configuration.DateFormat) + "\n";
			}
			if (action.datetime_stop.HasValue)
			{
				actionDateText.Text				= actionDateText.Text + "по " + action.datetime_stop.Value.ToString(Configuration.DateFormat);
			}

			RelativeLayout	actionDateContainer		= view.FindViewById<RelativeLayout>(Resource.Id.actionDateContainer);
			// With neither date set the text stays empty and the whole date container is
			// collapsed, so it takes no space in the row.
			if (actionDateText.Text == string.Empty)
				actionDateContainer.Visibility		= ViewStates.Gone;
			else
				actionDateContainer.Visibility		= ViewStates.Visible;

			TextView		actionDescription		= view.FindViewById<TextView> (Resource.Id.actionDescription);
			actionDescription.Text				= action.description_short;

			CustomImageView actionImageBackground	= view.FindViewById<CustomImageView> (Resource.Id.actionImageBackground);
			actionImageBackground.ImageURL		= action.picture_list_url;
			actionImageBackground.Radius		= ScreenSizeUtility.Get(15, ScreenSizeUtility.Orientatation.WIDTH);

			// Scaling multiplies the current sizes, so it must run only once per view; a second
			// pass would scale the already scaled values again. Both width and height use the
			// width ratio, which keeps the row's aspect ratio.
			if (!openEventsDict.ContainsKey (view))
			{
				var layoutActionItem = view.FindViewById<RelativeLayout> (Resource.Id.layoutActionItem);
				layoutActionItem.LayoutParameters.Width			= ScreenSizeUtility.Get(layoutActionItem.LayoutParameters.Width, 1, ScreenSizeUtility.Orientatation.WIDTH);
				layoutActionItem.LayoutParameters.Height		= ScreenSizeUtility.Get(layoutActionItem.LayoutParameters.Height, 1, ScreenSizeUtility.Orientatation.WIDTH);
				ScreenSizeUtility.UpdateRelativePosition (actionImageBackground);
				ScreenSizeUtility.UpdateRelativePosition (actionDateContainer);
				ScreenSizeUtility.UpdateRelativePosition (actionTitle);
				ScreenSizeUtility.UpdateRelativePosition (actionDescription);
				ScreenSizeUtility.UpdateRelativePosition (actionDateText);
			}

			// The view may have been bound to another action before. Without detaching the old
			// handler, one tap would open a details view for each action the view has shown.
			if (openEventsDict.ContainsKey (view))
			{
				view.Click -= openEventsDict [view];
			}

			openEventsDict [view] 									= null;
			// The handler captures the action of this bind, so a tap opens the action the row
			// currently shows.
			openEventsDict [view]									+= (sender, e) =>
			{
				var actionDetail = new ActionDetailsView(action);
				MenuView.GoTo(actionDetail);
			};

			view.Click												+= openEventsDict [view];
		}
	}

	public class ActionListView : FrameLayout
	{
		/// <summary>
		/// Backing field of Instance: created on first access with PlatformUtility.context and
		/// reused after that.
		/// </summary>
		private static ActionListView							instance;

		private ListView											listView;

		private List<Evlelor.Core.Action>						itemList;

		public static ActionListView											Instance
		{
			get
			{
				if (instance == null)
				{
					instance 									= new ActionListView (PlatformUtility.context);
				}

				return instance;
			}
		}

		public ActionListView(Context context) : base(context)
		{
			Initialize();
		}

		public ActionListView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}

		public ActionListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize();
		}

		/// <summary>
		/// Shared by all three constructors. After each data update the same adapter gets the new
		/// list and is assigned to the list view again, which makes the list rebuild its rows.
		/// </summary>
		private void Initialize()
		{
			LayoutInflater	layoutInflater			= (LayoutInflater) Context.GetSystemService
				(Context.LayoutInflaterService);
			View			layout					= layoutInflater.Inflate (Resource.Layout.view_action_list, null);
			layout.LayoutParameters					= new RelativeLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

			listView								= layout.FindViewById<ListView> (Resource.Id.actionListView);

			ActionListAdapter adapter				= new ActionListAdapter (Context);

			itemList								= ActionController.GetAllowedList();

			adapter.SetObjectList					(itemList);
			listView.Adapter						= adapter;

			EventsHandler.OnDataUpdateFinished 		+= (sender, e) =>
			{
				itemList						 	= ActionController.GetList();

				adapter.SetObjectList				(itemList);
				listView.Adapter					= adapter;
			};

			AddView									(layout);
		}
	}
}
