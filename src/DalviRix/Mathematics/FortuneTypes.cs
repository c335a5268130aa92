/*
 * Builds a Voronoi diagram with a sweep line. The beach line is a binary tree: its leaves are
 * BeachArc nodes, one per visible parabola arc in left-to-right order, and its inner nodes are
 * BeachEdge breakpoints, each tied to the VoronoiEdge it traces. Events sort by ascending Y, then
 * X. A site event splits the arc above the new site and opens an edge. A circle event removes a
 * shrinking arc, records a corner there and joins its neighbours with a new edge. Both return the
 * root and the arcs to recheck with CircleCheck, and CleanUpTree closes what remains.
 */
using System;

namespace DalviRix.Mathematics
{
    #region VoronoiGraph

    /// <summary>
    /// Output of the sweep: every circle-event centre goes into Corners, and every edge opened by a
    /// site or circle event goes into Edges.
    /// </summary>
    public class VoronoiGraph
    {
        public DalviRix.Data.HashSet<Vector> Corners = new DalviRix.Data.HashSet<Vector>();
        public DalviRix.Data.HashSet<VoronoiEdge> Edges = new DalviRix.Data.HashSet<VoronoiEdge>();
    }

    #endregion
}

#region BeachNode

namespace DalviRix.Mathematics.Sweep
{
    /// <summary>
    /// Tree walks cast each leaf to BeachArc and each inner node to BeachEdge, so only those two
    /// kinds may appear.
    /// </summary>
    internal abstract class BeachNode
    {
        #region Fields

        private BeachNode parent;
        private BeachNode left;
        private BeachNode right;

        #endregion


        #region Properties

        public BeachNode Left
        {
            get { return left; }
            set
            {
                left = value;
                value.Parent = this;
            }
        }

        public BeachNode Right
        {
            get { return right; }
            set
            {
                right = value;
                value.Parent = this;
            }
        }

        public BeachNode Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        #endregion

        #region protected ctors

        protected BeachNode()
        {
        }

        #endregion


        /// <summary>
        /// Puts newChild where child was and detaches child; the Left/Right setters reparent
        /// newChild. Throws if child is not a direct child.
        /// </summary>
        public void Replace(BeachNode child, BeachNode newChild)
        {
            if (Left == child) Left = newChild;
            else if (Right == child) Right = newChild;
            else throw new Exception("Node isn't below that parent..");
            child.Parent = null;
        }

        /// <summary>
        /// Follows Left links down; the cast fails if the first node without a left child is not an
        /// arc.
        /// </summary>
        public static BeachArc LeftmostArc(BeachNode node)
        {
            BeachNode current = node;
            while (current.Left != null) current = current.Left;
            return (BeachArc) current;
        }

        /// <summary>
        /// Climbs until it arrives from a right child; the rightmost leaf of that ancestor's left
        /// subtree is the previous arc. Returns null when the arc is leftmost.
        /// </summary>
        public static BeachArc LeftNeighbor(BeachArc arc)
        {
            BeachNode current = arc;
            do
            {
                if (current.Parent == null) return null;
                bool cameFromLeft = current.Parent.Left == current;
                current = current.Parent;
                if (!cameFromLeft) break;
            } while (true);

            current = current.Left;
            while (current.Right != null) current = current.Right;
            return (BeachArc) current;
        }

        /// <summary>
        /// Mirror of LeftNeighbor: climbs until it arrives from a left child, then takes the
        /// leftmost leaf of the right subtree; null for the rightmost arc.
        /// </summary>
        public static BeachArc RightNeighbor(BeachArc arc)
        {
            BeachNode current = arc;
            do
            {
                if (current.Parent == null) return null;
                bool cameFromRight = current.Parent.Right == current;
                current = current.Parent;
                if (!cameFromRight) break;
            } while (true);

            current = current.Right;
            while (current.Left != null) current = current.Left;
            return (BeachArc) current;
        }

        /// <summary>
        /// The first ancestor reached from a left child is the breakpoint directly right of the
        /// arc; throws for the rightmost arc or a detached one.
        /// </summary>
        public static BeachEdge EdgeRightOf(BeachArc arc)
        {
            BeachNode current = arc;
            do
            {
                if (current.Parent == null) throw new Exception("CircleEvent.ArcL was illegal reused..");
                bool cameFromRight = current.Parent.Right == current;
                current = current.Parent;
                if (!cameFromRight) break;
            } while (true);

            return (BeachEdge) current;
        }

        /// <summary>
        /// Descends by the sign of each breakpoint's Cut at x: negative goes left, zero or positive
        /// goes right, so an x exactly on a breakpoint lands in the right arc.
        /// </summary>
        public static BeachArc FindArc(BeachNode root, double sweepY, double x)
        {
            BeachNode current = root;
            while (!(current is BeachArc))
            {
                current = ((BeachEdge) current).Cut(sweepY, x) < 0 ? current.Left : current.Right;
            }

            return (BeachArc) current;
        }

        /// <summary>
        /// Returns the root, which changes when the tree was empty or the hit arc was the root.
        /// newArcs lists every arc created, for CircleCheck. The hit leaf is replaced rather than
        /// reused, so circle events that recorded it later find it detached.
        /// </summary>
        public static BeachNode ProcessSiteEvent(SiteEvent siteEvent, BeachNode root, VoronoiGraph graph,
            double sweepY, out BeachArc[] newArcs)
        {
            if (root == null)
            {
                root = new BeachArc(siteEvent.Site);
                newArcs = new BeachArc[] {(BeachArc) root};
                return root;
            }

            BeachNode hitArc = FindArc(root, sweepY, siteEvent.Site[0]);

            VoronoiEdge edge = new VoronoiEdge();
            edge.LeftData = ((BeachArc) hitArc).Site;
            edge.RightData = siteEvent.Site;
            // Both ends start as the shared VVUnkown object, which CleanUpTree tests by reference.
            edge.VVertexA = Fortune.VVUnkown;
            edge.VVertexB = Fortune.VVUnkown;
            graph.Edges.Add(edge);

            BeachNode subTree;
            // Sites level within 1e-10 need one breakpoint, with the arcs ordered by x: hit site
            // (0,5) and new site (3,5) put (0,5) left, with Flipped false; a new site (-2,5) goes
            // left, with Flipped true.
            if (Math.Abs(edge.LeftData[1] - edge.RightData[1]) < 1e-10)
            {
                if (edge.LeftData[0] < edge.RightData[0])
                {
                    subTree = new BeachEdge(edge, false);
                    subTree.Left = new BeachArc(edge.LeftData);
                    subTree.Right = new BeachArc(edge.RightData);
                }
                else
                {
                    subTree = new BeachEdge(edge, true);
                    subTree.Left = new BeachArc(edge.RightData);
                    subTree.Right = new BeachArc(edge.LeftData);
                }

                newArcs = new BeachArc[] {(BeachArc) subTree.Left, (BeachArc) subTree.Right};
            }
            else
            {
                // Otherwise hit arc A is cut around new arc B, giving leaves A, B, A under two
                // breakpoints that share one VoronoiEdge; the right one is flipped so its Cut
                // takes the sites as B, A. Both A leaves share one Site object.
                subTree = new BeachEdge(edge, false);
                subTree.Left = new BeachArc(edge.LeftData);
                subTree.Right = new BeachEdge(edge, true);
                subTree.Right.Left = new BeachArc(edge.RightData);
                subTree.Right.Right = new BeachArc(edge.LeftData);
                newArcs = new BeachArc[]
                {
                    (BeachArc) subTree.Left, (BeachArc) subTree.Right.Left, (BeachArc) subTree.Right.Right
                };
            }

            // A hit arc with no parent was the whole tree, so the subtree becomes the root.
            if (hitArc.Parent == null) return subTree;
            hitArc.Parent.Replace(hitArc, subTree);
            return root;
        }

        /// <summary>
        /// Stale events change nothing and leave changedArcs empty: the arc must still be attached,
        /// and its current neighbours must have the recorded sites. On success the two neighbours
        /// are returned for fresh circle checks.
        /// </summary>
        public static BeachNode ProcessCircleEvent(CircleEvent circleEvent, BeachNode root, VoronoiGraph graph,
            double sweepY, out BeachArc[] changedArcs)
        {
            BeachArc arc = circleEvent.Arc;
            BeachArc leftArc = LeftNeighbor(arc);
            BeachArc rightArc = RightNeighbor(arc);

            if (leftArc == null || arc.Parent == null || rightArc == null
                || !leftArc.Site.Equals(circleEvent.LeftArc.Site)
                || !rightArc.Site.Equals(circleEvent.RightArc.Site))
            {
                changedArcs = new BeachArc[0];
                return root;
            }

            BeachEdge parentEdge = (BeachEdge) arc.Parent;
            changedArcs = new BeachArc[] {leftArc, rightArc};

            Vector vertex = new Vector(new double[] {circleEvent.Center[0], circleEvent.Center[1]});
            graph.Corners.Add(vertex);

            BeachEdge otherEdge;
            // A left child's parent is its right breakpoint, so the left one is found from
            // leftArc; otherwise the reverse. Moving the arc's sibling into the parent's place
            // removes both the parent breakpoint and the arc.
            if (parentEdge.Left == arc)
            {
                otherEdge = EdgeRightOf(leftArc);
                parentEdge.Parent.Replace(parentEdge, parentEdge.Right);
            }
            else
            {
                otherEdge = EdgeRightOf(arc);
                parentEdge.Parent.Replace(parentEdge, parentEdge.Left);
            }

            parentEdge.Edge.AddVertex(vertex);
            otherEdge.Edge.AddVertex(vertex);

            VoronoiEdge newEdge = new VoronoiEdge();
            newEdge.LeftData = leftArc.Site;
            newEdge.RightData = rightArc.Site;
            newEdge.AddVertex(vertex);
            graph.Edges.Add(newEdge);

            // It takes over the other breakpoint's children, whose subtrees now end at leftArc and
            // start at rightArc, so it lies between them.
            BeachEdge newEdgeNode = new BeachEdge(newEdge, false);
            newEdgeNode.Left = otherEdge.Left;
            newEdgeNode.Right = otherEdge.Right;

            // If the replaced breakpoint was the root, the new one becomes the root.
            if (otherEdge.Parent == null) return newEdgeNode;
            otherEdge.Parent.Replace(otherEdge, newEdgeNode);
            return root;
        }

        /// <summary>
        /// Makes an event only when the arc has two neighbours, all three Site objects differ, and
        /// MathTools.ccw of the left, middle and right sites is positive.
        /// </summary>
        public static CircleEvent CircleCheck(BeachArc arc, double sweepY)
        {
            BeachArc leftArc = LeftNeighbor(arc);
            BeachArc rightArc = RightNeighbor(arc);
            if (leftArc == null || rightArc == null
                                || ReferenceEquals(leftArc.Site, rightArc.Site)
                                || ReferenceEquals(leftArc.Site, arc.Site)
                                || ReferenceEquals(arc.Site, rightArc.Site))
            {
                return null;
            }

            if (MathTools.ccw(leftArc.Site[0], leftArc.Site[1],
                    arc.Site[0], arc.Site[1],
                    rightArc.Site[0], rightArc.Site[1], false) <= 0) return null;

            Vector center = Fortune.CircumCircleCenter(leftArc.Site, arc.Site, rightArc.Site);

            CircleEvent circleEvent = new CircleEvent();
            circleEvent.Arc = arc;
            circleEvent.LeftArc = leftArc;
            circleEvent.RightArc = rightArc;
            circleEvent.Center = center;
            circleEvent.Valid = true;
            // Events the sweep has already passed are dropped, with 1e-10 slack: centre (0,0) and
            // arc site (3,4) give Y = 5, which is returned at sweepY 4 or 5 and gives null at 6.
            if (circleEvent.Y > sweepY || Math.Abs(circleEvent.Y - sweepY) < 1e-10) return circleEvent;
            return null;
        }

        /// <summary>
        /// Run after the last event. Visits every breakpoint below node, closes still-open edges
        /// with VVInfinite, swaps the sites of edges under flipped nodes and sets Closed.
        /// </summary>
        public static void CleanUpTree(BeachNode node)
        {
            if (node is BeachArc) return;
            BeachEdge edgeNode = node as BeachEdge;
            // Compares by reference against VVUnkown until AddVertex has set VVertexB.
            while (ReferenceEquals(edgeNode.Edge.VVertexB, Fortune.VVUnkown))
            {
                edgeNode.Edge.AddVertex(Fortune.VVInfinite);
            }

            if (edgeNode.Flipped)
            {
                Vector temp = edgeNode.Edge.LeftData;
                edgeNode.Edge.LeftData = edgeNode.Edge.RightData;
                edgeNode.Edge.RightData = temp;
            }

            edgeNode.Edge.Closed = true;
            CleanUpTree(node.Left);
            CleanUpTree(node.Right);
        }
    }

    internal class BeachArc : BeachNode
    {
        /// <summary>
        /// Compared by reference in CircleCheck; arcs split from one arc share this object.
        /// </summary>
        public Vector Site;

        /// <summary>
        /// Creates a beach line arc for the given site.
        /// </summary>
        /// <param name="site"></param>
        public BeachArc(Vector site)
        {
            Site = site;
        }
    }

    internal class BeachEdge : BeachNode
    {
        /// <summary>
        /// After a site split, two breakpoints point to this same edge.
        /// </summary>
        public VoronoiEdge Edge;
        public bool Flipped;


        /// <summary>
        /// Creates a beach line junction for the given VoronoiEdge
        /// </summary>
        /// <param name="edge">voronoi edge</param>
        /// <param name="flipped">true to swap the left and right sites of the edge</param>
        public BeachEdge(VoronoiEdge edge, bool flipped)
        {
            Edge = edge;
            Flipped = flipped;
        }


        /// <summary>
        /// Calculates the offset of x from the junction at the given sweep line position
        /// </summary>
        /// <param name="sweepY"></param>
        /// <param name="x"></param>
        /// <returns></returns>
        public double Cut(double sweepY, double x)
        {
            // Negative means x lies left of the breakpoint; rounding to 10 decimals turns tiny
            // residues into 0, which FindArc sends right.
            if (!Flipped)
            {
                return Math.Round(x -
                                  Fortune.ParabolicCut(Edge.LeftData[0], Edge.LeftData[1], Edge.RightData[0],
                                      Edge.RightData[1], sweepY), 10);
            }

            return Math.Round(x -
                              Fortune.ParabolicCut(Edge.RightData[0], Edge.RightData[1], Edge.LeftData[0],
                                  Edge.LeftData[1], sweepY), 10);
        }
    }
}

#endregion

#region SweepEvent

namespace DalviRix.Mathematics.Sweep
{
    /// <summary>
    /// Orders by ascending Y, then X: (5,1) precedes (0,2), which precedes (1,2). Comparing with a
    /// non-event throws.
    /// </summary>
    internal abstract class SweepEvent : IComparable
    {
        #region ctors

        protected SweepEvent()
        {
        }

        #endregion

        #region Properties

        public abstract double Y { get; }

        public abstract double X { get; }

        #endregion

        #region IComparable Members

        public int CompareTo(object obj)
        {
            if (!(obj is SweepEvent))
                throw new ArgumentException("Argument was not a VectorEvent");

            int compY = Y.CompareTo(((SweepEvent) obj).Y);

            if (compY != 0)
                return compY;
            return X.CompareTo(((SweepEvent) obj).X);
        }

        #endregion
    }

    internal class SiteEvent : SweepEvent
    {
        /// <summary>
        /// The site of this event
        /// </summary>
        public Vector Site;

        /// <summary>
        /// Creates a new site event
        /// </summary>
        /// <param name="site">The site of this event</param>
        public SiteEvent(Vector site)
        {
            Site = site;
        }

        public override double Y
        {
            get { return Site[1]; }
        }

        public override double X
        {
            get { return Site[0]; }
        }
    }

    internal class CircleEvent : SweepEvent
    {
        /// <summary>
        /// The arc expected to vanish and its neighbours when the event was made;
        /// ProcessCircleEvent checks them to reject stale events.
        /// </summary>
        public BeachArc Arc;
        public BeachArc LeftArc;
        public BeachArc RightArc;

        /// <summary>
        /// Where the arc shrinks to zero
        /// </summary>
        public Vector Center;

        public bool Valid = true;


        public CircleEvent()
        {
        }


        /// <summary>
        /// YValue
        /// </summary>
        public override double Y
        {
            // The sweep reaches the event at the circle's far side: centre y plus the radius,
            // measured to the arc's site. Centre (0,0) and site (3,4) give 5.
            get { return Math.Round(Center[1] + MathTools.Dist(Arc.Site[0], Arc.Site[1], Center[0], Center[1]), 10); }
        }


        /// <summary>
        /// XValue
        /// </summary>
        public override double X
        {
            get { return Center[0]; }
        }
    }
}

#endregion

namespace DalviRix.Mathematics
{
    public abstract partial class Fortune
    {
        #region Protected Ctors

        /// <summary>
        /// For internal use only
        /// </summary>
        protected Fortune()
        {
        }

        #endregion

        /// <summary>
        /// End point given to edges that never close.
        /// </summary>
        public static readonly Vector VVInfinite = new Vector(new double[] {double.PositiveInfinity, double.PositiveInfinity});
        /// <summary>
        /// Marks an end not yet known; CleanUpTree finds it by ReferenceEquals, as NaN compares
        /// unequal even to itself.
        /// </summary>
        public static readonly Vector VVUnkown = new Vector(new double[] {double.NaN, double.NaN});

        #region Internal Methods

        /// <summary>
        /// Returns the x where the parabolas with foci f and g and directrix y = d meet. Coincident
        /// foci throw. A focus on the directrix gives a vertical ray at its own x, so that x is
        /// returned, or the midpoint when both foci lie there.
        /// </summary>
        internal static double ParabolicCut(double xf, double yf, double xg, double yg,
            double d)
        {
            if (Math.Abs(xf - xg) < 1e-10)
            {
                if (Math.Abs(yf - yg) < 1e-10)
                {
                    throw new Exception("Don't know what to do, does it belong to the Voronoi Diagram?\nf:("
                                        + xf + "|" + yf + ")\ng:(" + xg + "|" + yg + ")");
                }
            }

            if (Math.Abs(yf - d) < 1e-10)
            {
                if (Math.Abs(yg - d) < 1e-10)
                {
                    return (xf + xg) / 2d;
                }
            }

            if (Math.Abs(yf - d) < 1e-10)
            {
                return xf;
            }

            if (Math.Abs(yg - d) < 1e-10)
            {
                return xg;
            }

            // Each parabola is y = s(x - xfocus)^2 + (yfocus + d)/2 with s = 1/(2(yfocus - d));
            // equating the two gives a quadratic in x.
            double s1 = 1d / (2 * yf - 2 * d);
            double s2 = 1d / (2 * yg - 2 * d);


            // Equal s means equal heights above the directrix, so the curves are shifted copies
            // meeting once: sites (0,0) and (4,0) with d = 2 both give s = -0.25, so x = 2.
            if (Math.Abs(s1 - s2) < 1e-10)
            {
                return (xf + xg) / 2;
            }

            double value1 = (0.5 / (2 * s1 - 2 * s2)) *
                            (4 * s1 * xf - 4 * s2 * xg + 2 * Math.Sqrt(-8 * s1 * xf * s2 * xg -
                                                                       2 * s1 * yf + 2 * s1 * yg + 4 * s1 * s2 * xg *
                                                                       xg
                                                                       + 2 * s2 * yf + 4 * s2 * s1 * xf * xf -
                                                                       2 *
                                                                       s2 * yg));
            double value2 = (0.5 / (2 * s1 - 2 * s2)) *
                            (4 * s1 * xf - 4 * s2 * xg - 2 * Math.Sqrt(-8 * s1 * xf * s2 * xg -
                                                                       2 * s1 * yf + 2 * s1 * yg + 4 * s1 * s2 * xg *
                                                                       xg
                                                                       + 2 * s2 * yf + 4 * s2 * s1 * xf * xf -
                                                                       2 *
                                                                       s2 * yg));


            // Sorted after rounding; the smaller root is returned when f has the smaller y,
            // otherwise the larger.
            value1 = Math.Round(value1, 10);
            value2 = Math.Round(value2, 10);

            if (value1 > value2)
            {
                double temp = value1;
                value1 = value2;
                value2 = temp;
            }

            if (yf < yg) return value1;
            return value2;
        }

        /// <summary>
        /// Intersects the perpendicular bisectors of first–common and second–common, starting from
        /// their midpoints (a1,b1) and (a2,b2). Throws if any two arguments are the same object.
        /// </summary>
        internal static Vector CircumCircleCenter(Vector first, Vector second, Vector common)
        {
            if (ReferenceEquals(first, second) || ReferenceEquals(second, common) || ReferenceEquals(first, common))
            {
                throw new Exception("Mustn't have equal objects!");
            }

            double a1 = (first[0] + common[0]) / 2d;
            double b1 = (first[1] + common[1]) / 2d;

            double a2 = (second[0] + common[0]) / 2d;
            double b2 = (second[1] + common[1]) / 2d;

            double t1;
            double t2;


            // (t1,t2) is the first bisector's direction; a vertical segment gives the horizontal
            // (1,0).
            if (first[0] == common[0])
            {
                t1 = 1d;
                t2 = 0d;
            }
            else
            {
                t1 = (common[1] - first[1]) / (first[0] - common[0]);
                t2 = 1d;
            }

            double s1;
            double s2;


            // (s1,s2) is the second bisector's direction, scaled so that s2 is -1, or (-1,0) for a
            // vertical segment.
            if (second[0] == common[0])
            {
                s1 = -1d;
                s2 = 0d;
            }
            else
            {
                s1 = (second[1] - common[1]) / (second[0] - common[0]);
                s2 = -1d;
            }

            // Cramer's rule solves a1 + sx t1 = a2 + u s1, b1 + sx t2 = b2 + u s2 for sx. For
            // first (0,0), second (2,0), common (0,2): t = (1,0), s = (-1,-1), sx = 1, giving
            // centre (1,1).
            double sx = (s2 * (a2 - a1) - s1 * (b2 - b1)) / (t1 * s2 - s1 * t2);

            return new Vector(new double[2] {a1 + sx * t1, b1 + sx * t2});
        }

        #endregion
    }
}
