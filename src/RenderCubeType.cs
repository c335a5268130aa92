/*
 * Which cube faces to draw: none, a single side, or full-block inner, outer or both sides.
 */
using UnityEngine;

public enum RenderCubeType
{
  None,
  FaceN,
  FaceS,
  FaceE,
  FaceW,
  FaceTop,
  FaceBottom,
  FullBlockInnerSides,
  FullBlockOuterSides,
  FullBlockBothSides
}
