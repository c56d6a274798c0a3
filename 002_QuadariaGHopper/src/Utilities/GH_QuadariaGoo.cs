/*
 * Gives the plug-in's goo types one shared base and its parameters one shared base. Each goo wraps
 * one core object. When the document is saved, the object is serialised with the model's shared
 * formatter and stored as a base64 string under a key built from the goo's type name. On load the
 * same key is used to rebuild it. The parameter base only creates and casts these goo types and
 * offers no manual picking.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace Quadaria.GHopper.Utilities
{
    /// <summary>
    /// Base of the plug-in's goo and parameter types: wraps one core object, stored binary-serialised.
    /// </summary>
    public abstract class GH_QuadariaGoo<T> : GH_Goo<T> where T : class
    {
        protected GH_QuadariaGoo()
        { }

        protected GH_QuadariaGoo(T value) : base(value)
        { }

        /// <summary>
        /// A goo counts as valid exactly when it holds an object.
        /// </summary>
        public override bool IsValid => Value != null;

        /// <summary>
        /// Drops the first three characters of the runtime class name, so GH_Support gives
        /// "Support". This name is also part of the key that Write and Read use, so both depend on
        /// the class name.
        /// </summary>
        public override string TypeName => GetType().Name.Substring(3);

        public override string TypeDescription => TypeName + " of a structural model";

        /// <summary>
        /// A memberwise copy: the duplicate refers to the same wrapped core object, not to a copy
        /// of it.
        /// </summary>
        public override IGH_Goo Duplicate() => (IGH_Goo)MemberwiseClone();

        /// <summary>
        /// Accepts only objects that already are T; anything else leaves Value unchanged and
        /// reports failure.
        /// </summary>
        public override bool CastFrom(object source)
        {
            if (!(source is T value))
                return false;
            Value = value;
            return true;
        }

        /// <summary>
        /// Any failure while serialising is swallowed, so that value is simply not stored and the
        /// base Write still runs. A null Value stores nothing under the key.
        /// </summary>
        public override bool Write(GH_IWriter writer)
        {
            try
            {
                if (Value != null)
                {
                    var memstream = new MemoryStream();
                    Quadaria.Utilities.ModelSerializer.GetInstance().Formatter.Serialize(memstream, Value);
                    writer.SetString(TypeName + "_bin", Convert.ToBase64String(memstream.ToArray()));
                }
            }
            catch (Exception)
            { }
            return base.Write(writer);
        }

        /// <summary>
        /// If the key is missing or the data cannot be deserialised, Value keeps whatever it held
        /// before; the base Read runs in every case.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            string s = string.Empty;
            if (reader.TryGetString(TypeName + "_bin", ref s))
            {
                try
                {
                    IFormatter formatter = Quadaria.Utilities.ModelSerializer.GetInstance().Formatter;
                    Value = (T)formatter.Deserialize(new MemoryStream(Convert.FromBase64String(s)));
                }
                catch (Exception)
                { }
            }
            return base.Read(reader);
        }

        public override string ToString() => Value == null ? "Null reference to " + TypeName : Value.ToString();
    }

    /// <summary>
    /// A persistent parameter for one goo type, placed under the plug-in's category in its
    /// parameter sub-category.
    /// </summary>
    public abstract class Param_QuadariaGoo<TGoo, T> : GH_PersistentParam<TGoo>
        where TGoo : GH_QuadariaGoo<T>, new() where T : class
    {
        protected Param_QuadariaGoo(string name, string nickname, string description)
            : base(new GH_InstanceDescription(name, nickname, description, CategoryName.name(), SubCategoryName.parameter()))
        { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override TGoo InstantiateT() => new TGoo();

        /// <summary>
        /// Wraps only objects of type T; returning null for any other input tells the host that
        /// this cast does not apply.
        /// </summary>
        protected override TGoo PreferredCast(object data)
        {
            if (!(data is T value))
                return null;
            return new TGoo { Value = value };
        }

        /// <summary>
        /// Both prompts cancel, so values cannot be set on the parameter by picking; they must come
        /// from wires or stored data.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<TGoo> values) => GH_GetterResult.cancel;

        protected override GH_GetterResult Prompt_Singular(ref TGoo value) => GH_GetterResult.cancel;
    }
}
