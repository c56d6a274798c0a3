/*
 * Two text alignments, middle or left justified, used by preview annotations.
 */
namespace Quadaria.Utilities
{
  public enum TextAlignment
  {
    MiddleJustified = 0,
    LeftJustified = 1
  }
}
