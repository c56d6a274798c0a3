/*
 * Holds an element's optional orientation input as three vector lists, indexed 0 for x, 1 for y
 * and 2 for z, plus a list of rotation angles. An orientation counts as given for a direction or
 * for alpha only when its list has at least one entry. The single-value getters read the first
 * entry and yield null or 0.0 when it is absent. The lists are handed unchanged to the writer and
 * to serialization, and the base coordinate system is always the global axes.
 */
using Quadaria.Geometry;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quadaria.Elements
{
  /// <summary>
  /// Stores orientation data as used by SynoRo's model builders.
  /// </summary>
  [Serializable]
  [DataContract]
  public class BuilderElementOrientation : IBuilderElementOrientation, ISerializable
  {
    /// <summary>
    /// Rotation angles around the element axis; an empty list means no alpha was given.
    /// </summary>
    [DataMember]
    protected readonly List<double> Alphas;
    /// <summary>
    /// Exactly three direction lists are expected, since the Given and List getters index 0 to 2
    /// directly.
    /// </summary>
    [DataMember]
    protected readonly List<ExtendedList<Vector3>> Ori;
    #region static incidences
    private static BuilderElementOrientation _defaultInstance = new BuilderElementOrientation();
    #endregion static incidences

    #region constructors
    /// <summary>
    /// (Overloaded) constructor. Creates an instance from the given local orientation and rotation.
    /// </summary>
    /// <param name="ori">The orientation</param>
    /// <param name="alphas">The rotation around the beam axis.</param>
    public BuilderElementOrientation(List<ExtendedList<Vector3>> ori = null, List<double> alphas = null)
    {
      this.Alphas = alphas ?? new List<double>();
      // Without ori, three empty direction lists are created so that every index from 0 to 2 is
      // present.
      this.Ori = ori ?? new List<ExtendedList<Vector3>>
      {
        new ExtendedList<Vector3>(1),
        new ExtendedList<Vector3>(1),
        new ExtendedList<Vector3>(1)
      };
    }

    /// <summary cref="ISerializable.GetObjectData"/>
    protected BuilderElementOrientation(SerializationInfo info, StreamingContext context)
    {
      Alphas = (List<double>)info.GetValue("Alphas", typeof(List<double>));
      Ori = (List<ExtendedList<Vector3>>)info.GetValue("Ori", typeof(List<ExtendedList<Vector3>>));
    }
    #endregion

    #region setters and getters
    /// <summary>
    /// Returns a default orientation.
    /// </summary>
    public static BuilderElementOrientation Default
    {
      get
      {
        // The static field is set at type load, so this rebuilds an instance only if the field has
        // become null.
        return _defaultInstance ?? (_defaultInstance = new BuilderElementOrientation());
      }
    }

    public bool AlphaGiven
    {
      get { return Alphas.Count > 0 ? true : false; }
    }

    public double Alpha
    {
      // Falls back to 0.0 when no angle exists, so use AlphaGiven to tell a zero rotation from a
      // missing one.
      get { return Alphas.Count > 0 ? Alphas[0] : 0.0; }
    }

    public IReadOnlyList<double> AlphaList
    {
      get { return Alphas; }
    }

    public virtual bool XOriGiven
    {
      get { return Ori[0].Items.Count > 0; }
    }

    public virtual Vector3? XOri
    {
      get { return ori(0); }
    }

    public virtual IReadOnlyList<Vector3> XOriList
    {
      get { return Ori[0].Items; }
    }

    public virtual bool YOriGiven
    {
      get { return Ori[1].Items.Count > 0; }
    }

    public virtual Vector3? YOri
    {
      get { return ori(1); }
    }

    public virtual IReadOnlyList<Vector3> YOriList
    {
      get { return Ori[1].Items; }
    }

    public virtual bool ZOriGiven
    {
      get { return Ori[2].Items.Count > 0; }
    }

    public virtual Vector3? ZOri
    {
      get { return ori(2); }
    }

    public virtual IReadOnlyList<Vector3> ZOriList
    {
      get { return Ori[2].Items; }
    }

    /// <summary>
    /// True only when neither an alpha nor any of the three directions holds an entry.
    /// </summary>
    public bool IsDefault
    {
      get
      {
        return
          !this.AlphaGiven &&
          !this.XOriGiven &&
          !this.YOriGiven &&
          !this.ZOriGiven;
      }
    }

    public virtual IBuilderElementOrientationWriter Writer
    {
      // The writer receives this instance's own list objects, not a separate copy made here.
      get { return new BuilderElementOrientationWriter(Ori, Alphas); }
    }

    /// <summary>
    /// Ignores both arguments and always returns the global unit axes x, y and z in that order.
    /// </summary>
    public virtual Vector3[] CooSys(IBuilderElementPosition elem_pos, int segment_ind = 0)
    {
      return new Vector3[]
      {
        new Vector3(1, 0, 0),
        new Vector3(0, 1, 0),
        new Vector3(0, 0, 1)
      };
    }

    /// <inheritdoc cref="ISerializable.GetObjectData"/>
    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      if (info == null)
      {
        throw new ArgumentNullException("info");
      }

      // The keys "Alphas" and "Ori" must match those read by the serialization constructor.
      info.AddValue("Alphas", this.Alphas);
      info.AddValue("Ori", this.Ori);
    }

    /// <summary>
    /// Returns the vector at position ind of direction dir_ind, or null when TryGet finds no entry
    /// there.
    /// </summary>
    protected Vector3? ori(int dir_ind, int ind = 0)
    {
      Vector3 v;
      return Ori[dir_ind].TryGet(ind, out v) ? v : (Vector3?)null;
    }
    #endregion setters and getters
  }
}
