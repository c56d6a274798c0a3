using System;
using System.Collections.Generic;
using System.Linq;
using feb;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Utilities;

namespace Quadaria.Results.ShellSection
{
	/// <summary>
	/// Computes membrane stresses and strains per crossed element, rotated into the section's
	/// tangent/normal axes, for each load case in the chosen combination.
	/// </summary>
	public class RetrieverStrategy_StressStrain : RetrieverStrategy
	{
		/// <summary>
		///   Conversion factor for stress, i.e. conversion from feb internal values to users specified.
		/// </summary>
		private readonly double _stressConversionFak;

		/// <summary>
		///   Conversion factor for strain, i.e. conversion from feb internal values to users specified.
		/// </summary>
		private readonly double _strainConversionFak;

		/// <summary>
		///   Specifies the shell layer that should be retrieved.
		/// </summary>
		private int _layerIndx;

		/// <summary>
		///  The current z location within the shell.
		/// </summary>
		private double _zRel;

		/// <summary>
		///  Constructor.
		/// </summary>
		/// <param name="stressConversionFak">
		///  A Rhino factor for stress conversion to other unit systems,
		///  i.e. to convert feb-stresses (assume meter) to millimeter,
		///  which is the internal unit of Rhino.
		/// </param>
		/// <param name="strainConversionFak">
		///  A Rhino factor for strain conversion to other unit systems,
		///  i.e. to convert feb-strains (assume meter/meter) to
		///  millimeter/millimeter,
		///  which is the internal unit of Rhino.
		/// </param>
		public RetrieverStrategy_StressStrain(double stressConversionFak, double strainConversionFak)
		{
			_stressConversionFak = stressConversionFak;
			_strainConversionFak = strainConversionFak;
		}

		/// <summary>
		///  Shuts the default constructor.
		/// </summary>
		private RetrieverStrategy_StressStrain()
		{
		}

		public override Dictionary<ShellSecResult, List<List<List<double>>>> GetResults(List<PolyLine3> subPolylines,
			List<List<int>> subCrossedFaces, RetrieverInfo info)
		{
			if (subCrossedFaces == null || subPolylines == null)
				throw new Exception(
					"There are no calculated results for crossed faces or polylines.");

			if (subCrossedFaces.Count != subPolylines.Count)
				throw new Exception(
					"The number of cut faces lists is not equal to the number of polylines");

			// extract all the needed information from the InfoObject			
			GetInfo(info);

			if (_model.febmodel == null || !_model.febmodel.displacementsReady())
				throw new Exception(
					"There are no calculated results available for the model. Did you forget to calculate the model?");


			// -----------------------
			//  allocate result space
			// -----------------------

			// The results space can be adjusted by the resultType.

			List<List<List<double>>> sig_tt_all = new List<List<List<double>>>();
			List<List<List<double>>> sig_nn_all = new List<List<List<double>>>();
			List<List<List<double>>> sig_tn_all = new List<List<List<double>>>();

			List<List<List<double>>> eps_tt_all = new List<List<List<double>>>();
			List<List<List<double>>> eps_nn_all = new List<List<List<double>>>();
			List<List<List<double>>> eps_tn_all = new List<List<List<double>>>();

			// iterate all polylines
			for (int i = 0; i < subPolylines.Count; i++)
			{
				PolyLine3 poly = subPolylines[i];
				List<int> inds = subCrossedFaces[i];

				// Each segment must have exactly one crossed face, because values are stored per
				// segment.
				if (inds.Count != poly.Count - 1)
					throw new Exception(
						"The number of cut faces is not equal to the number of segments inside the polyline");

				// as much cells as load cases.
				List<List<double>> sig_tt_plane =
					new List<List<double>>();
				List<List<double>> sig_nn_plane =
					new List<List<double>>();
				List<List<double>> sig_tn_plane =
					new List<List<double>>();

				List<List<double>> eps_tt_plane =
					new List<List<double>>();
				List<List<double>> eps_nn_plane =
					new List<List<double>>();
				List<List<double>> eps_tn_plane =
					new List<List<double>>();

				// iterate all load cases.
				foreach (int lcName in
					_model.lc_combinator.lc_inds(_lcName))
				{
					// one cell for each polyline.
					List<double> sig_tt_line = new List<double>();
					List<double> sig_nn_line = new List<double>();
					List<double> sig_tn_line = new List<double>();

					List<double> eps_tt_line = new List<double>();
					List<double> eps_nn_line = new List<double>();
					List<double> eps_tn_line = new List<double>();

					// execute load combination
					LCSuperPosition comb =
						new LCSuperPosition(lcName, _model);

					// create parameter
					VectReal param = comb.lcFactors(_model, 1.0);

					// extract stress and strain state of the whole surface group
					VectSurface3DSigEps sigeps_all =
						_meshGroup.elementSigEps(_model.febmodel, _zRel, param, _layerIndx);

					// loop over intersection points and extract principal vectors to compute the angle
					// Polyline-Coordinate-System
					for (int j = 0; j < inds.Count; j++)
					{
						// get the index of the surface
						int ind = inds[j];

						// pre-allocate local extraction coordinate system
						Vector3 x;
						Vector3 z;

						// extract local x axis
						x = _meshGroup.elem(ind).coosys().axis(0)
							.Convert();

						// extract local z axis
						z = _meshGroup.elem(ind).coosys().axis(2)
							.Convert();


						// find orthogonal polyline segment according to the input ray of the point
						Vector3 linexyz =
							FindFirstNonZeroLengthSegment(poly, j, info.Tol);

						// unitize the vector
						x.Unitize();
						z.Unitize();
						linexyz.Unitize();

						// compute angle between principal axis and rotation
						double angle = Math.Atan2(z * (x ^ linexyz), x * linexyz);

						// if the angle is negative, we add 360°
						angle = angle > 0 ? angle : Math.PI * 2 + angle;

						// prepare angle factors
						double sinPhi = Math.Sin(angle);
						double cosPhi = Math.Cos(angle);

						// extract stress and strain state
						Vec3d stressLocal = sigeps_all[ind].sig();
						Vec3d strainLocal = sigeps_all[ind].eps();

						// do the unit conversion
						stressLocal.scale(_stressConversionFak);

						// determine the stresses, stresses are in the format xx, yy, xy
						RotateTensor(sinPhi, cosPhi, stressLocal.x(), stressLocal.y(), stressLocal.z(),
							out double sig_tt, out double sig_nn, out double sig_tn);

						// do the unit conversion
						strainLocal.scale(_strainConversionFak);

						// determine the strains
						RotateTensor(sinPhi, cosPhi, strainLocal.x(), strainLocal.y(), strainLocal.z(),
							out double eps_tt, out double eps_nn, out double eps_tn);

						sig_tt_line.Add(sig_tt);
						sig_nn_line.Add(sig_nn);
						sig_tn_line.Add(sig_tn);

						eps_tt_line.Add(eps_tt);
						eps_nn_line.Add(eps_nn);
						eps_tn_line.Add(eps_tn);
					}

					sig_tt_plane.Add(sig_tt_line);
					sig_nn_plane.Add(sig_nn_line);
					sig_tn_plane.Add(sig_tn_line);

					eps_tt_plane.Add(eps_tt_line);
					eps_nn_plane.Add(eps_nn_line);
					eps_tn_plane.Add(eps_tn_line);
				}

				sig_tt_all.Add(sig_tt_plane);
				sig_nn_all.Add(sig_nn_plane);
				sig_tn_all.Add(sig_tn_plane);

				eps_tt_all.Add(eps_tt_plane);
				eps_nn_all.Add(eps_nn_plane);
				eps_tn_all.Add(eps_tn_plane);
			}


			// create result space
			return new Dictionary<ShellSecResult, List<List<List<double>>>>()
			{
				{ ShellSecResult.Sig_tt, sig_tt_all },
				{ ShellSecResult.Sig_nn, sig_nn_all },
				{ ShellSecResult.Sig_tn, sig_tn_all },

				{ ShellSecResult.Eps_tt, eps_tt_all },
				{ ShellSecResult.Eps_nn, eps_nn_all },
				{ ShellSecResult.Eps_tn, eps_tn_all }
			};
		}

		/// <summary>
		/// Throws InvalidCastException unless info is a RetrieverInfo_StressStrain.
		/// </summary>
		protected override void GetInfo(RetrieverInfo info)
		{
			var infoSS = (RetrieverInfo_StressStrain)info;

			base.GetInfo(infoSS);

			_zRel = infoSS.ZRel;
			_layerIndx = infoSS.LayerInd;
		}

		/// <summary>
		///  Rotates a symmetric 2D tensor (a11, a22, a12) by the angle given through its sine and cosine.
		/// </summary>
		private static void RotateTensor(double sin, double cos, double a11, double a22, double a12,
			out double b11, out double b22, out double b12)
		{
			b11 = cos * (a12 * sin + a11 * cos) + sin * (a22 * sin + a12 * cos);
			b12 = cos * (a22 * sin + a12 * cos) - sin * (a12 * sin + a11 * cos);
			b22 = cos * (a22 * cos - a12 * sin) - sin * (a12 * cos - a11 * sin);
		}

		private Vector3 FindFirstNonZeroLengthSegment(PolyLine3 polyline, int i, double tolerance)
		{
			for (int j = i; j < polyline.Count - 1; j++)
			{
				Vector3 line = polyline[j + 1] - polyline[j];

				if (line.Length > tolerance)
					return line;
			}

			throw new Exception("It was not possible to find a valid segment.");
		}
	}
}
