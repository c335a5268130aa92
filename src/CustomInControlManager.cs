/*
 * Runs InControl on the object that holds the input singletons: sets InputManager up when it
 * wakes and updates it (and through it every action set) each frame.
 */
using InControl;
using UnityEngine;

public class CustomInControlManager : MonoBehaviour
{
	private void Awake()
	{
		InputManager.Setup();
	}

	private void Update()
	{
		InputManager.Update();
	}
}
