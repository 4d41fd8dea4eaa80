using System;
using System.Collections.Generic;
using System.Linq;
using Data.NetTraining.NetProfileRide;
using Data.Track;
using Data.User;
using GoogleEarth.UI;


namespace GoogleEarth.GEObjects.GETraining
{
	/// <summary>
	/// Zobrazeni sitove projizdky
	/// </summary>
	public class GENetTrainingUserList
	{
		/// <summary>
		/// Shown riders keyed by GID; the local users are never added.
		/// </summary>
		private Dictionary<int, GENetTrainingPosition> riders = new Dictionary<int, GENetTrainingPosition>();
		private GooglePlug plug;

		private NetProfileRide ride;
		private Data.Track.Track track;
		private User[] locUsrs;

		private EventHandler handlerInit;
		private EventHandler handlerTerminate;

		public void Dispose()
		{
			if (plug!=null)
			{
				plug.GoogleEarthInitFinish -= handlerInit;
				plug.GoogleRunningTerminated -= handlerTerminate;
				plug = null;
			}

			// The values are copied and the dictionary cleared before disposing, so disposal
			// cannot touch the collection being emptied.
			GENetTrainingPosition[] locs = new GENetTrainingPosition[riders.Count];
			riders.Values.CopyTo(locs, 0);
			riders.Clear();

			foreach (GENetTrainingPosition item in locs)
			{
				item.Dispose();
			}
		}

		public GENetTrainingUserList(User[] u, Data.Track.Track t, NetProfileRide ride, GooglePlug g)
		{
			locUsrs = u;
			track = t;
			this.ride = ride;

			// Handlers are kept in fields so Dispose can unsubscribe the exact same delegates.
			handlerInit = new EventHandler(plugin_GoogleEarthInitFinish);
			handlerTerminate = new EventHandler(plugin_GoogleRunningTerminated);
		
			plug = g;

			plug.GoogleEarthInitFinish += handlerInit;
			plug.GoogleRunningTerminated += handlerTerminate;
		}

		private void plugin_GoogleRunningTerminated(object sender, EventArgs e)
		{
			GENetTrainingPosition[] locs = new GENetTrainingPosition[riders.Count];
			riders.Values.CopyTo(locs, 0);
			riders.Clear();

			foreach (GENetTrainingPosition item in locs)
			{
				item.Dispose();
			}
		}

		/// <summary>
		/// Once the plugin has finished starting, the last known ride is drawn.
		/// </summary>
		private void plugin_GoogleEarthInitFinish(object sender, EventArgs e)
		{
			// refresh
			this.RefreshRide(ride);

		}

		/// <summary>
		/// Obnovi stavy krabicek na zaklade aktualni jizdy
		/// </summary>
		/// <param name="nride"></param>
		public void RefreshRide(NetProfileRide nride)
		{
			// Calls are ignored after Dispose or before the plugin is initialized; the new ride is
			// not stored then.
			if (plug == null) return;
			if (!plug.IsInitialized) return;
			ride = nride;
			if (ride == null) return;

			// vsechny jezdce je treba projit a zobrazit je. Krome sebe


			Boolean f;

			GENetTrainingPosition p;


			foreach (NetProfileRider us in ride.Riders)
			{
				// je to jezdec nebo jsem to ja?

				f = false;
				foreach (User item in locUsrs)
				{
					// Riders matching any local user by GID are skipped, so this machine's own
					// riders are not drawn.
					if (item.GID == us.GID)
					{
						f = true; 
						break;
					}
				}

				if (f) continue;

				if (riders.ContainsKey(us.GID))
				{
					// jezdec uz je zobrazen, je za tim nutne aktualizovat data
					riders[us.GID].RefreshPosition(us);
				}
				else
				{
					// jezdce je nutne zobrazit
					p = new GENetTrainingPosition(plug, us, track);
					riders.Add(us.GID, p);
				}
			}

			// jezdce, kteri uz nejsou v jizde, je nutne smazat z mapy a z kolekce

			GENetTrainingPosition[] locs = new GENetTrainingPosition[riders.Count];
			// Iterates over a copy because riders are removed from the dictionary inside the loop.
			riders.Values.CopyTo(locs, 0);

			foreach (GENetTrainingPosition item in locs)
			{
				// Removal depends on Contains finding the rider instance held by the marker in the
				// new ride's list.
				if (!ride.Riders.Contains(item.Rider))
				{
					item.Dispose();
					riders.Remove(item.Rider.GID);
				}
			}

		}

	}
}
