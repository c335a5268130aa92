/*
 * Binds an action to a keyboard KeyCombo and reports it as held only while every key of the combo
 * is down, reading the keyboard directly rather than the device passed in. Equality and hashing
 * both go through the combo's packed bits, so two sources with the same keys in the same order
 * compare equal and hash alike. Save and Load pass the combo's count and bits through a
 * BinaryWriter or BinaryReader.
 */
using System;
using System.IO;


namespace InControl
{
    /// <summary>
    /// A KeyBindingSource binds a <see cref="KeyCombo"/> to an action.
    /// </summary>
    public class KeyBindingSource : BindingSource
    {
        /// <summary>
        /// The KeyCombo object bound to the action.
        /// </summary>
        public KeyCombo Control { get; protected set; }


        /// <summary>
        /// Leaves Control as the default empty combo, with no keys, until Load fills it.
        /// </summary>
        internal KeyBindingSource()
        {
            // This constructor might be used on deserialization.
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="T:KeyBindingSource"/> class.
        /// </summary>
        /// <param name="keyCombo">The key combo.</param>
        public KeyBindingSource( KeyCombo keyCombo )
        {
            Control = keyCombo;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="T:KeyBindingSource"/> class.
        /// </summary>
        /// <param name="keys">An array of Keys representing the key combo binding.</param>
        public KeyBindingSource( params Key[] keys )
        {
            Control = new KeyCombo( keys );
        }


        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns>The value.</returns>
        /// <param name="inputDevice">Input device.</param>
        public override float GetValue( InputDevice inputDevice )
        {
            // Maps the all-keys-down state to 1 or 0; a key binding has no values in between.
            return GetState( inputDevice ) ? 1.0f : 0.0f;
        }


        /// <summary>
        /// Gets the combined state of the key combo.
        /// </summary>
        /// <returns><c>true</c>, if all keys in the combo are pressed, <c>false</c> otherwise.</returns>
        /// <param name="inputDevice">Input device.</param>
        public override bool GetState( InputDevice inputDevice )
        {
            // inputDevice is not used; the state comes from KeyCombo.IsPressed, which is false for
            // an empty combo.
            return Control.IsPressed;
        }

        /// <summary>
        /// A human readable name for the binding source.
        /// </summary>
        public override string Name
        {
            get
            {
                return Control.ToString();
            }
        }


        /// <summary>
        /// A human readable name for the device bound to the source.
        /// </summary>
        public override string DeviceName
        {
            get
            {
                return "Keyboard";
            }
        }


        /// <summary>
        /// Specifies whether the other binding source is a key binding with the same key combo.
        /// </summary>
        /// <param name="other">The other BindingSource.</param>
        /// <returns><c>true</c> if the binding sources are equal on the basis of the input, <c>false</c> otherwise. </returns>
        public override bool Equals( BindingSource other )
        {
            if (other == null)
            {
                return false;
            }

            // A binding of any other type never equals this one, even if its name reads the same.
            var o = other as KeyBindingSource;
            if (o != null)
            {
                return Control == o.Control;
            }

            return false;
        }


        /// <summary>
        /// Object equality.
        /// </summary>
        /// <param name="other">The object to compare.</param>
        /// <returns>true if the objects are equal</returns>
        public override bool Equals( object other )
        {
            if (other == null)
            {
                return false;
            }

            var bindingSource = other as KeyBindingSource;
            if (bindingSource != null)
            {
                // Compares packed bits, so the same keys stored in another order do not match.
                return Control == bindingSource.Control;
            }

            return false;
        }


        /// <summary>
        /// Object hash code.
        /// </summary>
        /// <returns>The hash code for the object.</returns>
        public override int GetHashCode()
        {
            // Hashes the same bits that Equals compares, so sources that are equal also hash the
            // same.
            return Control.GetHashCode();
        }


        /// <summary>
        /// From the BindingSourceType enum.
        /// </summary>
        public override BindingSourceType BindingSourceType
        {
            get
            {
                return BindingSourceType.KeyBindingSource;
            }
        }


        internal override void Load( BinaryReader reader )
        {
            // A fresh combo is read and then assigned because Control is a struct property, and
            // calling Load on the property would change only a copy.
            var control = new KeyCombo();
            control.Load( reader );

            Control = control;
        }


        internal override void Save( BinaryWriter writer )
        {
            // Writes the count and then the bits; Load must read them back in that same order.
            Control.Save( writer );
        }
    }
}
