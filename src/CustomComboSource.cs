/*
 * Turns a list of keys into one input control. GetState is true only when every Pressed key is
 * held and every Released key went up this frame, and GetValue maps that to 1 or 0.
 */
using System;
using UnityEngine;
using InControl;

public class CustomComboSource : InputControlSource
{
	public CustomComboSource( KeyCodeInfo[] keyCodeList )
	{
		m_KeyCodeList = keyCodeList;
	}


	public float GetValue( InputDevice inputDevice )
	{
		bool state = GetState( inputDevice );
		if (state)
		{
			return 1.0f;
		}

		return 0.0f;
	}


	public bool GetState( InputDevice inputDevice )
	{
		// Starts true, so an empty list always reports held.
		bool isHeld = true;

		for (int i = 0; i < m_KeyCodeList.Length; ++i)
		{
			if (m_KeyCodeList[i].KeyType == KeyCodeInfo.Type.Pressed)
			{
				if (!Input.GetKey( m_KeyCodeList[i].KeyCode ))
					isHeld = false;
			}
			else if (m_KeyCodeList[i].KeyType == KeyCodeInfo.Type.Released)
			{
				if (!Input.GetKeyUp( m_KeyCodeList[i].KeyCode ))
					isHeld = false;
			}
		}

		return isHeld;
	}


	KeyCodeInfo[] m_KeyCodeList;

	public struct KeyCodeInfo
	{
		public enum Type
		{
			Pressed,
			Released
		};

		public Type     KeyType;
		public KeyCode  KeyCode;
	}
}
