/*
 * Keypad dialog that checks a typed code against a lockable item. OnEnable resets and focuses the
 * input, then after a short wait clears it again if Activate was just released. Submit asks
 * LockedItem to check the code with the local player id. On success it plays a sound, may show a
 * saved or removed tooltip to the owner, and closes the window. On failure the window stays open
 * and a wrong-code sound plays. LockedItem must be set before submitting.
 */
using System.Collections;
using System.Linq;
using Audio;
using UnityEngine;


public class NGuiKeypad : MonoBehaviour, INGuiButtonOnClick
{
    /// <summary>
    /// Points to the most recently awakened keypad.
    /// </summary>
    public static NGuiKeypad Instance;
    public ILockable LockedItem;
    public UIInput passInput;
    public Transform btnCancel;
    public Transform btnSubmit;
    private GameManager gameManager;
    public PlayerActionsLocal playerInput;


    protected void Awake()
    {
        gameManager = (GameManager) FindObjectOfType(typeof (GameManager));
        Instance = this;
        if (btnCancel != null)
        {
            btnCancel.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        if (btnSubmit != null)
        {
            btnSubmit.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
    }

    protected void OnEnable()
    {
        passInput.value = string.Empty;
        passInput.label.text = string.Empty;
        // Marks the current GUI event as used, so it is not handled again this frame.
        if (Event.current != null)
        {
            Event.current.Use();
        }
        passInput.isSelected = true;
        playerInput = PlayerInputManager.Instance.PlayerList[0];
        StartCoroutine(ClearInput());
    }

    protected IEnumerator ClearInput()
    {
        // Waits about one frame's duration before checking for the Activate release.
        yield return new WaitForSeconds(Time.deltaTime);
        if (playerInput != null)
        {
            if (playerInput.Activate.WasReleased)
            {
                passInput.value = string.Empty;
            }
        }
    }

    protected void OnClose()
    {
        passInput.value = string.Empty;
    }

    protected void OnDisable()
    {
        passInput.value = string.Empty;
    }

    public void OnSubmit()
    {
        string password = passInput.value;
        string playerId = GamePrefs.GetString(EnumGamePrefs.PlayerId);
        bool passwordChanged;
        // passwordChanged is filled in by CheckPassword.
        if (LockedItem.CheckPassword(password, playerId, out passwordChanged))
        {
            if (LockedItem.IsOwner(playerId))
            {
                if (passwordChanged)
                {
                    // After a change, an empty code means the code was removed, and any characters
                    // mean a new code was saved.
                    if (password.Any())
                    {
                        gameManager.ShowTooltip("keypad_code_saved");
                    }
                    else
                    {
                        gameManager.ShowTooltip("keypad_code_removed");
                    }
                }
                Manager.PlayInsidePlayerHead("keypad_success");
            }
            else
            {
                gameManager.ShowTooltip("keypad_unlock_success");
                Manager.PlayInsidePlayerHead("unlock_success");
            }
            // The window closes only after a successful check.
            gameManager.GetWindowManager().Close(GUIWindowKeypad.ID);
        }
        else
        {
            Manager.PlayInsidePlayerHead("keypad_wrongcode");
            gameManager.ShowTooltip("keypad_unlock_failed");
        }
    }

    public void NGuiButtonOnClick(Transform _t)
    {
        if (_t == btnSubmit)
        {
            OnSubmit();
        }
        else if (_t == btnCancel)
        {
            gameManager.GetWindowManager().Close(GUIWindowKeypad.ID);
        }
    }
}
