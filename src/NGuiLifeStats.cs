/*
 * Drives the HUD life bars for the local player every frame. Update finds the player lazily,
 * rotates the minimap and sprite transforms by the player's yaw, and eases the displayed stamina,
 * health, food and water fractions toward their real values. The eased wellness fraction sets the
 * shared height and offset of the health and stamina bars. Any change in wellness plays a sound
 * and starts a glow pulse on their backings. Awake looks up the eight sprites once, so those
 * transforms must be assigned.
 */
using System;
using Audio;
using UnityEngine;


public class NGuiLifeStats : MonoBehaviour
{
    public Transform TransformStamina;
    public Transform TransformStaminaBacking;
    public Transform TransformStaminaBackingGlow;
    public Transform TransformHealth;
    public Transform TransformHealthBacking;
    public Transform TransformHealthBackingGlow;
    public Transform TransformFood;
    public Transform TransformWater;
    public Transform TransformCompass;
    public Transform TransformMinimap;
    public Transform TransformSprites;
    /// <summary>
    /// Displayed fractions, eased each frame toward the real values; they start at 0, so the bars
    /// grow in.
    /// </summary>
    private float lastFood;
    private float lastWater;
    private float lastHealth;
    private float lastStamina;
    private float lastWellness;
    /// <summary>
    /// Glow timer: set to 1 on a wellness change and then decayed toward 0.
    /// </summary>
    private float wellnessTime;
    private float wellnessLast;
    /// <summary>
    /// Set once the first wellness value has been read, so that first reading plays no sound.
    /// </summary>
    private bool wellnessChanged;
    private UISprite spriteStamina;
    private UISprite spriteStaminaBacking;
    private UISprite spriteStaminaBackingGlow;
    private UISprite spriteHealth;
    private UISprite spriteHealthBacking;
    private UISprite spriteHealthBackingGlow;
    private UISprite spriteFood;
    private UISprite spriteWater;
    private EntityPlayer player;


    protected void Awake()
    {
        spriteStamina = TransformStamina.GetComponent<UISprite>();
        spriteStaminaBacking = TransformStaminaBacking.GetComponent<UISprite>();
        spriteStaminaBackingGlow = TransformStaminaBackingGlow.GetComponent<UISprite>();
        spriteHealth = TransformHealth.GetComponent<UISprite>();
        spriteHealthBacking = TransformHealthBacking.GetComponent<UISprite>();
        spriteHealthBackingGlow = TransformHealthBackingGlow.GetComponent<UISprite>();
        spriteFood = TransformFood.GetComponent<UISprite>();
        spriteWater = TransformWater.GetComponent<UISprite>();
    }

    protected void OnDisable()
    {
        // Forces a fresh lookup of the local player when the component is enabled again.
        player = null;
    }

    protected void Update()
    {
        if (player == null)
        {
            if (GameManager.Instance.World != null)
            {
                player = GameManager.Instance.World.GetLocalPlayer();
            }
        }
        if (player == null)
        {
            return;
        }
        if (!wellnessChanged)
        {
            // The first differing value is stored before the sound check below, so it serves as
            // the baseline.
            if (wellnessLast != player.Stats.Wellness.Value)
            {
                wellnessChanged = true;
                wellnessLast = player.Stats.Wellness.Value;
            }
        }
        if (TransformMinimap != null)
        {
            TransformMinimap.localEulerAngles = new Vector3(0f, 0f, player.rotation.y);
        }
        if (TransformSprites != null)
        {
            TransformSprites.localEulerAngles = new Vector3(0f, 0f, player.rotation.y);
        }
        // Mathf.Lerp clamps t, so a frame longer than a third of a second snaps straight to the
        // target.
        float lerpSpeed = Time.deltaTime*3f;
        // The fill is drawn from last frame's value before the value is eased. The 1.01 factor
        // slightly overfills, and negative values clamp to 0.
        float staminaFill = Math.Max(lastStamina, 0f)*1.01f;
        spriteStamina.fillAmount = staminaFill;
        lastStamina = Mathf.Lerp(lastStamina, (float) player.Stamina/player.GetMaxStamina(), lerpSpeed);
        float healthFill = Math.Max(lastHealth, 0f)*1.01f;
        spriteHealth.fillAmount = healthFill;
        lastHealth = Mathf.Lerp(lastHealth, (float) player.Health/player.GetMaxHealth(), lerpSpeed);
        float foodFill = Math.Max(lastFood, 0f)*1.01f;
        spriteFood.fillAmount = foodFill;
        lastFood = Mathf.Lerp(lastFood, player.foodStat.GetLifeLevelFraction(), lerpSpeed);
        float waterFill = Math.Max(lastWater, 0f)*1.01f;
        spriteWater.fillAmount = waterFill;
        lastWater = Mathf.Lerp(lastWater, player.drinkStat.GetLifeLevelFraction(), lerpSpeed);
        float wellnessFraction = Math.Max(lastWellness, 0f)*1.01f;
        // At a wellness fraction of 0.5: bar height 134, glow height 173, bar y 7.5 and glow y 10.
        int barHeight = Convert.ToInt32(Mathf.Lerp(12f, 256f, wellnessFraction));
        int glowHeight = Convert.ToInt32(Mathf.Lerp(16f, 330f, wellnessFraction));
        float barY = Mathf.Lerp(-49f, 64f, wellnessFraction);
        float glowY = Mathf.Lerp(-49f, 69f, wellnessFraction);
        spriteHealth.height = barHeight;
        spriteHealthBacking.height = barHeight;
        spriteHealthBackingGlow.height = glowHeight;
        spriteStamina.height = barHeight;
        spriteStaminaBacking.height = barHeight;
        spriteStaminaBackingGlow.height = glowHeight;
        spriteHealth.transform.localPosition = new Vector3(0f, barY, 0f);
        spriteHealthBacking.transform.localPosition = new Vector3(0f, barY, 0f);
        spriteHealthBackingGlow.transform.localPosition = new Vector3(0f, glowY, 0f);
        spriteStamina.transform.localPosition = new Vector3(0f, barY, 0f);
        spriteStaminaBacking.transform.localPosition = new Vector3(0f, barY, 0f);
        spriteStaminaBackingGlow.transform.localPosition = new Vector3(0f, glowY, 0f);
        // After the baseline, each change restarts the pulse and plays an up or down sound by its
        // direction.
        if (wellnessLast != player.Stats.Wellness.Value)
        {
            wellnessTime = 1f;
            if (player.Stats.Wellness.Value > wellnessLast)
            {
                Manager.PlayInsidePlayerHead("wellness_up");
            }
            else
            {
                Manager.PlayInsidePlayerHead("wellness_down");
            }
            wellnessLast = player.Stats.Wellness.Value;
        }
        else
        {
            wellnessTime = Mathf.Lerp(wellnessTime, 0f, lerpSpeed*0.35f);
        }
        // 1 - cos(t * pi)^4 is 0 at t = 1, peaks at 1 when t = 0.5, and returns to 0 at t = 0, so
        // the glow rises and then fades as the timer decays.
        float glowPulse = -Mathf.Pow(Mathf.Cos(wellnessTime*Mathf.PI), 4f) + 1f;
        // The health glow peaks at 0.6 alpha and the stamina glow at full alpha.
        spriteHealthBackingGlow.alpha = glowPulse*0.6f;
        spriteStaminaBackingGlow.alpha = glowPulse;
        lastWellness = Mathf.Lerp(lastWellness, (float) player.Stats.Wellness.Value/player.Stats.Wellness.Max, lerpSpeed);
    }
}
