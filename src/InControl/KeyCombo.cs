/*
 * Packs up to eight Key values into one ulong, one byte per key in the order they were added, with
 * count tracking how many bytes are in use. Detect samples the keyboard through KeyInfo.KeyList to
 * build a combo, and IsPressed and ToString index that same list by each stored byte. Equality,
 * hashing and the string cache are keyed on the packed bits alone.
 */
using System;
using UnityEngine;


namespace InControl
{
	/// <summary>
	/// KeyCombo encapsulates up to 8 <see cref="Key"/> bindings as an immutable struct.
	/// </summary>
	public struct KeyCombo
	{
		int count;
		ulong bits;
		static System.Collections.Generic.Dictionary<ulong, string> cachedKeyComboStrings = new System.Collections.Generic.Dictionary<ulong, string>();


		/// <summary>
		/// Initializes a new instance of the <see cref="KeyCombo"/> struct, with the specified keys.
		/// </summary>
		/// <param name="keys">An array of Key objects to build the initial combo with.</param>
		public KeyCombo( params Key[] keys )
		{
			bits = 0;
			count = 0;
			for (var i = 0; i < keys.Length; i++)
			{
				Add( keys[i] );
			}
		}


		void AddKeyBits( int newBits )
		{
			if (count == 8)
			{
				// Don't go over 8 keys in a combo, ignore this one.
				return;
			}

			// Key value n at position p lands in byte p: adding a key of value 5 and then one of
			// value 40 gives 5 | (40 << 8) = 10245. Values above 255 keep only their low byte.
			bits |= ((ulong) newBits & 0xff) << count * 8;
			count++;
		}


		int GetKeyBits( int index )
		{
			// Shifts the wanted byte down and masks it off; index 1 of 10245 gives 40.
			return (int) ((bits >> index * 8) & 0xff);
		}


		/// <summary>
		/// Adds the specified key to the combo.
		/// </summary>
		/// <param name="key">Key.</param>
		public void Add( Key key )
		{
			AddKeyBits( (int) key );
		}


		/// <summary>
		/// Gets the key at the specified index.
		/// </summary>
		/// <returns>The <see cref="Key"/> enum value at the specified index.</returns>
		/// <param name="index">The index to look up, between 0 and 7.</param>
		public Key Get( int index )
		{
			if (index < 0 || index >= count)
			{
				throw new IndexOutOfRangeException( "Key index " + index + " out of range of key count " + count );
			}

			return (Key) GetKeyBits( index );
		}


		/// <summary>
		/// Clear the combo.
		/// </summary>
		public void Clear()
		{
			bits = 0;
			count = 0;
		}


		/// <summary>
		/// Number of keys bound, between 0 and 8.
		/// </summary>
		public int Count
		{
			get { return count; }
		}


		/// <summary>
		/// Test if the combo is pressed as a whole, meaning all keys in the combo simultaneously are pressed.
		/// </summary>
		public bool IsPressed
		{
			get
			{
				if (count == 0)
				{
					return false;
				}

				var pressed = true;
				for (var i = 0; i < count; i++)
				{
					var keyIndex = GetKeyBits( i ); 
					// Every stored key must be held, and each key's KeyInfo entry may match more
					// than one key code.
					pressed = pressed && KeyInfo.KeyList[keyIndex].IsPressed;
				}

				return pressed;
			}
		}


		/// <summary>
		/// Detects what keys are being pressed and returns a combo of them.
		/// Only one 'regular' key is detected as only one such key can be pressed at a time.
		/// </summary>
		/// <param name="modifiersAsKeys">If this is set to <c>true</c> and the detected key is a modifier, we bind that modifier as a key on its own; otherwise it stick it on to the KeyCombo.</param>
		/// <returns>A KeyCombo object.</returns>
		public static KeyCombo Detect( bool modifiersAsKeys )
		{
			var keyCombo = new KeyCombo();
			// With modifiersAsKeys, the first held left or right modifier becomes the whole combo
			// and regular keys are not read.
			if (modifiersAsKeys)
			{
				for (var i = (int) Key.LeftShift; i <= (int) Key.RightControl; i++)
				{
					if (KeyInfo.KeyList[i].IsPressed)
					{
						keyCombo.AddKeyBits( i );
						return keyCombo;
					}
				}
			}
			else
			{
				// Otherwise the combined Shift to Control entries are added first, each of which
				// matches either side of the keyboard.
				for (var i = (int) Key.Shift; i <= (int) Key.Control; i++)
				{
					if (KeyInfo.KeyList[i].IsPressed)
					{
						keyCombo.AddKeyBits( i );
					}
				}
			}

			// Only the first held key from Escape onward is added, so a detected combo is at most
			// the modifiers plus one regular key.
			for (var i = (int) Key.Escape; i < KeyInfo.KeyList.Length; i++)
			{
				if (KeyInfo.KeyList[i].IsPressed)
				{
					keyCombo.AddKeyBits( i );
					return keyCombo;
				}
			}

			// Reached when no regular key is held, so in this mode modifiers held alone give an
			// empty combo.
			keyCombo.Clear();
			return keyCombo;
		}


		/// <summary>
		/// A human readable representation of the combo.
		/// </summary>
		public override string ToString()
		{
			string result;
			// The cache is looked up by bits; otherwise the key names are joined with " + " in
			// stored order.
			if (!cachedKeyComboStrings.TryGetValue( bits, out result ))
			{
				result = string.Empty;
				for (var i = 0; i < count; i++)
				{
					if (i != 0)
					{
						result += " + ";
					}

					var keyBits = GetKeyBits( i );
					result += KeyInfo.KeyList[keyBits].Name;
				}
			}

			return result;
		}


		/// <summary>
		/// Checks object for equality.
		/// </summary>
		/// <returns><c>true</c>, if the object equals this one, <c>false</c> otherwise.</returns>
		/// <param name="other">The object to compare against.</param>
		public override bool Equals( object other )
		{
			if (other is KeyCombo)
			{
				var combo = (KeyCombo) other;
				return bits == combo.bits;
			}

			return false;
		}


		/// <summary>
		/// Object hash code.
		/// </summary>
		/// <returns>The hash code for the object.</returns>
		public override int GetHashCode()
		{
			return bits.GetHashCode();
		}


		internal void Load( System.IO.BinaryReader reader )
		{
			// Reads the layout Save writes: an Int32 count followed by the UInt64 bits.
			count = reader.ReadInt32();
			bits = reader.ReadUInt64();
		}


		internal void Save( System.IO.BinaryWriter writer )
		{
			writer.Write( count );
			writer.Write( bits );
		}


		/// <summary>
		/// Equality operator.
		/// </summary>
		public static bool operator ==( KeyCombo a, KeyCombo b )
		{
			return a.bits == b.bits;
		}


		/// <summary>
		/// Inequality operator.
		/// </summary>
		public static bool operator !=( KeyCombo a, KeyCombo b )
		{
			return a.bits != b.bits;
		}
	}
}
