/*
 * Pairs a polyline of points with the indexes of the mesh faces it crosses. Appending, inserting
 * and reversing change both lists together, so points and face indexes stay aligned.
 */
using System.Collections.Generic;
using Quadaria.Geometry;

namespace Quadaria.Results.ShellSection
{
  public class CrossedSection
  {
    public CrossedSection()
    {
      Polyline = new PolyLine3();
      FaceIndexes = new List<int>();
    }

    public CrossedSection(PolyLine3 poly, List<int> facesIndexes)
    {
      Polyline = poly;
      FaceIndexes = facesIndexes;
    }
    
    public int PointCount => Polyline.Count;
    public int CrossedFacesCount => FaceIndexes.Count;
    public PolyLine3 Polyline { get; set; }
    public List<int> FaceIndexes { get; set; }

    public void AddCrossedSection(CrossedSection crossedSection)
    {
      Polyline.AddPolyline(crossedSection.Polyline);
      FaceIndexes.AddRange(crossedSection.FaceIndexes);
    }

    public void AddCrossedSectionAt(int index, CrossedSection section)
    {
      Polyline.InsertRange(index, section.Polyline);
      FaceIndexes.InsertRange(index, section.FaceIndexes);
    }

    public void AddFaceIndx(int index)
    {
      FaceIndexes.Add(index);
    }

    public void AddPoint(Point3 pt)
    {
      Polyline.Add(pt);
    }

    public void Reverse()
    {
      // Reversing both lists keeps each face between the same two points: points p0..p3 with faces
      // f0..f2 become p3..p0 with f2..f0, and f2 still lies between p3 and p2.
      Polyline.Reverse();
      FaceIndexes.Reverse();
    }
  }
}
