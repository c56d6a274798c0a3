/*
 * Wraps a Joint as Grasshopper goo so joints can travel along wires and be stored in definitions.
 * Write saves the joint, binary-serialized by the shared ModelSerializer formatter, as a base64
 * string under the key Joint_bin. Read prefers that key and otherwise falls back to an XML
 * DataContract string under the key CroSec. Duplicate and EmitProxy build on the copy constructor
 * and the nested GH_JointProxy.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;


namespace Quadaria.GHopper.Joints
{
    public class GH_Joint : GH_Goo<Quadaria.Joints.Joint>
    {
        public GH_Joint()
        { }

        public GH_Joint(GH_Joint other)
        { this.Value = other.Value; }

        public GH_Joint(Quadaria.Joints.Joint gr)
        { this.Value = gr; }

        /// <summary>
        /// The id is ignored and Value stays unset.
        /// </summary>
        public GH_Joint(Guid id)
        { }

        /// <summary>
        /// Reports valid in every case, including when Value is null.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return true;
            }
        }



        public override string TypeDescription
        {
            get
            {
                return "represents a joint for a finite element calculation";
            }
        }

        public override string TypeName
        {
            get
            {
                return "Joint";
            }
        }

        /// <summary>
        /// No conversion from other types happens here. Param_Joint.PreferredCast wraps raw Joint
        /// objects instead.
        /// </summary>
        public override bool CastFrom(object source)
        {
            return false;
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_Joint(this);
        }

        public override IGH_GooProxy EmitProxy()
        {
            return new GH_JointProxy(this);
        }

        /// <summary>
        /// The binary key is checked first, and the XML key only when the binary key is absent. A
        /// failed deserialization is caught and leaves Value as it was. base.Read runs in every
        /// case.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            string s = String.Empty;
            if (reader.TryGetString("Joint_bin", ref s))
            {
                IFormatter formatter = Quadaria.Utilities.ModelSerializer.GetInstance().Formatter;
                // from string to byte[]
                Stream memstream = new MemoryStream(Convert.FromBase64String(s));
                // Deserialize a byte[] to Target Object.
                try
                {
                    // The base64 text is decoded back into bytes and passed to the same formatter
                    // Write uses.
                    Value = (Quadaria.Joints.Joint)formatter.Deserialize(memstream);
                }
                catch (Exception)
                { }
            }
            // Deserialize from xml
            else if (reader.TryGetString("CroSec", ref s))
            {
                // Reads an XML DataContract form of a Joint from the UTF-8 bytes of the stored
                // text.
                var serializer = new DataContractSerializer(typeof(Quadaria.Joints.Joint));
                var memstream = new MemoryStream(Encoding.UTF8.GetBytes(s));
                try
                {
                    Value = (Quadaria.Joints.Joint)serializer.ReadObject(memstream);
                }
                catch (Exception)
                { }
            }
            return base.Read(reader);
        }

        /// <summary>
        /// The Joint_bin key is written every time. When Value is null or serialization throws, the
        /// stream holds no object, so the string carries no joint.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            IFormatter formatter = Quadaria.Utilities.ModelSerializer.GetInstance().Formatter;
            Stream memstream = new MemoryStream();
            try
            {
                if (Value != null)
                    formatter.Serialize(memstream, Value);
            }
            catch (Exception)
            { }
            // from byte[] to string
            string s = Convert.ToBase64String(((MemoryStream)memstream).ToArray());
            writer.SetString("Joint_bin", s);

            return base.Write(writer);
        }

        public override string ToString()
        {
            // Keeps the tooltip and panel text readable when no joint is held.
            if (this.Value == null) { return "Null reference to Joint"; }
            return this.Value.ToString();
        }

        public class GH_JointProxy : GH_GooProxy<GH_Joint>
        {
            public GH_JointProxy(GH_Joint Value) : base(Value) { }
        }
    }

}
