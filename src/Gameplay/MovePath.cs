/*
 * Stores path data with plain read-write properties: a speed, a loop flag, a current index and two
 * point lists.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace EvnoVo.Gameplay {
	public class MovePath {
		bool looped;
		float speed;
		/// <summary>
		/// Starts at 0, and nothing here keeps it within the waypoint count.
		/// </summary>
		int index;

		List<Vector2> waypoints;
		List<Vector2> waypointScales;

		public bool Looped {
			get { return looped; }
			set { looped = value; }
		}

		public float Speed {
			get { return speed; }
			set { speed = value; }
		}

		public int Index {
			get { return index; }
			set { index = value; }
		}

		public List<Vector2> Waypoints {
			get { return waypoints; }
			set { waypoints = value; }
		}

		public List<Vector2> WaypointScales {
			get { return waypointScales; }
			set { waypointScales = value; }
		}

		/// <summary>
		/// Leaves both lists null, so callers must assign Waypoints and WaypointScales before
		/// reading them.
		/// </summary>
		public MovePath (float speed, bool looped) {
			this.speed = speed;
			this.looped = looped;
		}
	}
}
