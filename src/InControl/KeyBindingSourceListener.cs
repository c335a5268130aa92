/*
 * Turns one keyboard combo press-and-release into a KeyBindingSource, using the same three phases
 * as the device listener: wait for a call with no keys held, record the first detected combo, then
 * return it once that combo is no longer fully held.
 */
namespace InControl
{
	public class KeyBindingSourceListener : BindingSourceListener
	{
		KeyCombo detectFound;
		int detectPhase;

	
		public KeyBindingSourceListener()
		{
		}


		public void Reset()
		{
			detectFound.Clear();
			detectPhase = 0;
		}


		public BindingSource Listen( BindingListenOptions listenOptions, InputDevice device )
		{
			if (!listenOptions.IncludeKeys)
			{
				return null;
			}

			if (detectFound.Count > 0 && detectPhase == 2 && !detectFound.IsPressed)
			{
				var bindingSource = new KeyBindingSource( detectFound );
				Reset();
				return bindingSource;
			}

			var keyCombo = KeyCombo.Detect( listenOptions.IncludeModifiersAsFirstClassKeys );
			var keyComboCount = keyCombo.Count;
			if (keyComboCount > 0)
			{
				if (detectPhase == 1)
				{
					detectFound = keyCombo;
					detectPhase = 2;
				}
			}
			else
			{
				if (detectPhase == 0)
				{
					detectPhase = 1;
				}
			}

			return null;
		}
	}
}
