/*
 * Builds one lazily created set of three default isotropic materials: steel, concrete and
 * reinforcement steel. Each gets its properties from a built-in list passed through the INI
 * reader, then a flow hypothesis, then a fixed GUID. addTo hands these shared instances to a
 * caller's list.
 */
using System;
using System.Collections.Generic;
using Quadaria.Materials;
using Quadaria.Utilities;

namespace Quadaria.Materials
{
    /// <summary>
    /// Singelton class for defining default materials.
    /// </summary>
    public class Material_Default
    {
        private static Material_Default instance;

        private readonly FemMaterial concr_ = new FemMaterial_Isotrop();
        private readonly FemMaterial reinf_steel_ = new FemMaterial_Isotrop();
        private readonly FemMaterial steel_ = new FemMaterial_Isotrop();

        private Material_Default()
        {
            // Values are in the order E, G12, G3, gamma, alphaT, ft, fc, in kN/cm², kN/m³ and
            // 1/C°; setMaterialPropertiesInSIUnits converts them and throws if fewer than seven
            // come back.
            List<double> properties = new List<double> {21000, 8076, 8076, 78.5, 1.2E-5, 23.5, - 23.5};
            // steel
            steel_.setMaterialPropertiesInSIUnits("Steel", "Steel",
                INIReader.Instance().asDoubleList("Steel", properties), false);
            steel_.flowHypo = FemMaterial.FlowHypothesis.mises;
            // This must follow setMaterialPropertiesInSIUnits, which assigns a random GUID.
            // Because Equals and GetHashCode use only the GUID, a default material always matches
            // its counterpart from any other instance.
            steel_.renewGuid(new Guid("169796F1-4226-41C0-ACEE-F5AFAF3E82D7"));

            properties = new List<double> {3000, 1375, 1375, 25, 1E-5, 0.135, - 3};
            // concrete
            concr_.setMaterialPropertiesInSIUnits("Concrete", "Concrete",
                INIReader.Instance().asDoubleList("Concrete", properties), false);
            concr_.flowHypo = FemMaterial.FlowHypothesis.rankine;
            concr_.renewGuid(new Guid("2CE603D9-5089-46DA-85AA-6640F0EA2524"));

            properties = new List<double> {21000, 10500, 10500, 78.5, 1.2E-5, 50, - 50};
            // reinforcement_steel
            reinf_steel_.setMaterialPropertiesInSIUnits("ReinforcementSteel", "ReinforcementSteel",
                INIReader.Instance().asDoubleList("ReinforcementSteel", properties), false);
            reinf_steel_.flowHypo = FemMaterial.FlowHypothesis.mises;
            reinf_steel_.renewGuid(new Guid("2C28324E-B491-4BFE-99B2-B9C63EA4A22C"));
        }

        public FemMaterial steel => steel_;

        public FemMaterial concr => concr_;

        public FemMaterial reinf_steel => reinf_steel_;

        /// <summary>
        /// Clears the singelton. Needed for software tests.    
        /// </summary>
        public static void ClearSingleton()
        {
            // The next Instance() call builds new material objects, but they keep the same fixed
            // GUIDs.
            instance = null;
        }

        /// <summary>
        /// Retrieves the default material instance
        /// </summary>
        public static Material_Default Instance()
        {
            return instance ?? (instance = new Material_Default());
        }

        /// <summary>
        /// Adds default materials to the material list.    
        /// </summary>
        public void addTo(List<FemMaterial> materials)
        {
            // The instances themselves are added, not copies, so changing one in the list also
            // changes the singleton's material.
            materials.Add(steel_);
            materials.Add(concr_);
            materials.Add(reinf_steel_);
        }
    } //public class Material_Default
} //namespace Quadaria.Materials
