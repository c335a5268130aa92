/*
 * Manages the chat panel. AddLine appends player or system messages and restarts the auto-hide
 * timer. ShowAll opens the full panel with empty input, and HideAllButText hides everything except
 * the message text. While the panel is hidden, LateUpdate eases the scrollbar to the bottom and
 * fades the text once the timer runs out; it also blanks the text while the local player is dead.
 * OnChatInput sends a typed line as chat and closes the input window.
 */
using System;
using UnityEngine;

public class NGuiWindowChat : MonoBehaviour
{
    public UITextList chatOutput;
    public UIInput chatInput;
    public UILabel chatOutputLabel;
    private UIScrollBar scrollbarChatOutput;
    public GameManager gameManager;
    private bool bChatVisible;
    /// <summary>
    /// Counts down only while the panel is hidden; AddLine and HideAllButText reset it to
    /// fAutoHideTime.
    /// </summary>
    private float fAutoHideTimer;
    public Transform chatOutputBG;
    public Transform chatChannel;
    public Transform chatOutputScrollbar;
    private Transform barRoot;
    private Transform barThumb;
    /// <summary>
    /// Seconds of idle time before hidden text starts to fade; set to 5 in the constructor.
    /// </summary>
    private float fAutoHideTime;

    public NGuiWindowChat()
    {
        this.fAutoHideTime = 5f;
    }

    public void AddLine(string _playerName, string _message)
    {
        if (!string.IsNullOrEmpty(_playerName))
        {
            // Newlines become spaces so each message stays on a single line.
            this.chatOutput.Add(string.Format("{0}: {1}", _playerName, _message.Replace('\n', ' ')));
        }
        else
        {
            // Messages without a player name are wrapped in an NGUI colour tag so they show in
            // yellow.
            this.chatOutput.Add(string.Format("[FFFF00]{0}[-]", _message.Replace('\n', ' ')));
        }
        this.chatOutputScrollbar.GetComponent<UIScrollBar>().value = 1f;
        // Color.white has full alpha, so this also brings back text that LateUpdate had faded.
        this.chatOutputLabel.color = Color.white;
        this.chatOutputLabel.width = 630;
        this.fAutoHideTimer = this.fAutoHideTime;
        return;
    }

    public void Awake()
    {
        this.gameManager = UnityEngine.Object.FindObjectOfType(typeof(GameManager)) as GameManager;
        // Keeps at most 50 paragraphs in the output list.
        this.chatOutput.paragraphHistory = 50;
        this.bChatVisible = false;
        this.scrollbarChatOutput = this.chatOutputScrollbar.GetComponent<UIScrollBar>();
        this.barRoot = this.chatOutputScrollbar.FindChild("Background");
        this.barThumb = this.chatOutputScrollbar.FindChild("Foreground");
        return;
    }

    public void HideAllButText()
    {
        this.chatChannel.gameObject.SetActive(false);
        this.chatOutputBG.gameObject.SetActive(false);
        this.barRoot.gameObject.SetActive(false);
        this.barThumb.gameObject.SetActive(false);
        this.chatInput.gameObject.SetActive(false);
        this.bChatVisible = false;
        this.fAutoHideTimer = this.fAutoHideTime;
        return;
    }

    public void LateUpdate()
    {
        if (!this.bChatVisible)
        {
            if (this.scrollbarChatOutput.value < 1f)
            {
                // Moves halfway to the bottom each frame: 0.5 becomes 0.75, then 0.875.
                this.scrollbarChatOutput.value = Mathf.Lerp(this.scrollbarChatOutput.value, 1f, 0.5f);
            }
            if (this.fAutoHideTimer <= 0f && this.chatOutputLabel.alpha > 0f)
            {
                // The alpha check above makes the target alpha minus 0.1, so each frame lowers
                // alpha by 0.01; fully visible text fades out over about 100 frames.
                this.chatOutputLabel.alpha = Mathf.Lerp(this.chatOutputLabel.alpha, (this.chatOutputLabel.alpha <= 0f) ? 0f : (this.chatOutputLabel.alpha - 0.1f), 0.1f);
            }
            this.fAutoHideTimer -= Time.deltaTime;
        }
        if ((this.gameManager != null) && (this.gameManager.World != null))
        {
            // Text is blanked while the local player is dead, whether or not the panel is visible.
            if ((this.gameManager.World.GetLocalPlayer() != null) && this.gameManager.World.GetLocalPlayer().IsDead())
            {
                this.chatOutputLabel.alpha = 0f;
            }
        }
    }

    public void OnChatInput()
    {
        string message = UIInput.current.value;
        // BB code is filtered out of the typed text, and a message that is only a slash is not
        // sent.
        message = Utils.FilterBbCode(message, false);
        if (message.Length > 0)
        {
            if (message != "/")
            {
                this.gameManager.GameMessage(EnumGameMessages.Chat, message.Replace('\n', ' '), this.gameManager.World.GetLocalPlayer());
            }
        }
        // The input line window closes whether or not anything was sent.
        this.gameManager.windowManager.Close(GUIWindowChatInputLine.ID);
        return;
    }

    public void ShowAll()
    {
        this.chatInput.gameObject.SetActive(true);
        // Clears any text left over from the previous input.
        this.chatInput.defaultText = string.Empty;
        this.chatInput.value = string.Empty;
        this.chatInput.label.text = string.Empty;
        this.chatOutputLabel.color = Color.white;
        this.chatChannel.gameObject.SetActive(true);
        this.chatOutputBG.gameObject.SetActive(true);
        this.barRoot.gameObject.SetActive(true);
        this.barThumb.gameObject.SetActive(true);
        this.bChatVisible = true;
        return;
    }
}
