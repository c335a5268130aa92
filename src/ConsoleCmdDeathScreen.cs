/*
 * Turns a death-screen mode on or off. It sets the static EntityPlayerLocal.deathScreenLocked flag
 * and the SepiaColor image effect at indices 0 and 1, using strength 1 for on and 0 for off.
 */
using System.Collections.Generic;

public class ConsoleCmdDeathScreen : ConsoleCmdAbstract
{
    public override string[] GetCommands()
    {
        return new string[]
        {
            "deathscreen"
        };
    }

    public override string GetDescription()
    {
        return "Toggles death screen on/off.";
    }

    public override string GetHelp()
    {
        return "Usage:\n        deathscreen [on|off]\n";
    }

    /// <summary>
    /// Only the first argument is read, and it is compared without regard to case. No argument
    /// prints the help text, and any other word prints an error followed by the help.
    /// </summary>
    public override void Execute(List<string> _params, CommandSenderInfo _senderInfo)
    {
        if (_params.Count == 0)
        {
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output(this.GetHelp());
            return;
        }
        if (_params[0].ToLower().Equals("on"))
        {
            EntityPlayerLocal.deathScreenLocked = true;
            bool firstEffectSet = ImageEffectManager.SetEffect("SepiaColor", 0, 1f);
            bool secondEffectSet = ImageEffectManager.SetEffect("SepiaColor", 1, 1f);
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Death screen enabled.");
            return;
        }
        if (_params[0].ToLower().Equals("off"))
        {
            EntityPlayerLocal.deathScreenLocked = false;
            ImageEffectManager.SetEffect("SepiaColor", 0, 0f);
            bool secondEffectCleared = ImageEffectManager.SetEffect("SepiaColor", 1, 0f);
            SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Death screen disabled.");
            return;
        }
        SingletonMonoBehaviour<SdtdConsole>.Instance.Output("Error in DeathScreen() " + this.GetHelp());
    }
}
