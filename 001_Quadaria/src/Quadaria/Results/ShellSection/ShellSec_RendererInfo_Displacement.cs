/*
 * Sets default renderer settings for shell-section displacement results: components X, Y, Z and
 * DispLen start hidden with scale 1, each gets positive and negative colors from the settings
 * reader, Vertex is passed to the base, and smooth display is on.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Quadaria.Results.ShellSection
{
	#region Displacement

	public class ShellSec_RendererInfo_Displacement : ShellSec_RendererInfo
	{
		public ShellSec_RendererInfo_Displacement() : base(ShellSec_BaseObj.Vertex)
		{
			DisplayResults = new Dictionary<ShellSecResult, bool>()
			{
				{ ShellSecResult.X, false },
				{ ShellSecResult.Y, false },
				{ ShellSecResult.Z, false },
				{ ShellSecResult.DispLen, false },
			};

			ScaleResults = new Dictionary<ShellSecResult, double>()
			{
				{ ShellSecResult.X, 1 },
				{ ShellSecResult.Y, 1 },
				{ ShellSecResult.Z, 1 },
				{ ShellSecResult.DispLen, 1 },
			};

			ColorPos = new Dictionary<ShellSecResult, Color>(DisplayResults.Count);
			ColorNeg = new Dictionary<ShellSecResult, Color>(DisplayResults.Count);

			// Colors follow the DisplayResults keys, so every listed result gets both colors; for
			// X the keys are shellsec_color_pos_X and shellsec_color_neg_X, with LightBlue and
			// LightSalmon as fallbacks.
			foreach (ShellSecResult res in DisplayResults.Keys)
			{
				ColorPos.Add(res, Utilities.INIReader.Instance()
					.asColor("shellsec_color_pos_" + res.ToString(), Color.FromName("LightBlue")));

				ColorNeg.Add(res, Utilities.INIReader.Instance()
					.asColor("shellsec_color_neg_" + res.ToString(), Color.FromName("LightSalmon")));
			}

			DisplaySmooth = true;
		}

		public static double DisplScale { get; } = 1;
	}

	#endregion
}
