/*
 * Defines the edge, node and event types used by the Voronoi construction behind
 * Fortune.ComputeVoronoiGraph. Site events sort by Y and then X. Edge nodes measure against the
 * cut of the two sites' parabolas, and each VoronoiEdge collects at most two vertices.
 */
using System;

namespace CyraVex.Renderer.Chart {
	class VoronoiEdge {
		internal Vector RightData;
		internal Vector LeftData;
		internal Vector VVertexA = Fortune.VVUnkown;
		internal Vector VVertexB = Fortune.VVUnkown;

		/// <summary>
		/// Fills VVertexA first and then VVertexB, detecting unset slots by comparison with
		/// Fortune.VVUnkown. Adding a third vertex throws.
		/// </summary>
		internal void AddVertex(Vector V) {
			if (this.VVertexA == Fortune.VVUnkown)
				this.VVertexA = V;
			else if (this.VVertexB == Fortune.VVUnkown)
				this.VVertexB = V;
			else
				throw new Exception("Tried to add third vertex!");
			}
		}

	class VDataNode : VNode {
		public Vector DataPoint;

		public VDataNode(Vector DP) {
			this.DataPoint = DP;
			}
		}

	class VEdgeNode : VNode {
		public VoronoiEdge Edge;
		public bool Flipped;

		public VEdgeNode(VoronoiEdge E, bool Flipped) {
			this.Edge = E;
			this.Flipped = Flipped;
			}

		/// <summary>
		/// Returns x minus the cut point of the two sites' parabolas at sweep position ys, rounded
		/// to 10 decimals. Flipped swaps which site is passed first.
		/// </summary>
		public double Cut(double ys, double x) {
			if (this.Flipped)
				return Math.Round(x - Fortune.ParabolicCut(this.Edge.RightData.X, this.Edge.RightData.Y, this.Edge.LeftData.X, this.Edge.LeftData.Y, ys), 10);
			else
				return Math.Round(x - Fortune.ParabolicCut(this.Edge.LeftData.X, this.Edge.LeftData.Y, this.Edge.RightData.X, this.Edge.RightData.Y, ys), 10);
			}
		}

	abstract class VEvent : IComparable {
		public abstract double Y { get; }
		public abstract double X { get; }

		/// <summary>
		/// Orders events by Y and breaks ties by X, so (2,1) sorts before (0,3), and (0,1) sorts
		/// before (2,1).
		/// </summary>
		public int CompareTo(object obj) {
			VEvent e = obj as VEvent;
			int C = this.Y.CompareTo(e.Y);
			if (C == 0)
				return this.X.CompareTo(e.X);
			else
				return C;
			}
		}

	class VSiteEvent : VEvent {
		public Vector DataPoint;

		public VSiteEvent(Vector DP) {
			this.DataPoint = DP;
			}

		public override double X {
			get { return this.DataPoint.X; }
			}

		public override double Y {
			get { return this.DataPoint.Y; }
			}
		}
	}
