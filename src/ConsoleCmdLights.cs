/*
 * Console command lights drives the debug light viewer through GameManager flags and the
 * LightViewer component on the main camera. The argument count picks the mode. No argument toggles
 * the viewer, one argument selects on, off or lods, and two or more accept only freq with a
 * number. Unrecognised settings print the usage text.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConsoleCmdLights : ConsoleCmdAbstract
{
	public override string[] GetCommands()
	{
		return new string[1]
		{
			Utils.Intern("lights")
		};
	}

	public override string GetDescription()
	{
		return "Turns the LightViewer on/off.";
	}

	public override string GetHelp()
	{
		return string.Empty;
	}

	public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
	{
		// A blank line is printed first on every call, whatever the arguments.
		SdtdConsole.Instance.Output(string.Empty);
		if (_params.Count < 1)
		{
			if (GameManager.Instance.DebugLightViewerEnabled)
			{
				GameManager.Instance.DebugLightViewerEnabled = false;
			}
			else
			{
				GameManager.Instance.DebugLightViewerEnabled = true;
			}
		}
		else if (_params.Count < 2)
		{
			// Settings are compared after ToLower, so ON and On work too.
			if (_params[0].ToLower().Equals("on"))
			{
				// If there is no main camera, or it has no LightViewer, on and off do nothing and
				// print nothing; the flag is set only when the component exists.
				if ((bool)Camera.main)
				{
					LightViewer lightViewer = Camera.main.GetComponent<LightViewer>();
					if ((bool)lightViewer)
					{
						GameManager.Instance.DebugLightViewerOn = true;
						lightViewer.TurnOnAllLights();
					}
				}
			}
			else if (_params[0].ToLower().Equals("off"))
			{
				if ((bool)Camera.main)
				{
					LightViewer lightViewer = Camera.main.GetComponent<LightViewer>();
					if ((bool)lightViewer)
					{
						GameManager.Instance.DebugLightViewerOn = false;
						lightViewer.TurnOffAllLights();
					}
				}
			}
			else if (_params[0].ToLower().Equals("lods"))
			{
				// lods flips the flag and reports the new state, for example going from allowed to
				// NOT allowed.
				GameManager.Instance.DebugLightViewerAllowLODs = !GameManager.Instance.DebugLightViewerAllowLODs;
				if (GameManager.Instance.DebugLightViewerAllowLODs)
				{
					SdtdConsole.Instance.Output("Light LODs are allowed.");
				}
				else
				{
					SdtdConsole.Instance.Output("Light LODs are NOT allowed.");
				}
			}
			else
			{
				SdtdConsole.Instance.Output("  lights <setting>\n      on   - turn on all lights\n      off  - turn off all lights\n      lods - toggle LODs\n             (need to be turned off for manual toggling to work)");
			}
		}
		else
		{
			float frequency = 1f;
			// This branch is only reached with two or more arguments, so the second argument
			// always replaces the default of 1.
			if (_params.Count > 1)
			{
				frequency = Utils.ParseFloat(_params[1]);
			}
			if (_params[0].ToLower().Equals("freq"))
			{
				// freq is applied only when the main camera carries a LightViewer; arguments past
				// the second are ignored.
				if ((bool)Camera.main)
				{
					LightViewer lightViewer = Camera.main.GetComponent<LightViewer>();
					if ((bool)lightViewer)
					{
						lightViewer.SetUpdateFrequency(frequency);
					}
				}
			}
			else
			{
				SdtdConsole.Instance.Output("  lights <setting>\n      on   - turn on all lights\n      off  - turn off all lights\n      lods - toggle LODs\n             (need to be turned off for manual toggling to work)");
			}
		}
	}
}
