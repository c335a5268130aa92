/*
 * Checks a player id for a ban; the bool result says whether the player is banned, and the end
 * time and reason come back as out values.
 */
using System;

public delegate bool IsBannedDelegate(string _playerId, out DateTime _until, out string _reason);
