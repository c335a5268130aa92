/*
 * Which cube faces to draw: none, a single side, a wedge, or full-block inner, outer or both sides.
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
  WedgeVanilla,
  FullBlockInnerSides,
  FullBlockOuterSides,
  FullBlockBothSides
}
