/*
 * Keeps the hero's on-screen bars and labels in step with a hero Unit. It waits from Awake for
 * UnitManager to report registered units, adopts one whose side is Hero, subscribes to its hit
 * point, mana and level events, and shows the spell switcher only for the SkeletonObscure type.
 * UpdateBarLimits has to set the colour thresholds before OnChangeHitPoints gives meaningful
 * colours, so it runs when a hero is adopted and again on each level event.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIViewerHero : MonoBehaviour
{
    [Header("Reference UI")]
    [SerializeField] private Slider pointerHitpoints;
    [SerializeField] private Slider pointerMana;
    [SerializeField] private Image pointerImageHitpointBar;
    [SerializeField] private GameObject pointerSpellSwitcher;

    [Header("Reference Label")]
    [SerializeField] private Text pointerLabelHitpoints;
    [SerializeField] private Text pointerLabelMana;
    [SerializeField] private Text pointerLabelLevel;

    [Header("Settings")] 
    [SerializeField] private Color pointerColorGreen = Color.green;

    private Unit currentHero;

    /// <summary>
    /// Health thresholds for the bar colour, set in UpdateBarLimits from the base maximum; until a
    /// hero is adopted they stay 0.
    /// </summary>
    private float currentMinColor;
    private float currentMiddleColor;
    private float currentMaxColor;

    void Awake()
    {
        // Subscribing in Awake means the handler is in place before units register, since Unit
        // registers in its Start.
        UnitManager.current.OnUnitRegister += OnUnitRegister;
    }

    private void OnUnitRegister(Unit unit)
    {
        // Units from other sides are ignored; a hero that registers later replaces currentHero.
        if (unit != null && unit.belong == UnitBelong.Hero)
        {
            currentHero = unit;
            currentHero.OnChangeHitPoints += OnChangeHitPoints;
            currentHero.OnChangeMana += OnChangeMana;
            currentHero.OnChangeLevel += OnLevelUp;

            UpdateBarLimits();

            if (unit.type == TypeStats.SkeletonObscure)
            {
                pointerSpellSwitcher.gameObject.SetActive(true);
            }
            else
            {
                pointerSpellSwitcher.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Resets bar maxima from the base stat data, refills the health bar and sets the mana bar to
    /// the real mana, then reapplies the real current health so the colour matches.
    /// </summary>
    private void UpdateBarLimits()
    {
        if (pointerHitpoints != null)
        {
            pointerHitpoints.maxValue = currentHero.stats.currentStatsData.HitPoints;
            // The slider is filled to the maximum here and corrected by the OnChangeHitPoints call
            // at the end, which also picks the colour.
            pointerHitpoints.value = pointerHitpoints.maxValue;
            pointerLabelHitpoints.text = Mathf.RoundToInt(pointerHitpoints.maxValue).ToString();

            // Colour thresholds: for 860 max health, red up to about 286.7, yellow up to 430,
            // green above.
            currentMinColor = pointerHitpoints.maxValue/3.0f;
            currentMiddleColor = pointerHitpoints.maxValue / 2.0f;
            currentMaxColor = pointerHitpoints.maxValue;
        }
        
        if (pointerMana != null)
        {
            pointerMana.maxValue = currentHero.stats.currentStatsData.Mana;
            pointerMana.value = currentHero.stats.mana;
            pointerLabelMana.text = Mathf.RoundToInt(currentHero.stats.mana).ToString();
        }

        if (pointerLabelLevel != null)
        {
            pointerLabelLevel.text = currentHero.stats.level.ToString();
        }

        OnChangeHitPoints(currentHero.stats.hitPoints);
    }

    private void OnLevelUp(int level)
    {
        UpdateBarLimits();
    }

    private void OnChangeHitPoints(float hitpoints)
    {
        // Negative health after a lethal hit is shown as 0.
        if(hitpoints < 0) hitpoints = 0;

        pointerHitpoints.value = hitpoints;
        pointerLabelHitpoints.text = Mathf.RoundToInt(hitpoints).ToString();

        // Worked example with 860 maximum: 500 is green, 300 is yellow, 200 is red.
        if (hitpoints > currentMiddleColor)
        {
            pointerImageHitpointBar.color = pointerColorGreen;
        }
        else if (hitpoints > currentMinColor)
        {
            pointerImageHitpointBar.color = Color.yellow;
        }
        else if (hitpoints <= currentMinColor)
        {
            pointerImageHitpointBar.color = Color.red;
        }
    }

    private void OnChangeMana(float mana)
    {
        if(mana < 0) mana = 0;

        // Slider value is clamped to the slider's range and the label reads it back, so the label
        // never shows more than the bar's maximum.
        this.pointerMana.value = mana;
        this.pointerLabelMana.text = Mathf.RoundToInt(this.pointerMana.value).ToString();
    }
}
