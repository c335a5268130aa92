/*
 * Turns one controller press-and-release into a DeviceBindingSource through a three-phase state
 * machine that Listen advances once per call, with detectFound and detectPhase carried between
 * calls. Phase 0 waits for a call where no control is held, phase 1 records the first pressed
 * control and moves to 2, and phase 2 returns the binding once that control is released and then
 * resets.
 */
namespace InControl
{
	public class DeviceBindingSourceListener : BindingSourceListener
	{
		InputControlType detectFound;
		int detectPhase;

	
		public DeviceBindingSourceListener()
		{
		}


		/// <summary>
		/// Returns to phase 0, so the next listen must again see every control released before it
		/// will record a press.
		/// </summary>
		public void Reset()
		{
			detectFound = InputControlType.None;
			detectPhase = 0;
		}


		public BindingSource Listen( BindingListenOptions listenOptions, InputDevice device )
		{
			if (listenOptions.IncludeControllers && !device.IsUnknown)
			{
				// Check for releases first, so we don't detect the same control twice.
				if (detectFound != InputControlType.None && !HasControl( detectFound, device ) && detectPhase == 2)
				{
					var bindingSource = new DeviceBindingSource( detectFound );
					Reset();
					return bindingSource;
				}

				var controlType = ListenForAnyControl( listenOptions, device );
				if (controlType != InputControlType.None)
				{
					// A press seen in phase 0 is ignored, so a button already held when listening
					// starts is never bound; in phase 2 later presses never replace the recorded
					// control.
					if (detectPhase == 1)
					{
						detectFound = controlType;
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
			}

			return null;
		}


		static bool IsPressed( InputControl control )
		{
			return control.Value.AbsoluteIsOverThreshold( 0.5f );
		}


		static bool HasControl( InputControlType control, InputDevice device )
		{
			return IsPressed( device.GetControl( control ) );
		}


		static InputControlType ListenForAnyControl( BindingListenOptions listenOptions, InputDevice device )
		{
			if (device.IsKnown)
			{
				int controlCount = device.Controls.Count;
				for (int i = 0; i < controlCount; i++)
				{
					var control = device.Controls[i];
					if (control != null)
					{
						if (IsPressed( control ))
						{
							// Controls are tried in the order of device.Controls, and the first
							// pressed one that passes these filters wins even if others are held
							// too.
							if (!listenOptions.IncludeNonStandardControls && !control.IsStandard)
							{
								// Ignore this control as it is nonstandard and we don't want those.
								continue;
							}

							var controlType = control.Target;
							if (controlType == InputControlType.Command && listenOptions.IncludeNonStandardControls)
							{
								// Ignore Command control for nonstandard settings.
								continue;
							}

							return controlType;
						}
					}
				}
			}

			return InputControlType.None;
		}
	}
}
