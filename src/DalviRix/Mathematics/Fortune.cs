/*
 * The sweep driver: sites and circle events leave a queue in the order of SweepEvent; each event
 * updates the beach line, and the arcs it hands back get their circle events rechecked.
 */
using System.Collections.Generic;
using DalviRix.Mathematics.Sweep;

namespace DalviRix.Mathematics
{
	public abstract partial class Fortune
	{
		public static VoronoiGraph ComputeVoronoiGraph(IEnumerable<Vector> _points)
		{
			PriorityQueue<SweepEvent, SweepEvent> queue = new PriorityQueue<SweepEvent, SweepEvent>(Comparer<SweepEvent>.Create((a, b) => a.CompareTo(b)));
			Dictionary<BeachArc, CircleEvent> circles = new Dictionary<BeachArc, CircleEvent>();
			VoronoiGraph graph = new VoronoiGraph();
			BeachNode root = null;
			foreach (Vector point in _points)
			{
				SiteEvent site = new SiteEvent(point);
				queue.Enqueue(site, site);
			}

			SweepEvent ev;
			while (queue.TryDequeue(out ev, out _))
			{
				BeachArc[] arcs;
				SiteEvent siteEvent = ev as SiteEvent;
				if (siteEvent != null)
				{
					root = BeachNode.ProcessSiteEvent(siteEvent, root, graph, ev.Y, out arcs);
				}
				else
				{
					CircleEvent circleEvent = (CircleEvent)ev;
					CircleEvent current;
					if (circles.TryGetValue(circleEvent.Arc, out current) && current == circleEvent)
					{
						circles.Remove(circleEvent.Arc);
					}
					if (!circleEvent.Valid)
					{
						continue;
					}
					root = BeachNode.ProcessCircleEvent(circleEvent, root, graph, ev.Y, out arcs);
				}

				for (int i = 0; i < arcs.Length; i++)
				{
					CircleEvent old;
					if (circles.TryGetValue(arcs[i], out old))
					{
						old.Valid = false;
						circles.Remove(arcs[i]);
					}
					CircleEvent check = BeachNode.CircleCheck(arcs[i], ev.Y);
					if (check != null)
					{
						queue.Enqueue(check, check);
						circles[arcs[i]] = check;
					}
				}

				if (siteEvent != null)
				{
					// A new site inside a pending circle means that circle never empties.
					Vector s = siteEvent.Site;
					foreach (CircleEvent pending in circles.Values)
					{
						double dist = MathTools.Dist(s[0], s[1], pending.Center[0], pending.Center[1]);
						double radius = pending.Y - pending.Center[1];
						if (dist < radius && System.Math.Abs(dist - radius) > 1e-10)
						{
							pending.Valid = false;
						}
					}
				}
			}

			if (root != null)
			{
				BeachNode.CleanUpTree(root);
			}
			// Edges whose breakpoint left the tree after one circle event run on to infinity.
			foreach (VoronoiEdge edge in graph.Edges)
			{
				while (ReferenceEquals(edge.VVertexB, VVUnkown))
				{
					edge.AddVertex(VVInfinite);
				}
			}
			return graph;
		}
	}
}
