/*
 * Maps each Key value to the Unity KeyCodes that can produce it and to two display names, all held
 * in one static table built once by the static constructor. KeyCombo uses a Key's integer value as
 * an index into KeyList, so entry i must describe the Key whose value is i. IsPressed polls
 * Unity's Input for any of an entry's key codes, and Name chooses between the two stored names
 * according to the running platform.
 */
using UnityEngine;


namespace InControl
{
	/// <summary>
	/// KeyInfo contains the unity key codes for a given <see cref="Key"/> value.
	/// </summary>
	public struct KeyInfo
	{
		/// <summary>
		/// KeyCombo never reads this field; it indexes KeyList by position, so an entry's position
		/// and its key must agree.
		/// </summary>
		readonly Key key;
		readonly string name;
		/// <summary>
		/// Name shown on macOS platforms; the three-argument constructor sets it equal to name.
		/// </summary>
		readonly string fallbackName;

		/// <summary>
		/// One or more Unity key codes; any one of them held counts as this key being held.
		/// </summary>
		readonly KeyCode[] keyCodes;


		/// <summary>
		/// A master lookup list for key combo values.
		/// </summary>
		public static readonly KeyInfo[] KeyList;


		/// <summary>
		/// Initializes a new instance of the <see cref="InControl.KeyInfo"/> struct.
		/// </summary>
		/// <param name="key">The Key enum value.</param>
		/// <param name="name">Display name.</param>
		/// <param name="keyCodes">A params array of KeyCodes that match the Key value.</param>
		KeyInfo( Key key, string name, params KeyCode[] keyCodes )
		{
			this.key = key;
			this.name = name;
			// With no separate fallback given, macOS shows the same name as every other platform.
			this.fallbackName = name;
			// The array is stored by reference as passed; with params, each constructor call in
			// the table gets its own array.
			this.keyCodes = keyCodes;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="InControl.KeyInfo"/> struct.
		/// </summary>
		/// <param name="key">The Key enum value.</param>
		/// <param name="name">Display name.</param>
		/// <param name="fallbackName">Fallback name.</param>
		/// <param name="keyCodes">A params array of KeyCodes that match the Key value.</param>
		KeyInfo( Key key, string name, string fallbackName, params KeyCode[] keyCodes )
		{
			this.key = key;
			this.name = name;
			this.fallbackName = fallbackName;
			this.keyCodes = keyCodes;
		}


		/// <summary>
		/// Runs once, before KeyList is first used, so the table is complete by the time KeyCombo
		/// reads it.
		/// </summary>
		static KeyInfo()
		{
			// Order matters beyond the index rule: KeyCombo.Detect scans LeftShift to
			// RightControl, Shift to Control, and Escape to the end as contiguous ranges, so an
			// entry added inside one of those spans is scanned with that group, and AltGr, placed
			// last, is detected as a regular key. The combined Shift, Alt, Command and Control
			// entries list the codes for both sides so that either side matches.
			KeyList = new KeyInfo[]
			{
				new KeyInfo( Key.None, "", KeyCode.None ),
				new KeyInfo( Key.Shift, "", KeyCode.LeftShift, KeyCode.RightShift ),
				new KeyInfo( Key.Alt, "", "", KeyCode.LeftAlt, KeyCode.RightAlt ),
				new KeyInfo( Key.Command, "", KeyCode.LeftCommand, KeyCode.RightCommand ),
				new KeyInfo( Key.Control, "", KeyCode.LeftControl, KeyCode.RightControl ),
				new KeyInfo( Key.LeftShift, "", KeyCode.LeftShift ),
				new KeyInfo( Key.LeftAlt, "", "", KeyCode.LeftAlt ),
				new KeyInfo( Key.LeftCommand, "", KeyCode.LeftCommand ),
				new KeyInfo( Key.LeftControl, "", KeyCode.LeftControl ),
				new KeyInfo( Key.RightShift, "", KeyCode.RightShift ),
				new KeyInfo( Key.RightAlt, "", "", KeyCode.RightAlt ),
				new KeyInfo( Key.RightCommand, "", KeyCode.RightCommand ),
				new KeyInfo( Key.RightControl, "", KeyCode.RightControl ),
				new KeyInfo( Key.Escape, "", KeyCode.Escape ),
				new KeyInfo( Key.F1, "", KeyCode.F1 ),
				new KeyInfo( Key.F2, "", KeyCode.F2 ),
				new KeyInfo( Key.F3, "", KeyCode.F3 ),
				new KeyInfo( Key.F4, "", KeyCode.F4 ),
				new KeyInfo( Key.F5, "", KeyCode.F5 ),
				new KeyInfo( Key.F6, "", KeyCode.F6 ),
				new KeyInfo( Key.F7, "", KeyCode.F7 ),
				new KeyInfo( Key.F8, "", KeyCode.F8 ),
				new KeyInfo( Key.F9, "", KeyCode.F9 ),
				new KeyInfo( Key.F10, "", KeyCode.F10 ),
				new KeyInfo( Key.F11, "", KeyCode.F11 ),
				new KeyInfo( Key.F12, "", KeyCode.F12 ),
				new KeyInfo( Key.Key0, "", KeyCode.Alpha0 ),
				new KeyInfo( Key.Key1, "", KeyCode.Alpha1 ),
				new KeyInfo( Key.Key2, "", KeyCode.Alpha2 ),
				new KeyInfo( Key.Key3, "", KeyCode.Alpha3 ),
				new KeyInfo( Key.Key4, "", KeyCode.Alpha4 ),
				new KeyInfo( Key.Key5, "", KeyCode.Alpha5 ),
				new KeyInfo( Key.Key6, "", KeyCode.Alpha6 ),
				new KeyInfo( Key.Key7, "", KeyCode.Alpha7 ),
				new KeyInfo( Key.Key8, "", KeyCode.Alpha8 ),
				new KeyInfo( Key.Key9, "", KeyCode.Alpha9 ),
				new KeyInfo( Key.A, "", KeyCode.A ),
				new KeyInfo( Key.B, "", KeyCode.B ),
				new KeyInfo( Key.C, "", KeyCode.C ),
				new KeyInfo( Key.D, "", KeyCode.D ),
				new KeyInfo( Key.E, "", KeyCode.E ),
				new KeyInfo( Key.F, "", KeyCode.F ),
				new KeyInfo( Key.G, "", KeyCode.G ),
				new KeyInfo( Key.H, "", KeyCode.H ),
				new KeyInfo( Key.I, "", KeyCode.I ),
				new KeyInfo( Key.J, "", KeyCode.J ),
				new KeyInfo( Key.K, "", KeyCode.K ),
				new KeyInfo( Key.L, "", KeyCode.L ),
				new KeyInfo( Key.M, "", KeyCode.M ),
				new KeyInfo( Key.N, "", KeyCode.N ),
				new KeyInfo( Key.O, "", KeyCode.O ),
				new KeyInfo( Key.P, "", KeyCode.P ),
				new KeyInfo( Key.Q, "", KeyCode.Q ),
				new KeyInfo( Key.R, "", KeyCode.R ),
				new KeyInfo( Key.S, "", KeyCode.S ),
				new KeyInfo( Key.T, "", KeyCode.T ),
				new KeyInfo( Key.U, "", KeyCode.U ),
				new KeyInfo( Key.V, "", KeyCode.V ),
				new KeyInfo( Key.W, "", KeyCode.W ),
				new KeyInfo( Key.X, "", KeyCode.X ),
				new KeyInfo( Key.Y, "", KeyCode.Y ),
				new KeyInfo( Key.Z, "", KeyCode.Z ),
				new KeyInfo( Key.Backquote, "", KeyCode.BackQuote ),
				new KeyInfo( Key.Minus, "", KeyCode.Minus ),
				new KeyInfo( Key.Equals, "", KeyCode.Equals ),
				new KeyInfo( Key.Backspace, "", "", KeyCode.Backspace ),
				new KeyInfo( Key.Tab, "", KeyCode.Tab ),
				new KeyInfo( Key.LeftBracket, "", KeyCode.LeftBracket ),
				new KeyInfo( Key.RightBracket, "", KeyCode.RightBracket ),
				new KeyInfo( Key.Backslash, "", KeyCode.Backslash ),
				new KeyInfo( Key.Semicolon, "", KeyCode.Semicolon ),
				new KeyInfo( Key.Quote, "", KeyCode.Quote ),
				new KeyInfo( Key.Return, "", KeyCode.Return ),
				new KeyInfo( Key.Comma, "", KeyCode.Comma ),
				new KeyInfo( Key.Period, "", KeyCode.Period ),
				new KeyInfo( Key.Slash, "", KeyCode.Slash ),
				new KeyInfo( Key.Space, "", KeyCode.Space ),
				new KeyInfo( Key.Insert, "", KeyCode.Insert ),
				new KeyInfo( Key.Delete, "", "", KeyCode.Delete ),
				new KeyInfo( Key.Home, "", KeyCode.Home ),
				new KeyInfo( Key.End, "", KeyCode.End ),
				new KeyInfo( Key.PageUp, "", KeyCode.PageUp ),
				new KeyInfo( Key.PageDown, "", KeyCode.PageDown ),
				new KeyInfo( Key.LeftArrow, "", KeyCode.LeftArrow ),
				new KeyInfo( Key.RightArrow, "", KeyCode.RightArrow ),
				new KeyInfo( Key.UpArrow, "", KeyCode.UpArrow ),
				new KeyInfo( Key.DownArrow, "", KeyCode.DownArrow ),
				new KeyInfo( Key.Pad0, "", KeyCode.Keypad0 ),
				new KeyInfo( Key.Pad1, "", KeyCode.Keypad1 ),
				new KeyInfo( Key.Pad2, "", KeyCode.Keypad2 ),
				new KeyInfo( Key.Pad3, "", KeyCode.Keypad3 ),
				new KeyInfo( Key.Pad4, "", KeyCode.Keypad4 ),
				new KeyInfo( Key.Pad5, "", KeyCode.Keypad5 ),
				new KeyInfo( Key.Pad6, "", KeyCode.Keypad6 ),
				new KeyInfo( Key.Pad7, "", KeyCode.Keypad7 ),
				new KeyInfo( Key.Pad8, "", KeyCode.Keypad8 ),
				new KeyInfo( Key.Pad9, "", KeyCode.Keypad9 ),
				new KeyInfo( Key.Numlock, "", KeyCode.Numlock ),
				new KeyInfo( Key.PadDivide, "", KeyCode.KeypadDivide ),
				new KeyInfo( Key.PadMultiply, "", KeyCode.KeypadMultiply ),
				new KeyInfo( Key.PadMinus, "", KeyCode.KeypadMinus ),
				new KeyInfo( Key.PadPlus, "", KeyCode.KeypadPlus ),
				new KeyInfo( Key.PadEnter, "", KeyCode.KeypadEnter ),
				new KeyInfo( Key.PadPeriod, "", KeyCode.KeypadPeriod ),
				new KeyInfo( Key.Clear, "", KeyCode.Clear ),
				new KeyInfo( Key.PadEquals, "", KeyCode.KeypadEquals ),
				new KeyInfo( Key.F13, "", KeyCode.F13 ),
				new KeyInfo( Key.F14, "", KeyCode.F14 ),
				new KeyInfo( Key.F15, "", KeyCode.F15 ),
				new KeyInfo( Key.AltGr, "", KeyCode.AltGr ),
			};
		}


		/// <summary>
		/// Specifies whether any of the contained key codes are pressed.
		/// </summary>
		public bool IsPressed
		{
			get
			{
				// Returns on the first held code, so an entry with both left and right codes is
				// true while either side is held.
				var count = keyCodes.Length;
				for (var i = 0; i < count; i++)
				{
					if (Input.GetKey( keyCodes[i] ))
					{
						return true;
					}
				}

				return false;
			}
		}


		/// <summary>
		/// The name of the key, depending on the platform.
		/// </summary>
		public string Name
		{
			// Evaluated on every read, so the result follows Application.platform at run time and
			// is not fixed when the table is built.
			get
			{
				// The four OSX RuntimePlatform values select fallbackName; every other platform
				// gets name.
				return
					(Application.platform == RuntimePlatform.OSXEditor ||
					 Application.platform == RuntimePlatform.OSXPlayer ||
					 Application.platform == RuntimePlatform.OSXDashboardPlayer ||
					 Application.platform == RuntimePlatform.OSXWebPlayer)
					? fallbackName
					: name;
			}
		}


		/// <summary>
		/// The Key enum value.
		/// </summary>
		public Key Key
		{
			// Lets callers recover the Key from an entry, for example one looked up by index in
			// KeyList.
			get { return key; }
		}
	}
}
