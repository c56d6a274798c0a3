using System;
using System.Collections.Generic;
using System.Drawing;
using Quadaria.Geometry;

namespace Quadaria.Results.ShellSection
{
	/// <summary>
	///  Renders the values of shell results.
	/// </summary>
	public class ShellSec_NumberRenderer : IRenderer
	{
		/// <summary>
		///   The interface, which draws the result.
		/// </summary>
		private readonly IDrawViewBehaviour _drawViewBehaviour;

		private string _textFormat;

		/// <summary>
		///  Constructor.
		/// </summary>
		/// <param name="drawViewBeh">
		///  A class which draws the results.
		/// </param>
		public ShellSec_NumberRenderer(IDrawViewBehaviour drawViewBeh)
		{
			_drawViewBehaviour = drawViewBeh;
			_drawViewBehaviour.RegisterRenderer(this);
		}

		/// <summary>
		///  The positions where to draw the numbers.
		/// </summary>
		public List<Point3> Positions { get; set; }

		/// <summary>
		///  The strings which represent the result values.
		/// </summary>
		public List<string> Texts { get; set; }

		/// <summary>
		///   The height of the text.
		/// </summary>
		public int Height { get; set; }

		/// <summary>
		///   The text color.
		/// </summary>
		public Color Color { get; set; }

		/// <summary>
		///  The method renders the results stored in the state.
		/// </summary>
		/// <param name="state">
		///  The state, which stores the results from a Retriever. 
		/// </param>
		/// <param name="arg">
		///  The ShellSec_RendererInfo which informs the renderer what should be rendered and where. 
		/// </param>
		public void Render(ShellSectionState state, ShellSec_RendererInfo arg)
		{
			Height = arg.TextHeight;
			Color = arg.TextColor;
			_textFormat = arg.TextFormat;

			Positions = new List<Point3>();
			Texts = new List<string>();

			// Each enabled result that also has an entry in state.Results adds one label set per
			// polyline and per load case. Positions and Texts are cleared only once per call, so
			// they build up across results.
			foreach (ShellSecResult var in arg.DisplayResults.Keys)
			{
				List<List<List<double>>> results;

				// check that we should render
				// and that the wanted result exists in the result space.
				if (arg.DisplayResults[var] && state.Results.TryGetValue(var, out results))
				{
					// Polylines, Normals and results are matched by index, so all three must have
					// the same outer count.
					for (int i = 0; i < state.Polylines.Count; i++)
					{
						PolyLine3 poly = state.Polylines[i];
						List<Vector3> normals = state.Normals[i];

						foreach (List<double> val in results[i])
						{
							// The scale factor shifts each label away from the cut along the
							// normal by value times factor. For example, a value of 2 with factor
							// 0.5 places the label 1 unit from the vertex.
							double scaleFct = arg.ScaleResults[var];

							if (arg.DisplaySmooth && arg.BaseMeshObject == ShellSec_BaseObj.Element)
							{
								RenderNumbers_ElementBased(poly, normals, val, scaleFct);
							}
							else if (arg.DisplaySmooth && arg.BaseMeshObject == ShellSec_BaseObj.Vertex)
							{
								RenderNumber_VertexBased(poly, normals, val, scaleFct);
							}
							else if (!arg.DisplaySmooth)
							{
								RenderStepwiseNums(poly, normals, val, scaleFct);
							}
							else
							{
								// This is reached only when smooth display is on and the base
								// object is neither Element nor Vertex.
								throw new Exception($"{GetType()} has not enough information from {arg.GetType()}");
							}
						}

						// draw the view of the digit.
						DrawView();
					}
				}
			}
		}

		/// <summary>
		///  Tells the drawViewBehaviour that it can draw the current image.
		/// </summary>
		private void DrawView()
		{
			_drawViewBehaviour.DrawView();
		}

		/// <summary>
		///  This method adds positions and texts for NxM polyline vertexes, normals and
		///  values. One value is assigned to each vertex.
		/// </summary>
		/// <param name="poly">
		///  A NxM values of the vertexes. It defines the position of the number. 
		/// </param>
		/// <param name="normals">
		///  A list of normals.  
		/// </param>
		/// <param name="values">
		///  The value which defines the scale of the normal.
		/// </param>
		/// <param name="scaleFct">
		///  A scale parameter.
		/// </param>
		private void RenderNumber_VertexBased(PolyLine3 poly, List<Vector3> normals, List<double> values, double scaleFct)
		{
			// This needs one value per vertex and at least two vertices. The normals hold one
			// entry per segment, which is one fewer than the vertices.
			Point3 pos = poly[0];
			Vector3 normal = normals[0];
			double val = values[0];

			Positions.Add(pos + scaleFct * val * normal);
			Texts.Add($@"{string.Format(_textFormat, val)}");

			for (int i = 1; i < poly.Count - 1; i++)
			{
				pos = poly[i];
				// An interior vertex is shared by segments i-1 and i, so the sum of their normals
				// is unitized to place the label between them.
				normal = (normals[i] + normals[i - 1]).Unitized;
				val = values[i];

				Positions.Add(pos + scaleFct * val * normal);
				Texts.Add($@"{string.Format(_textFormat, val)}");
			}

			// last
			pos = poly[poly.Count - 1];
			// The last vertex has only the last segment, at index Count-2, so that segment's
			// normal is used.
			normal = normals[poly.Count - 2];
			val = values[poly.Count - 1];

			Positions.Add(pos + scaleFct * val * normal);
			Texts.Add($@"{string.Format(_textFormat, val)}");
		}

		/// <summary>
		///  This method adds positions and texts for NxM polyline vertexes, normals and
		///  values. Each value is assigned to the element containing those points.
		/// </summary>
		/// <param name="poly">
		///  A NxM values of the vertexes. It defines the position of the number. 
		/// </param>
		/// <param name="normals">
		///  A list of normals.  
		/// </param>
		/// <param name="values">
		///  The value which defines the scale of the normal.
		/// </param>
		/// <param name="scaleFct">
		///  A scale parameter.
		/// </param>
		private void RenderNumbers_ElementBased(PolyLine3 poly, List<Vector3> normals, List<double> values,
			double scaleFct)
		{
			// This expects one value per segment (element), so values.Count must be poly.Count-1.
			Point3 pos = poly[0];
			Vector3 normal = normals[0];
			double val = values[0];

			// The first vertex corresponds only with the 1st element.
			Positions.Add(pos + scaleFct * val * normal);
			Texts.Add($@"{string.Format(_textFormat, val)}");

			// The vertex shares elements with vert[0] and vert[2].
			for (int i = 1; i < poly.Count - 1; i++)
			{
				pos = poly[i];
				normal = (normals[i] + normals[i - 1]).Unitized;
				// An interior vertex takes the mean of its two neighbouring elements. For example,
				// elements of 4 and 6 give a label of 5.
				val = 0.5 * (values[i] + values[i - 1]);

				Positions.Add(pos + scaleFct * val * normal);
				Texts.Add($@"{string.Format(_textFormat, val)}");
			}

			// The last vertex corresponds only with the last element.
			pos = poly[poly.Count - 1];
			normal = normals[poly.Count - 2];
			// Index Count-2 is the last element, because there are no values beyond the last
			// segment.
			val = values[poly.Count - 2];

			Positions.Add(pos + scaleFct * val * normal);
			Texts.Add($@"{string.Format(_textFormat, val)}");
		}

		/// <summary>
		///  This method adds positions and texts for NxM polyline vertexes, normals and
		///  values. For rendering there is one value for one element.
		/// </summary>
		/// <param name="poly">
		///  A NxM values of the vertexes. It defines the position of the number. 
		/// </param>
		/// <param name="normals">
		///  A list of normals.  
		/// </param>
		/// <param name="values">
		///  The value which defines the scale of the normal.
		/// </param>
		/// <param name="scaleFct">
		///  A scale parameter.
		/// </param>
		private void RenderStepwiseNums(PolyLine3 poly, List<Vector3> normals, List<double> values, double scaleFct)
		{
			// iterate all segments
			for (int i = 1; i < poly.Count; i++)
			{
				Point3 pos = 0.5 * (poly[i] + poly[i - 1]);
				Vector3 normal = normals[i - 1];
				double val = values[i - 1];

				Positions.Add(pos + scaleFct * val * normal);
				Texts.Add($@"{string.Format(_textFormat, val)}");
			}
		}
	}
}
