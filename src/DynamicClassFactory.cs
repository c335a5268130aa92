/*
 * Creates an object from a class name. A name that Type.GetType resolves is built directly.
 * Otherwise the subclass table is scanned for an entry whose converted name matches, and null is
 * returned when none does.
 */
using System;

public abstract class DynamicClassFactory {
	#region Abstract

	protected abstract object[] getTable();
	#endregion Abstract

	#region Public
	protected DynamicClassFactory() {
	}

	public object Instantiate(string _className) {
		Type typeClass = Type.GetType(_className);
		if (typeClass != null) {
			return Activator.CreateInstance(typeClass);
		}
		else {
			object[] table = getTable();
			// Even slots hold Types and odd slots hold the matching names, so an odd trailing
			// entry is ignored.
			for (int i = 0; i < table.Length / 2; i++) {
				if (_className.Equals(Utils.UnCryptFromBase64((char[])table[i * 2 + 1]))) {
					try {
						return Activator.CreateInstance((Type)table[i * 2]);
					}
					catch (Exception e) {
						// Any creation failure is rethrown as a plain Exception carrying the
						// converted name and the original message.
						throw new Exception($"N{Utils.UnCryptFromBase64((char[])table[i * 2 + 1])}: {e.Message}");
					}
				}
			}

		}
		return null;
	}
	#endregion Public
}
