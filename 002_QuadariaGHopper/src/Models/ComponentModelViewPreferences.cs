/*
 * Holds the display settings for a model's results and saves them through ISerializable using the
 * string keys "1" to "24". Properties that have an initializer start from the constants at the
 * bottom of the class. The deserialization constructor and GetObjectData must use the same key for
 * each property, or saved data will be read into the wrong setting. ResultsRange is built as a new
 * object per instance from the shared default limits, so editing one instance's range does not
 * touch the static default.
 */
using System;
using System.Runtime.Serialization;
using Quadaria.Models;
using Quadaria.Results;
using static Quadaria.Models.StructureColorType;

namespace Quadaria.GHopper.Models {
    /// <summary>
    /// Preferences for the viewing of the results of a CyveBex model
    /// </summary>
    [Serializable()]
    public class ComponentModelViewPreferences : ISerializable {
        #region PUBLIC SET-GET

        public bool DisplayEccentricities { get; set; } = DefaultDisplayEccentricities;

        public bool DisplayLoads { get; set; } = DefaultDisplayLoads;

        public bool DisplayJoints { get; set; } = DefaultDisplayJoints;

        public bool DisplaySupports { get; set; } = DefaultDisplaySupports;

        public bool DisplayElements { get; set; } = DefaultDisplayElements;

        public bool DisplayDisplacements { get; set; } = DefaultDisplayDisplacements;

        /// <summary>
        /// Defaults to 1.0 through DefaultMaxEvaluationPointsDistance.
        /// </summary>
        public double MaxEvaluationPointsDistance { get; set; } = DefaultMaxEvaluationPointsDistance;

        /// <summary>
        /// Defaults to 50.0, whereas loads and supports default to 0.2 and reactions, local axes
        /// and joints to 1.0.
        /// </summary>
        public double ScalingFactorDisplacements { get; set; } = DefaultScalingFactorDisplacements;

        public double ScalingFactorLoads { get; set; } = DefaultScalingFactorLoads;

        public double ScalingFactorReactions { get; set; } = DefaultScalingFactorReactions;

        public double ScalingFactorSupports { get; set; } = DefaultScalingFactorSupports;

        public double ScalingFactorLocalAxes { get; set; } = DefaultScalingFactorLocalAxes;

        public double ScalingFactorJoints { get; set; } = DefaultScalingFactorJoints;
        
        /// <summary>
        /// Each instance starts from its own copy of the default limits.
        /// </summary>
        public ResultsRenderLimits ResultsRange { get; set; } = new ResultsRenderLimits {
            LowerLimit = DefaultResultsRenderLimits.LowerLimit,
            UpperLimit = DefaultResultsRenderLimits.UpperLimit,
            AsPercentage = DefaultResultsRenderLimits.AsPercentage
        };

        /// <summary>
        /// From here on the properties have no initializer, so a new instance starts them at false,
        /// at 0.0, or at the enum's zero value.
        /// </summary>
        public bool DisplayLocalAxes { get; set; }

        public bool DisplayElementsIDs { get; set; }

        public bool DisplayElementsTags { get; set; }

        public bool DisplayCrossSectionsNames { get; set; }

        public bool DisplayMaterialsNames { get; set; }

        public bool DisplayNIIValues { get; set; }

        public bool DisplayNodeTags { get; set; }

        public bool DisplayReactions { get; set; }

        public bool DisplayLoadsValues { get; set; }

        public StructureColorType StructureColorType { get; set; }

        public double ScalingFactorResults { get; set; }
        #endregion

        #region constructors and serialization
        /// <summary>
        /// Standard constructor
        /// </summary>
        public ComponentModelViewPreferences() {
        }

        /// <summary>
        /// Constructor with serialization info
        /// </summary>
        protected ComponentModelViewPreferences(SerializationInfo info, StreamingContext context) {
            // we pack the data into non-confusing terse strings here
            // so that a reverse-engineer has a hard time navigating
            // the component's internals
            if (info == null) throw new ArgumentNullException();

            // Every key read here pairs with the same key in GetObjectData; renumbering a key on
            // one side only breaks reading of existing saved data.
            DisplayEccentricities = info.GetBoolean("1");
            DisplayLocalAxes = info.GetBoolean("2");

            DisplayElementsIDs = info.GetBoolean("3");
            DisplayElementsTags = info.GetBoolean("4");

            DisplayCrossSectionsNames = info.GetBoolean("5");
            DisplayMaterialsNames = info.GetBoolean("6");

            DisplayNIIValues = info.GetBoolean("7");

            DisplayNodeTags = info.GetBoolean("8");

            DisplayLoads = info.GetBoolean("9");
            DisplayJoints = info.GetBoolean("10");
            DisplaySupports = info.GetBoolean("11");
            DisplayReactions = info.GetBoolean("12");
            DisplayLoadsValues = info.GetBoolean("13");

            DisplayElements = info.GetBoolean("14");
            DisplayDisplacements = info.GetBoolean("15");

            MaxEvaluationPointsDistance = info.GetDouble("16");

            ScalingFactorDisplacements = info.GetDouble("17");
            ScalingFactorLoads = info.GetDouble("18");
            ScalingFactorReactions = info.GetDouble("19");
            ScalingFactorSupports = info.GetDouble("20");
            ScalingFactorLocalAxes = info.GetDouble("21");
            ScalingFactorJoints = info.GetDouble("22");

            // The limits object was stored whole under key "23" and is cast back to its type here.
            ResultsRange = (ResultsRenderLimits)info.GetValue("23", typeof(ResultsRenderLimits));
            // The enum was added as an object under key "24" and is read back with its declared
            // type, then cast.
            StructureColorType = (StructureColorType)info.GetValue("24", typeof(StructureColorType));
        }

        /// <summary>
        /// serialization
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
            // we pack the data into non-confusing terse strings here
            // so that a reverse-engineer has a hard time navigating
            // the component's internals

            info.AddValue("1", DisplayEccentricities);
            info.AddValue("2", DisplayLocalAxes);

            info.AddValue("3", DisplayElementsIDs);
            info.AddValue("4", DisplayElementsTags);

            info.AddValue("5", DisplayCrossSectionsNames);
            info.AddValue("6", DisplayMaterialsNames);

            info.AddValue("7", DisplayNIIValues);

            info.AddValue("8", DisplayNodeTags);

            info.AddValue("9", DisplayLoads);
            info.AddValue("10", DisplayJoints);
            info.AddValue("11", DisplaySupports);
            info.AddValue("12", DisplayReactions);
            info.AddValue("13", DisplayLoadsValues);

            info.AddValue("14", DisplayElements);
            info.AddValue("15", DisplayDisplacements);

            info.AddValue("16", MaxEvaluationPointsDistance);

            info.AddValue("17", ScalingFactorDisplacements);
            info.AddValue("18", ScalingFactorLoads);
            info.AddValue("19", ScalingFactorReactions);
            info.AddValue("20", ScalingFactorSupports);
            info.AddValue("21", ScalingFactorLocalAxes);
            info.AddValue("22", ScalingFactorJoints);

            // This stores the instance's own range object, not the static default.
            info.AddValue("23", ResultsRange);
            info.AddValue("24", StructureColorType);
        }
        #endregion

        #region Fields
        /// <summary>
        /// These constants give the starting values of the initialized properties above.
        /// </summary>
        public const bool DefaultDisplayEccentricities = true;
        public const bool DefaultDisplayLoads = true;
        public const bool DefaultDisplayJoints = true;
        public const bool DefaultDisplaySupports = true;
        public const bool DefaultDisplayLocalAxes = false;
        public const bool DefaultDisplayElements = true;
        public const bool DefaultDisplayDisplacements = true;
        public const bool DefaultDisplayNodeTags = false;
        public const bool DefaultDisplayElementTags = false;
        public const bool DefaultDisplayElementIds = false;
        public const bool DefaultDisplayCrossSectionNames = false;
        public const bool DefaultDisplayMaterialNames = false;
        public const bool DefaultDisplayNIIValues = false;
        public const bool DefaultDisplayReactions = false;
        public const bool DefaultDisplayLoadValues = false;
        /// <summary>
        /// Set to ColorNone.
        /// </summary>
        public const StructureColorType DefaultCrossSectionColorsPatterns = StructureColorType.ColorNone;

        public const double DefaultScalingFactorDisplacements = 50.0;
        public const double DefaultScalingFactorLoads = 0.2;
        public const double DefaultScalingFactorReactions = 1.0;
        public const double DefaultScalingFactorSupports = 0.2;
        public const double DefaultScalingFactorLocalAxes = 1.0;
        public const double DefaultScalingFactorJoints = 1.0;

        public const double DefaultMaxEvaluationPointsDistance = 1.0;

        /// <summary>
        /// The default range runs from 0 to 100 as a percentage. Its three fields are copied into
        /// each new instance's ResultsRange initializer rather than the object being shared.
        /// </summary>
        public static readonly ResultsRenderLimits DefaultResultsRenderLimits = new ResultsRenderLimits {
            LowerLimit = 0,
            UpperLimit = 100,
            AsPercentage = true
        };
        #endregion
    }
}
