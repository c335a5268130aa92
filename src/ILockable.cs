/*
 * Lock state for an entity: a locked flag, an owner, a list of allowed users keyed by the _steamID
 * strings passed in, and an optional password.
 */
using System.Collections.Generic;

public interface ILockable
{
	int GetEntityID();

	void SetEntityID(int _entityID);

	bool IsLocked();

	void SetLocked(bool _isLocked);

	string GetOwner();

	void SetOwner(string _steamID);

	bool IsUserAllowed(string _steamID);

	List<string> GetUsers();

	bool IsOwner(string _steamID);

	bool HasPassword();

	/// <summary>
	/// Besides its bool result, CheckPassword reports a second outcome through the out changed
	/// flag.
	/// </summary>
	bool CheckPassword(string _password, string _steamID, out bool changed);

	string GetPassword();
}
