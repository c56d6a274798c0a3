/*
 * Supplies the icon bitmaps that components, parameters and units read, plus the disclaimer text
 * as plain text and as RTF. Every icon property builds an empty 24x24 bitmap through one helper,
 * so all icons look alike. The RTF form is derived from the plain text on each read, so the two
 * forms cannot drift apart.
 */
using System.Drawing;

namespace Quadaria.Properties
{
    /// <summary>
    /// Icons and texts the plug-in shows: icons are blank 24x24 placeholders, the disclaimer is plain text.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Each call constructs a new 24x24 Bitmap, which GDI+ creates as 32-bit ARGB with every
        /// pixel zero, that is fully transparent; nothing is cached.
        /// </summary>
        static Bitmap Blank() => new Bitmap(24, 24);

        /// <summary>
        /// Being const, the text is compiled into any assembly that references it, so a change
        /// reaches those assemblies only after they are rebuilt.
        /// </summary>
        public const string DisclaimerTxt =
            "This software is provided \"as is\", without warranty of any kind, express or implied. "
            + "The user is responsible for checking all results it produces before using them.";

        /// <summary>
        /// Wraps the text in a minimal RTF group using the ANSI character set. The text goes in
        /// unescaped, so a backslash or brace added to DisclaimerTxt would be read as RTF markup,
        /// while the straight quotes pass through literally.
        /// </summary>
        public static string DisclaimerRtf => @"{\rtf1\ansi " + DisclaimerTxt + "}";

        /// <summary>
        /// Each icon property builds a new bitmap on every read, so two reads never return the same
        /// object; the caller owns, and may dispose, each bitmap it receives.
        /// </summary>
        public static Bitmap AnalyseThI => Blank();
        public static Bitmap AnalyseThII => Blank();
        public static Bitmap AnalyseThNL => Blank();
        public static Bitmap AssemblyInfo => Blank();
        public static Bitmap BESODesigner => Blank();
        public static Bitmap BESODesignerShells => Blank();
        public static Bitmap BeamDisplacements => Blank();
        public static Bitmap BeamJoint => Blank();
        public static Bitmap BeamJointAgent => Blank();
        public static Bitmap BeamSet => Blank();
        public static Bitmap BeamView => Blank();
        public static Bitmap BeamView_pUI => Blank();
        public static Bitmap BendingEnergy => Blank();
        public static Bitmap BoxProfile => Blank();
        public static Bitmap BuckledShapes => Blank();
        public static Bitmap BucklingModes => Blank();
        public static Bitmap CircularProfile => Blank();
        public static Bitmap ConcentratedLineLoad => Blank();
        public static Bitmap ConnectivityToBeam => Blank();
        /// <summary>
        /// Shared by the cross-section parameter and the I-section unit.
        /// </summary>
        public static Bitmap CrossSections => Blank();
        public static Bitmap DisassembleMaterial => Blank();
        public static Bitmap DispatchElement => Blank();
        public static Bitmap Displacement => Blank();
        public static Bitmap DissambleBeam => Blank();
        public static Bitmap EccentricityOnBeam => Blank();
        public static Bitmap ElementQuery => Blank();
        public static Bitmap ElementSelect => Blank();
        public static Bitmap FEModul => Blank();
        public static Bitmap FancyView_pUI => Blank();
        public static Bitmap Force => Blank();
        public static Bitmap FormFinder_E => Blank();
        public static Bitmap GapLoad2 => Blank();
        public static Bitmap GetCellsFromLines => Blank();
        public static Bitmap Gravity => Blank();
        public static Bitmap Imperfection => Blank();
        public static Bitmap JSON_Export => Blank();
        public static Bitmap JSON_Import => Blank();
        public static Bitmap Joints => Blank();
        public static Bitmap LicenceInformation => Blank();
        public static Bitmap LineJoint => Blank();
        public static Bitmap LineLineIntersection => Blank();
        public static Bitmap LineLoad => Blank();
        /// <summary>
        /// Icon of the element parameter.
        /// </summary>
        public static Bitmap LineToBeam => Blank();
        public static Bitmap LocalVector => Blank();
        public static Bitmap MatchCrossSection => Blank();
        /// <summary>
        /// Shared by the material-properties component and the material parameter.
        /// </summary>
        public static Bitmap MaterialProperties => Blank();
        public static Bitmap MaterialSelection => Blank();
        public static Bitmap MaterialSelektor => Blank();
        public static Bitmap MaterialTableFromFile => Blank();
        public static Bitmap MeshLoad => Blank();
        public static Bitmap MeshToPointLoad => Blank();
        public static Bitmap MeshToShell => Blank();
        public static Bitmap ModelViewer => Blank();
        public static Bitmap ModelViewer_pUI => Blank();
        public static Bitmap ModifyCrossSection => Blank();
        public static Bitmap ModifyModel => Blank();
        public static Bitmap ModifyShellCrossSection => Blank();
        public static Bitmap NaturalVibration => Blank();
        public static Bitmap NodeForces => Blank();
        public static Bitmap OptimizeCrossSection => Blank();
        public static Bitmap OptimizeReinforcement => Blank();
        public static Bitmap OrientBeam => Blank();
        public static Bitmap ParamsModel => Blank();
        public static Bitmap ParamsPointLoads => Blank();
        public static Bitmap PolylineLoad => Blank();
        public static Bitmap PreTen => Blank();
        public static Bitmap PrincTrans => Blank();
        public static Bitmap PrincipalShellStressStrainLines => Blank();
        public static Bitmap PrincipalShellStressStrains => Blank();
        public static Bitmap PrincipleMomentLines => Blank();
        public static Bitmap Quadaria_EXCEL => Blank();
        public static Bitmap Quadaria_RSTAB => Blank();
        public static Bitmap ReactionForces => Blank();
        public static Bitmap RemoveByNormalForce => Blank();
        public static Bitmap RemoveDupLines => Blank();
        public static Bitmap RemoveDupPoints => Blank();
        public static Bitmap ResultantSectionForces => Blank();
        public static Bitmap SectionForces => Blank();
        public static Bitmap Settings => Blank();
        /// <summary>
        /// Icon of both shell cross-section units, constant and variable.
        /// </summary>
        public static Bitmap ShellCrossSection => Blank();
        public static Bitmap ShellForceFlowLines => Blank();
        public static Bitmap ShellIsoLines => Blank();
        public static Bitmap ShellSection => Blank();
        public static Bitmap ShellVecResults_Force => Blank();
        public static Bitmap ShellVecResults_Stress => Blank();
        public static Bitmap ShellViewer => Blank();
        public static Bitmap ShellViewer_pUI => Blank();
        public static Bitmap SimplifyModel => Blank();
        public static Bitmap SpringProfile => Blank();
        /// <summary>
        /// Shared by the support component and the support parameter.
        /// </summary>
        public static Bitmap Support => Blank();
        public static Bitmap TemperatureLoad => Blank();
        public static Bitmap TrapezoidalLineLoad => Blank();
        /// <summary>
        /// Icon of the trapezoid cross-section unit.
        /// </summary>
        public static Bitmap TrapezoidalProfile => Blank();
        public static Bitmap UniformLineLoad => Blank();
        public static Bitmap UserIsoLines => Blank();
        public static Bitmap UserStreamLines => Blank();
        public static Bitmap Utilisation => Blank();
        public static Bitmap mMesh_Analyse => Blank();
    }
}
