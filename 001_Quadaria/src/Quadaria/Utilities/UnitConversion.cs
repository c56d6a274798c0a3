/*
 * Converts values between named physical units and the program's internal length and force units.
 * A UnitConversion holds one factor: toBase multiplies by it to go from its unit to internal
 * units, and toUnit divides to go back. This works for scalars, arrays, vectors, points, meshes
 * and nested lists. UnitConversionCollection derives one factor per unit name from the internal
 * length unit in meters and force unit in kN given to its constructor. Its constructor also reads
 * gravity from the INIReader singleton, which loads the ini file if that has not happened yet.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using Quadaria.Geometry;
using System;

namespace Quadaria.Utilities {
	public class UnitConversion : object {
		/// <summary>
		/// Number of internal units in one of this unit, e.g. 0.001 for mm when the internal length
		/// unit is the meter.
		/// </summary>
		readonly double _conversion_factor;
		readonly string _unit;

		public UnitConversion(double conversion_factor, string unit) {
			_conversion_factor = conversion_factor;
			_unit = unit;
		}

		/// <summary>
		/// A factor of 1 makes both directions return values unchanged.
		/// </summary>
		public UnitConversion(string unit = "") {
			_conversion_factor = 1.0;
			_unit = unit;
		}

		public string unit {
			get { return _unit; }
		}

		public string unitB {
			// Unit name in brackets, e.g. "[kN/m]".
			get { return "[" + _unit + "]"; }
		}

		/// <summary>
		/// With factor 0.001 for mm, toBase(250) gives 0.25 and toUnit(0.25) gives 250.
		/// </summary>
		public double toBase(double num = 1.0) {
			return num * _conversion_factor;
		}

		public List<double> toBase(List<double> nums) {
			var res = new List<double>();
			foreach (var n in nums)
				res.Add(n * _conversion_factor);
			return res;
		}

		public Vector3 toBase(Vector3 vec) {
			return vec * _conversion_factor;
		}

		public List<Vector3> toBase(List<Vector3> vecs) {
			var res = new List<Vector3>();
			foreach (var v in vecs)
				res.Add(toBase(v));
			return res;
		}

		public Point3 toBase(Point3 poi) {
			return poi * _conversion_factor;
		}

		public double[] toBase(double[] arr) {
			var res = new double[arr.Length];
			for (int i = 0; i < arr.Length; i++)
				res[i] = arr[i] * _conversion_factor;
			return res;
		}

		/// <summary>
		/// Works on a copy. Vertices are scaled in float precision and written back by their
		/// position in m.Vertices, so the copy must list its vertices in the same order.
		/// </summary>
		public T toBaseMesh<T>(T m) where T : Quadaria.Geometry.IMesh {
			var copy = (T)m.Copy();
			int i = 0;
			float scale = (float)_conversion_factor;
			// A factor of exactly 1 skips the loop and returns the unchanged copy.
			if (scale != 1.0) {
				foreach (var v in m.Vertices) {
					int currIndex = i; i++;
					copy.SetVertex(currIndex, new Point3(v.X * scale, v.Y * scale, v.Z * scale));
				}
			}
			return copy;
		}

		public T toUnitMesh<T>(T m) where T : Quadaria.Geometry.IMesh {
			var copy = (T)m.Copy();
			int i = 0;
			// Scales by the reciprocal of the factor, rounded to float.
			float scale = (float)(1.0 / _conversion_factor);
			if (scale != 1.0) {
				foreach (var v in m.Vertices) {
					int currIndex = i; i++;
					copy.SetVertex(currIndex, new Point3(v.X * scale, v.Y * scale, v.Z * scale));
				}
			}
			return copy;
		}


		public double toUnit(double num) {
			return num / _conversion_factor;
		}

		public List<double> toUnit(List<double> nums) {
			var res = new List<double>();
			foreach (var n in nums)
				res.Add(n / _conversion_factor);
			return res;
		}
		/// <summary>
		/// Overload for IList arguments; a List argument binds to the List overload above.
		/// </summary>
		public List<double> toUnit(IList<double> nums) {
			var res = new List<double>();
			foreach (var n in nums)
				res.Add(n / _conversion_factor);
			return res;
		}
		/// <summary>
		/// Nested overloads recurse one level at a time and keep the nesting shape.
		/// </summary>
		public List<List<double>> toUnit(List<List<double>> llnums) {
			var res = new List<List<double>>();
			foreach (var lnums in llnums)
				res.Add(toUnit(lnums));
			return res;
		}
		public List<List<List<double>>> toUnit(List<List<List<double>>> lllnums) {
			var res = new List<List<List<double>>>();
			foreach (var llnums in lllnums)
				res.Add(toUnit(llnums));
			return res;
		}
		public List<List<List<List<double>>>> toUnit(List<List<List<List<double>>>> llllnums) {
			var res = new List<List<List<List<double>>>>();
			foreach (var lllnums in llllnums)
				res.Add(toUnit(lllnums));
			return res;
		}

		public Vector3 toUnit(Vector3 vec) {
			return vec / _conversion_factor;
		}

		public Point3 toUnit(Point3 poi) {
			return poi / _conversion_factor;
		}

		public double[] toUnit(double[] arr) {
			var res = new double[arr.Length];
			for (int i = 0; i < arr.Length; i++)
				res[i] = arr[i] / _conversion_factor;
			return res;
		}

		public List<Vector3> toUnit(List<Vector3> vecs) {
			var res = new List<Vector3>(vecs.Count);
			foreach (var v in vecs)
				res.Add(toUnit(v));
			return res;
		}

		public List<Vector3> toUnit(IList<Vector3> vecs) {
			var res = new List<Vector3>(vecs.Count);
			foreach (var v in vecs)
				res.Add(toUnit(v));
			return res;
		}
		public List<List<Vector3>> toUnit(List<List<Vector3>> vecs) {
			var res = new List<List<Vector3>>(vecs.Count);
			foreach (var vs in vecs) {
				var lres = new List<Vector3>(vs.Count);
				foreach (var v in vs) {
					lres.Add(toUnit(v));
				}
				res.Add(lres);
			}
			return res;
		}
	}

	/**
	<summary>
	Collection of conversion factors between custom and base units, looked up by unit name.
	The factors depend on the length and force units given to the constructor.
	Furthermore the factor <code>gravity</code> is added as per the ini-file.
	</summary>
	**/
	public class UnitConversionCollection {
		// absolute units
		public const double MueToM = 0.000001d;
		public const double MmToM = 0.001d;
		public const double CmToM = 0.01d;
		public const double KgToT = 0.001d;
		public const double KNToN = 1000d;
		public const double MToMm = 1000d;
		public const double MToCm = 100d;
		public const double TToKg = 1000d;
		public const double NToKN = 0.001d;

		// derived units with scale factor
		public const double InchToFt = 1.0d / 12.0d;
		public const double KsiToKipFt2 = 12.0d * 12.0d;
		public const double LbToKip = 0.001d;

		// derived units with different scale for base and custom units
		public const double FtToIn = 1.0d / 12.0d;
		public const double InchToCm = 2.54d;
		public const double LbToKg = 0.45359237d;
		public const double KipToKg = 453.59237d;
		public const double DFToDT = 50d / 90;
		public const double CmToInch = 0.39370078740157477;
		public const double MToFeet = 3.2808398950131226;
		public const double FeetToM = 0.30480000000000007;
		public const double GInSi = 9.80665;
		public const double GInIu = 32.174048556430435;

		/// <summary>
		/// Maps unit name to conversion. Names are case-sensitive, and a repeated Add replaces the
		/// earlier entry.
		/// </summary>
		readonly Dictionary<string, UnitConversion> conv_ = new Dictionary<string, UnitConversion>();

		/// <summary>
		/// lengthUnitInMeter is the internal length unit in meters and forceUnitInKN the internal
		/// force unit in kN; the defaults make the internal units m and kN.
		/// </summary>
		public UnitConversionCollection(double lengthUnitInMeter = 1.0, double forceUnitInKN = 1.0) {
			// set conversion factors such that a single conversion between SI-base- and custom unit is possible

			// derived base units
			double forceUnitInN = KNToN * forceUnitInKN;
			// Internal force per internal length in N/m, e.g. 1000 for kN and m; the mass factors
			// below use it.
			double forcePerLengthUnit = forceUnitInN / lengthUnitInMeter;

			// length units
			double conv_L_m_to_i = 1.0 / lengthUnitInMeter;
			// Each conv_L_x_to_i is how many internal length units one x is, e.g. with
			// lengthUnitInMeter 0.01, m gives 100, cm gives 1 and mm gives 0.1.
			double conv_L_cm_to_i = CmToM * conv_L_m_to_i;
			double conv_L_mm_to_i = MmToM * conv_L_m_to_i;
			double conv_L_um_to_i = MueToM * conv_L_m_to_i;
			double conv_L_ft_to_i = FeetToM * conv_L_m_to_i;
			// Inches go through feet: the inch-to-foot ratio times the foot factor.
			double conv_L_in_to_i = InchToFt * conv_L_ft_to_i;
			Add(conv_L_m_to_i, "m");
			Add(conv_L_cm_to_i, "cm");
			// Compound units combine the base factors as their dimensions do, e.g. cm2/m with
			// internal m gives 0.01 · 0.01 / 1 = 0.0001.
			Add(conv_L_cm_to_i * conv_L_cm_to_i / conv_L_m_to_i, "cm2/m");
			Add(conv_L_mm_to_i, "mm");
			Add(conv_L_um_to_i, "µ");
			Add(conv_L_ft_to_i, "ft");
			Add(conv_L_in_to_i, "in");
			Add(conv_L_in_to_i * conv_L_in_to_i / conv_L_ft_to_i, "in2/ft");
			// Reciprocal units use the inverse factor, e.g. 1/mm with internal m gives 1000.
			Add(1.0/conv_L_m_to_i, "1/m");
			Add(1.0/conv_L_cm_to_i, "1/cm");
			Add(1.0/conv_L_mm_to_i, "1/mm");
			Add(1.0/conv_L_um_to_i, "1/µ");
			Add(1.0/conv_L_ft_to_i, "1/ft");
			Add(1.0/conv_L_in_to_i, "1/in");

			// square length units
			double conv_L2_m2_to_i = Math.Pow(conv_L_m_to_i, 2);
			// Powers of length raise the length factor to the same power, e.g. with internal m,
			// cm2 gives 0.0001 and mm4 gives 1e-12.
			double conv_L2_cm2_to_i = Math.Pow(conv_L_cm_to_i, 2);
			double conv_L2_mm2_to_i = Math.Pow(conv_L_mm_to_i, 2);
			double conv_L2_um2_to_i = Math.Pow(conv_L_um_to_i, 2);
			double conv_L2_ft2_to_i = Math.Pow(conv_L_ft_to_i, 2);
			double conv_L2_in2_to_i = Math.Pow(conv_L_in_to_i, 2);
			Add(conv_L2_m2_to_i, "m2");
			Add(conv_L2_cm2_to_i, "cm2");
			Add(conv_L2_mm2_to_i, "mm2");
			Add(conv_L2_um2_to_i, "µ2");
			Add(conv_L2_ft2_to_i, "ft2");
			Add(conv_L2_in2_to_i, "in2");

			// cubic length units
			double conv_L3_m3_to_i = Math.Pow(conv_L_m_to_i, 3);
			double conv_L3_cm3_to_i = Math.Pow(conv_L_cm_to_i, 3);
			double conv_L3_mm3_to_i = Math.Pow(conv_L_mm_to_i, 3);
			double conv_L3_um3_to_i = Math.Pow(conv_L_um_to_i, 3);
			double conv_L3_ft3_to_i = Math.Pow(conv_L_ft_to_i, 3);
			double conv_L3_in3_to_i = Math.Pow(conv_L_in_to_i, 3);
			Add(conv_L3_m3_to_i, "m3");
			Add(conv_L3_cm3_to_i, "cm3");
			Add(conv_L3_mm3_to_i, "mm3");
			Add(conv_L3_um3_to_i, "µ3");
			Add(conv_L3_ft3_to_i, "ft3");
			Add(conv_L3_in3_to_i, "in3");

			// quartic length units
			double conv_L4_m4_to_i = Math.Pow(conv_L_m_to_i, 4);
			double conv_L4_cm4_to_i = Math.Pow(conv_L_cm_to_i, 4);
			double conv_L4_mm4_to_i = Math.Pow(conv_L_mm_to_i, 4);
			double conv_L4_um4_to_i = Math.Pow(conv_L_um_to_i, 4);
			double conv_L4_ft4_to_i = Math.Pow(conv_L_ft_to_i, 4);
			double conv_L4_in4_to_i = Math.Pow(conv_L_in_to_i, 4);
			Add(conv_L4_m4_to_i, "m4");
			Add(conv_L4_cm4_to_i, "cm4");
			Add(conv_L4_mm4_to_i, "mm4");
			Add(conv_L4_um4_to_i, "µ4");
			Add(conv_L4_ft4_to_i, "ft4");
			Add(conv_L4_in4_to_i, "in4");

			// 6th power length units
			double conv_L6_m6_to_i = Math.Pow(conv_L_m_to_i, 6);
			double conv_L6_cm6_to_i = Math.Pow(conv_L_cm_to_i, 6);
			double conv_L6_mm6_to_i = Math.Pow(conv_L_mm_to_i, 6);
			double conv_L6_um6_to_i = Math.Pow(conv_L_um_to_i, 6);
			double conv_L6_ft6_to_i = Math.Pow(conv_L_ft_to_i, 6);
			double conv_L6_in6_to_i = Math.Pow(conv_L_in_to_i, 6);
			Add(conv_L6_m6_to_i, "m6");
			Add(conv_L6_cm6_to_i, "cm6");
			Add(conv_L6_mm6_to_i, "mm6");
			Add(conv_L6_um6_to_i, "µ6");
			Add(conv_L6_ft6_to_i, "ft6");
			Add(conv_L6_in6_to_i, "in6");

			// force units
			double conv_F_kN_to_i = 1.0 / forceUnitInKN;
			// Force factors are relative to the internal force unit, e.g. with internal kN, N
			// gives 0.001, daN 0.01 and MN 1000.
			double conv_F_N_to_i = conv_F_kN_to_i * NToKN;
			double conv_F_daN_to_i = conv_F_N_to_i * 10d;
			double conv_F_cN_to_i = conv_F_N_to_i * CmToM;
			double conv_F_MN_to_i = conv_F_kN_to_i * KNToN;

			// The kip factor is the kN factor scaled by 4.4482216152605; kip and kipf share it.
			double conv_F_kip_to_i = 4.4482216152605 * conv_F_kN_to_i;
			Add(conv_F_MN_to_i, "MN");
			Add(conv_F_kN_to_i, "kN");
			Add(conv_F_daN_to_i, "daN");
			Add(conv_F_N_to_i, "N");
			Add(conv_F_cN_to_i, "cN");
			Add(conv_F_kip_to_i, "kip");
			Add(conv_F_kip_to_i, "kipf");

			// moment units
			Add(conv_F_kN_to_i * conv_L_m_to_i, "kNm");
			// Moments are force factor times length factor, e.g. kNcm with internal kN and m gives
			// 1 · 0.01 = 0.01.
			Add(conv_F_kN_to_i * conv_L_cm_to_i, "kNcm");
			Add(conv_F_N_to_i * conv_L_m_to_i, "Nm");
			Add(conv_F_N_to_i * conv_L_cm_to_i, "Ncm");
			Add(conv_F_daN_to_i * conv_L_cm_to_i, "daNcm");
			Add(conv_F_kip_to_i * conv_L_ft_to_i, "kip.ft");
			Add(conv_F_kip_to_i * conv_L_in_to_i, "kip.in");
			Add(conv_F_kip_to_i * conv_L_ft_to_i, "kipf.ft");
			Add(conv_F_kip_to_i * conv_L_in_to_i, "kipf.in");

			// line load units
			Add(conv_F_MN_to_i / conv_L_m_to_i, "MN/m");
			// Line loads divide the force factor by the length factor, e.g. N/cm with internal kN
			// and m gives 0.001 / 0.01 = 0.1.
			Add(conv_F_kN_to_i / conv_L_m_to_i, "kN/m");
			Add(conv_F_kN_to_i / conv_L_cm_to_i, "kN/cm");
			Add(conv_F_N_to_i / conv_L_m_to_i, "N/m");
			Add(conv_F_N_to_i / conv_L_cm_to_i, "N/cm");
			Add(conv_F_kip_to_i / conv_L_ft_to_i, "kip/ft");
			Add(conv_F_kip_to_i / conv_L_in_to_i, "kip/in");
			Add(conv_F_kip_to_i / conv_L_ft_to_i, "kipf/ft");
			Add(conv_F_kip_to_i / conv_L_in_to_i, "kipf/in");

			// area load units
			Add(conv_F_MN_to_i / conv_L2_m2_to_i, "MN/m/m");
			// Area and volume loads divide by the squared or cubed length factor, and spellings
			// such as kN/m/m and kN/m2 map to the same factor.
			Add(conv_F_MN_to_i / conv_L2_m2_to_i, "MN/m2");
			Add(conv_F_kN_to_i / conv_L2_m2_to_i, "kN/m/m");
			Add(conv_F_kN_to_i / conv_L2_m2_to_i, "kN/m2");
			Add(conv_F_kN_to_i / conv_L2_cm2_to_i, "kN/cm/cm");
			Add(conv_F_kN_to_i / conv_L2_cm2_to_i, "kN/cm2");
			Add(conv_F_N_to_i / conv_L2_m2_to_i, "N/m/m");
			Add(conv_F_N_to_i / conv_L2_m2_to_i, "N/m2");
			Add(conv_F_N_to_i / conv_L2_cm2_to_i, "N/cm/cm");
			Add(conv_F_N_to_i / conv_L2_cm2_to_i, "N/cm2");

			Add(conv_F_kip_to_i / conv_L2_ft2_to_i, "kip/ft/ft");
			Add(conv_F_kip_to_i / conv_L2_ft2_to_i, "kip/ft2");
			Add(conv_F_kip_to_i / conv_L2_ft2_to_i, "kipf/ft/ft");
			Add(conv_F_kip_to_i / conv_L2_ft2_to_i, "kipf/ft2");
			Add(conv_F_kip_to_i / conv_L2_in2_to_i, "ksi");

			// volume load units
			Add(conv_F_MN_to_i / conv_L3_m3_to_i, "MN/m3");
			Add(conv_F_kN_to_i / conv_L3_m3_to_i, "kN/m3");
			Add(conv_F_N_to_i / conv_L3_m3_to_i, "N/m3");
			Add(conv_F_N_to_i / conv_L3_cm3_to_i, "N/cm3");
			Add(conv_F_kip_to_i / conv_L3_ft3_to_i, "kip/ft3");
			Add(conv_F_kip_to_i / conv_L3_in3_to_i, "kip/in3");
			Add(conv_F_kip_to_i / conv_L3_ft3_to_i, "kipf/ft3");
			Add(conv_F_kip_to_i / conv_L3_in3_to_i, "kipf/in3");

			// line moment load units
			Add(conv_F_MN_to_i, "MNm/m");
			// Moment per length cancels one length, so these equal the plain force factors; the
			// same holds for the torsional spring units below.
			Add(conv_F_kN_to_i, "kNm/m");
			Add(conv_F_N_to_i, "Nm/m");
			Add(conv_F_N_to_i, "Ncm/cm");
			Add(conv_F_kip_to_i, "kip.ft/ft");
			Add(conv_F_kip_to_i, "kip.in/in");

			// rotational stiffness units
			Add(conv_F_kN_to_i * conv_L_m_to_i, "kNm/rad");
			// Radians carry factor 1, so rotational stiffness factors equal the moment factors.
			Add(conv_F_N_to_i * conv_L_m_to_i, "Nm/rad");
			Add(conv_F_N_to_i * conv_L_cm_to_i, "Ncm/rad");
			Add(conv_F_kip_to_i * conv_L_ft_to_i, "kip.ft/rad");
			Add(conv_F_kip_to_i * conv_L_in_to_i, "kip.in/rad");

			// torsional spring constant units
			Add(conv_F_kN_to_i, "kNm/m/rad");
			Add(conv_F_N_to_i, "Nm/m/rad");
			Add(conv_F_N_to_i, "Ncm/cm/rad");
			Add(conv_F_kip_to_i, "kip.ft/ft/rad");
			Add(conv_F_kip_to_i, "kip.in/in/rad");

			// mass units
			double unit_conv_kg_to_volWt = 1.0 / forcePerLengthUnit;
			// The kg factor is 1 / forcePerLengthUnit, e.g. 1 / 1000 = 0.001 with internal kN and
			// m; tonnes multiply it by 1000 and grams by 0.001.
			double unit_conv_t_to_volWt = unit_conv_kg_to_volWt * TToKg;
			double unit_conv_daG_to_volWt = CmToM * unit_conv_kg_to_volWt;
			double unit_conv_g_to_volWt = unit_conv_kg_to_volWt * KgToT;
			double unit_conv_mug_to_volWt = MueToM * KgToT * unit_conv_kg_to_volWt;

			double unit_conv_lbmass_to_volWt = LbToKg * unit_conv_kg_to_volWt;
			double unit_conv_kipmass_to_volWt = KipToKg * unit_conv_kg_to_volWt;

			Add(unit_conv_t_to_volWt, "t");
			Add(unit_conv_daG_to_volWt, "dag");
			Add(unit_conv_kg_to_volWt, "kg");
			Add(unit_conv_g_to_volWt, "g");
			Add(unit_conv_mug_to_volWt, "µg");

			Add(unit_conv_lbmass_to_volWt, "lbm");
			Add(unit_conv_kipmass_to_volWt, "kipm");

			// density units
			double den_m3 = Math.Pow(conv_L_m_to_i, 3);
			// Densities divide the mass factor by the cubed length factor, e.g. kg/m3 with
			// internal kN and m stays 0.001.
			double den_cm3 = Math.Pow(conv_L_cm_to_i, 3);
			double den_in3 = Math.Pow(conv_L_in_to_i, 3);
			double den_ft3 = Math.Pow(conv_L_ft_to_i, 3);
			Add(unit_conv_kg_to_volWt / den_m3, "kg/m3");
			Add(unit_conv_kg_to_volWt / den_cm3, "kg/cm3");
			Add(unit_conv_lbmass_to_volWt / den_ft3, "lbm/ft3");
			Add(unit_conv_lbmass_to_volWt / den_in3, "lbm/in3");
			// C° keeps factor 1 and F° uses 50/90, so 9 F° converts to 5. No offset is applied, so
			// only temperature differences convert correctly.
			Add(1.0, "C°");
			Add(DFToDT, "F°");
			Add(1.0, "1/C°");
			Add(1.0 / DFToDT, "1/F°");
			// Gradients per length divide by the length factor, e.g. ΔC°/cm with internal m gives
			// 100.
			Add(1 / conv_L_m_to_i, "ΔC°/m");
			Add(1 / conv_L_cm_to_i, "ΔC°/cm");
			Add(DFToDT / conv_L_ft_to_i, "ΔF°/ft");
			Add(DFToDT / conv_L_in_to_i, "ΔF°/in");

			Add(1, "rad");
			Add(1 / conv_L_m_to_i, "rad/m");
			Add(1 / conv_L_cm_to_i, "rad/cm");
			Add(1 / conv_L_in_to_i, "rad/in");
			Add(1 / conv_L_ft_to_i, "rad/ft");
			// Dimensionless ratios: mm/m is 0.001, % is 0.01 and the empty name is 1.
			Add(MmToM, "mm/m");
			// One millionth, a thousandth of the mm/m factor.
			Add(MueToM, "µstrain");
			Add(CmToM, "%");
			Add(1.0, "");

			// The ini value, default 10.0, is scaled by the meter factor only, e.g. 10 with
			// internal cm gives 1000.
			double conv_g_to_ui = INIReader.Instance().asDouble("gravity", 10.0);
			double conv_g_to_i = conv_g_to_ui * conv_L_m_to_i;
			Add(conv_g_to_i, "gravity");

			// ForceToMass is forceUnitInN / g times the kg factor, e.g. with internal kN and m and
			// g 10: 1000 / 10 · 0.001 = 0.1.
			double conv_1gInMass_to_ui = forceUnitInN / conv_g_to_ui * unit_conv_kg_to_volWt;
			Add(conv_1gInMass_to_ui, "ForceToMass");
		}

		/// <summary>
		/// A lookup failure is rethrown as a plain Exception naming the unit, so callers cannot
		/// catch KeyNotFoundException here.
		/// </summary>
		public UnitConversion this[string name] {
			get {
				try {
					return conv_[name];
				} catch {
					throw new Exception("Could not find physical unit '" + name + "' in units collection");
				}
			}
		}

		protected void Add(double factor, string name) {
			conv_[name] = new UnitConversion(factor, name);
		}
	}


}
