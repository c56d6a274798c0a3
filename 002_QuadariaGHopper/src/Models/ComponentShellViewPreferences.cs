/*
 * Holds the display settings for shell results and saves them through ISerializable. Each property
 * starts from a constant declared at the end of the class. The deserialization constructor reads
 * the same string keys that GetObjectData writes, so both methods must be changed together to keep
 * saved data readable.
 */
using System;
using System.Runtime.Serialization;
using Quadaria.Results;

namespace Quadaria.GHopper.Models {
    ///<summary>Preferences for the viewing of a CyveBex shell</summary>
    [Serializable()]
    public class ComponentShellViewPreferences : ISerializable {
        #region public getter-setter
        public bool DisplayLocalAxes { get; set; } = DefaultDisplayLocalAxes;

        public double ScalingFactorLocalAxes { get; set; } = DefaultScalingFactorLocalAxes;

        public double ScalingFactorPrincipalDirections { get; set; } = DefaultScalingFactorPrincipalDirections;

        public bool DisplayPrincipalStresses { get; set; } = DefaultDisplayPrincipalStresses;

        public double FiberPosition { get; set; } = DefaultFiberPosition;

        public int ShellLayerIndex { get; set; } = DefaultShellLayerIndex;

        public DrawableShellEntity ShellEntityToDraw { get; set; } = DefaultShellEntityToDraw;
        #endregion

        #region constructors and serialization
        public ComponentShellViewPreferences() {
        }

        protected ComponentShellViewPreferences(SerializationInfo info, StreamingContext context) {
            // A null SerializationInfo stops deserialization with an ArgumentNullException before
            // any property is read.
            if (info == null) throw new ArgumentNullException();

            DisplayLocalAxes = info.GetBoolean("1");
            ScalingFactorLocalAxes = info.GetDouble("2");
            ScalingFactorPrincipalDirections = info.GetDouble("3");
            DisplayPrincipalStresses = info.GetBoolean("4");
            FiberPosition = info.GetDouble("5");
            // The keys jump from "5" to "13"; the writer uses the same keys, so the gap does not
            // matter as long as both sides stay in step.
            ShellLayerIndex = info.GetInt32("13");
            // The stored value is read as an int and cast to the enum; the cast accepts any int,
            // including values that have no named member.
            ShellEntityToDraw = (DrawableShellEntity) info.GetInt32("14");
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            info.AddValue("1", DisplayLocalAxes);
            info.AddValue("2", ScalingFactorLocalAxes);
            info.AddValue("3", ScalingFactorPrincipalDirections);
            info.AddValue("4", DisplayPrincipalStresses);
            info.AddValue("5", FiberPosition);
            info.AddValue("13", ShellLayerIndex);
            // The enum is added as an object here; the constructor reads it back with GetInt32.
            info.AddValue("14", ShellEntityToDraw);
        }
        #endregion

        #region fields
        /// <summary>
        /// Layer 0 and fiber position 0.0 are the starting choices, and the entity drawn by default
        /// is CrossSection.
        /// </summary>
        public const int DefaultShellLayerIndex = 0;
        public const bool DefaultDisplayLocalAxes = false;
        public const double DefaultScalingFactorLocalAxes = 1.0;
        public const double DefaultFiberPosition = 0.0;
        public const bool DefaultDisplayPrincipalStresses = false;
        public const double DefaultScalingFactorPrincipalDirections = 1.0;
        public const DrawableShellEntity DefaultShellEntityToDraw = DrawableShellEntity.CrossSection;
        #endregion
    }
}
