/*
 * Callback through which a button click reports the clicked Transform.
 */
using UnityEngine;

public interface INGuiButtonOnClick
{
  void NGuiButtonOnClick(Transform _t);
}
