/*
 * Handles the audio command. With exactly two parameters, "occlusion on" or "occlusion off"
 * (case-insensitive) sets the manager's occlusion flag silently. Any other two-word input prints
 * an error and the help, and no parameters prints the help.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConsoleCmdAudioManager : ConsoleCmdAbstract
{
    public override string[] GetCommands () {
        return new string[]{"audio"};
    }

    public override string GetDescription() {
        return "Audio manager control.";
    }

    public override string GetHelp() {
        return @"Expected syntax: audio [action]
    audio occlusion [on|off] -- Turns on/off sound occlusions";
    }

    void Help() {
        SdtdConsole.Instance.Output(GetHelp());
    }

    public override void Execute ( List<string> _params, CommandSenderInfo _senderInfo ) {
        if(_params.Count==0) {
            Help();
            return;
        }

        var cmd = _params[0].ToLower();
        var dir = _params.Count > 1 ? _params[1].ToLower() : null;
        // Only a count of exactly two is handled. Three or more parameters fall through and print
        // nothing.
        if(_params.Count==2) {
            if(cmd=="occlusion") {
                if(dir=="on") {
                    Audio.Manager.occlusionsOn = true;
                    return;
                } else if(dir=="off") {
                    Audio.Manager.occlusionsOn = false;
                    return;
                }
            }
            SdtdConsole.Instance.Output("Unknown syntax");
            Help();
        }
    }
}
