using System.Collections.Generic;
using System.Linq;
using Quadaria.Geometry;

namespace Quadaria.Results.ShellSection
{
	public class ShellSectionState
	{
		/// <summary>
		///  List of crossed elements for each polyline.
		/// </summary>
		private List<List<int>> _crossedFaces;

		/// <summary>
		///  A list of normal vectors for each coordinate.
		/// </summary>
		private List<List<Vector3>> _normals;

		/// <summary>
		///  A list of polylines, which represent the section.
		/// </summary>
		private List<PolyLine3> _polylines;

		/// <summary>
		///  A Dict from query attribute to the result values. The result values contains
		///  a list of polylines. each polyline contains a list of load cases where the result values
		///  are stored. The result values are saved only for defined coordinates in the polyline.
		/// </summary>
		private Dictionary<ShellSecResult, List<List<List<double>>>> _results;

		/// <summary>
		///  Constructor.
		/// </summary>
		public ShellSectionState()
		{
			_polylines = new List<PolyLine3>();
			_crossedFaces = new List<List<int>>();
			_normals = new List<List<Vector3>>();
			_results = new Dictionary<ShellSecResult, List<List<List<double>>>>();
		}

		public List<PolyLine3> Polylines
		{
			get => _polylines;
			set => _polylines = value;
		}

		public List<List<int>> CrossedFacesIndexes
		{
			get => _crossedFaces;
			set => _crossedFaces = value;
		}

		public List<List<Vector3>> Normals
		{
			get => _normals;
			set => _normals = value;
		}

		public Dictionary<ShellSecResult, List<List<List<double>>>> Results
		{
			get => _results;
			set => _results = value;
		}

		/// <summary>
		/// This is true only when normals exist. Update may set _normals to null, and then this
		/// call throws.
		/// </summary>
		public bool HasNormal()
		{
			return _normals.Count != 0;
		}

		/// <summary>
		///  This method extracts the result and fill up the results attribute of the class.
		///  It uses the wrapped function of an external retriever.
		/// </summary>
		/// <param name="retriever">
		///  The retriever class.
		/// </param>
		public void Update(Retriever retriever)
		{
			// extract polyline	
			retriever.FindSection(out _polylines, out _crossedFaces);

			// possibly extract normals
			_normals = retriever.GetNormals(_crossedFaces);

			// compute results
			_results = retriever.GetResults(_polylines, _crossedFaces);
		}
	}
}
