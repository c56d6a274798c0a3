/*
 * Adds a local frame to the base joint, made of a y-direction, a z-direction and an angle, plus a
 * position object that decides where along the elements the joint lies. Only the first six entries
 * are used here, printed in per-length units. pullPoints produces a shallow copy whose position
 * holds points pulled onto the stored curve, leaving the original unchanged. Extra fields are
 * written in GetObjectData and read back in the matching constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Quadaria.Geometry;
using Quadaria.Utilities;  //Clone
using Quadaria.Elements;

namespace Quadaria.Joints {
    // Joints that are applied along lines of elements. Their position is given by 
    // points, node indexes or a curve to which points get pulled. They carry a 
    // local coordinate system defined by a y- and z-direction and a rotation angle.
    [Serializable()]
    [DataContract]
    public class JointLine : Joint, ISerializable {
        /// <summary>
        /// Stays BuilderElementPosition.Default unless a constructor or Pos replaces it.
        /// </summary>
        [DataMember] 
        protected IBuilderElementPosition position = BuilderElementPosition.Default;

        [DataMember]
        protected Vector3 zDir;

        [DataMember]
        protected Vector3 yDir;

        /// <summary>
        /// The angle is in radians; ToString converts it with ToDeg.
        /// </summary>
        [DataMember]
        protected double dAlpha = 0.0;
       
        /// <summary>
        /// Stays null unless the first constructor sets it, in which case pullPoints returns this
        /// joint unchanged.
        /// </summary>
        [DataMember]
        protected IVicinityPointsToCurve vicinityPointsToCurve = null;

        public JointLine() {
        }

        /// <summary>
        /// Keeps the default position. Missing directions default to z (0,0,1) and y (0,1,0).
        /// Assigning c goes through the base setter, which renews the GUID.
        /// </summary>
        public JointLine(List<string> atElemIds, 
                         IVicinityPointsToCurve vicinity_points_to_curve,
                         Vector3? y_dir,
                         Vector3? z_dir, 
                         double dAlpha_,
                         double?[] _c){
            foreach (var name in atElemIds) {
                AddElemId(name);
            }
            vicinityPointsToCurve = vicinity_points_to_curve;
            zDir = z_dir ?? new Vector3(0,0,1);
            yDir = y_dir ?? new Vector3(0,1,0);
            dAlpha = dAlpha_;
            c = _c;
        }

        /// <summary>
        /// The position is built from the polyline's points. No curve is stored, so pullPoints
        /// returns this joint as it is.
        /// </summary>
        public JointLine(List<string> atElemIds, 
                         PolyLine3 polyline,
                         Vector3? y_dir,
                         Vector3? z_dir, 
                         double dAlpha_,
                         double?[] _c){
            foreach (var name in atElemIds) {
                AddElemId(name);
            }
            position = new BuilderElementPositionByPoints(polyline.Points.ToList());
            zDir = z_dir ?? new Vector3(0,0,1);
            yDir = y_dir ?? new Vector3(0,1,0);
            dAlpha = dAlpha_;
            c = _c;
        }

        /// <summary>
        /// Both directions are required here and are stored as given.
        /// </summary>
        public JointLine(List<string> atElemIds,
                         List<int> node_inds,
                         Vector3 y_dir,
                         Vector3 z_dir,
                         double dAlpha_,
                         double?[] _c){
            foreach (var name in atElemIds) {
                AddElemId(name);
            }
            position = new BuilderElementPositionByIndexes(node_inds);
            zDir = z_dir;
            yDir = y_dir;
            dAlpha = dAlpha_;
            c = _c;
        }

        // Constructor for deserialization
        // C.f.: https://msdn.microsoft.com/en-us/library/ty01x675
        protected JointLine(SerializationInfo info,
                     StreamingContext context) : base(info,context){
            // The keys read here must match those written in GetObjectData.
            dAlpha = (double)info.GetValue("dAlpha", typeof(double));
            position = (IBuilderElementPosition)info.GetValue("position", typeof(IBuilderElementPosition));
            vicinityPointsToCurve = (IVicinityPointsToCurve)info.GetValue("vicinityPointsToCurve", typeof(IVicinityPointsToCurve));
            yDir = (Vector3)info.GetValue("yDir", typeof(Vector3));
            zDir = (Vector3)info.GetValue("zDir", typeof(Vector3));
        }

        public Vector3 Zdir => zDir;
        public Vector3 Ydir => yDir;
        public double DAlpha => dAlpha;
        public IBuilderElementPosition Pos { 
            get => position; 
            set { position = value; }
        }

        // Get type-dependent defaults
        protected override void setDefaults() {
            // Zeroes only the first six entries, then sets the GUID to the type's fixed default.
            for (int i = 0; i < dofs; ++i) {
                 c[i] = 0;
            }
            guid_ = defaultGuid();
        }

        protected override Guid defaultGuid() {
            return new Guid("{694A55DE-9969-468C-9666-617B64D38736}");
        }


        /// <summary>
        /// MemberwiseClone copies shallowly, so the clone shares c_, elem_ids_ and the position
        /// object until one of them is reassigned.
        /// </summary>
        public virtual JointLine Clone(){
            return (JointLine)MemberwiseClone();
        }


        /// <summary>
        /// Passes the points and limit_dist to Pull and stores the result as a list in the clone's
        /// new position.
        /// </summary>
        public JointLine pullPoints(IEnumerable<Point3> points, double limit_dist) {
            if (vicinityPointsToCurve == null) {
                return this;
            }
            var closone = Clone();
            closone.position = 
                new BuilderElementPositionByPoints(vicinityPointsToCurve.Pull(points,limit_dist).ToList());
            return closone;
        }

        public override string ToString(){
            string ret = "Position: " + position.ToString() + "; " +
                         "Z-dir: " + zDir.ToString() + "; " + 
                         "Y-dir: " + yDir.ToString() + "; " + 
                         "dalpha: " + Utils.ToDeg(DAlpha) + "[deg]; ";
            // Null entries print as "fixed". Set values are scaled to force-per-length or
            // moment-per-length units and shown with at most two decimals.
            string[] qall = {"Ctx:", "Cty:", "Ctz:", "Crx:", "Cry:", "Crz:"};
            var conv = UnitsConversionFactory.Conv();
            var force_conv = conv.kN_m_m();
            var moment_conv = conv.kNm_m_rad();
            var units = new string[]{force_conv.unitB, force_conv.unitB, force_conv.unitB,
                                     moment_conv.unitB, moment_conv.unitB, moment_conv.unitB};
            var factorA = force_conv.toUnit(1);
            var factorB = moment_conv.toUnit(1);
            double[] factors = {factorA, factorA, factorA,
                                   factorB, factorB, factorB};

            ret += "JointDofs:";
            for(int i = 0; i < dofs; i++) {
                ret = ret + " " + qall[i];
                if( c[i] == null){
                    ret += "fixed";
                    continue;
                }
                ret += String.Format("{0:0.##}", c[i]*factors[i]) + units[i] ;
            }
            ret += "; ";
            string elemIds = "'" + String.Join("','", elem_ids_.ToArray()) + "'";
            ret = ret + " applies to elements:" + elemIds;
            return ret;
        }

        public override void GetObjectData(SerializationInfo info,
                StreamingContext context) {
            base.GetObjectData(info,context);
            info.AddValue("dAlpha", dAlpha);
            info.AddValue("position", position);
            info.AddValue("vicinityPointsToCurve", vicinityPointsToCurve);
            info.AddValue("yDir", yDir);
            info.AddValue("zDir", zDir);
        }
    } // end of class JointLine
}
