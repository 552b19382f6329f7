/*
 * Spell for a skeleton hero that costs mana and is cast from an animated button or the Q key.
 * Casting spends priceSpell mana and spawns an effect just above the hero. OnUnitRegister stores
 * the registered hero. For the skeleton type only, it also listens to the hero's mana changes so
 * the button dims while mana is below the price.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UISpell : MonoBehaviour
{
    [Header("Reference Spell")]
    [SerializeField] private UIAnimationButton pointerButtonSpell;
    [SerializeField] private GameObject        effectSpell;
    [SerializeField] private int               priceSpell = 50;
    private Unit                               currentHero;
    //=======================================================================
    private void Awake()
    {
        if(pointerButtonSpell != null)
        {
            pointerButtonSpell.onClick.AddListener(OnClickActivateSpell);

        }   
        Accessible<UnitManager>.current.OnUnitRegister += OnUnitRegister;
    }
    //=======================================================================
    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Q))
        {
            OnClickActivateSpell();
        }
    }
    //=======================================================================
    private void OnUnitRegister(Unit unit)
    {
        if(unit != null)
        {
            if(unit.belong == UnitBelong.Hero)
            {
                currentHero = unit;
                // Only a skeleton hero gets the mana subscription, so the button dims only for
                // that type.
                if(currentHero.type == TypeStats.SkeletonObscure)
                {
                    currentHero.OnChangeMana += OnChangeMana;
                }
            
            }
        }
    }
    //=======================================================================
    private void OnClickActivateSpell()
    {
       if(currentHero != null && currentHero.type == TypeStats.SkeletonObscure)
       {
           // For example, with 70 mana and the default price of 50, the cast leaves 20; with 40
           // mana nothing happens.
           if(currentHero.stats.mana >= priceSpell)
           {
                currentHero.SetMana(currentHero.stats.mana - priceSpell);
                // The effect appears 0.25 units above the hero's position with no rotation.
                Instantiate(effectSpell, new Vector3(currentHero.transform.position.x, currentHero.transform.position.y + 0.25f, currentHero.transform.position.z), Quaternion.identity);
           }
       }
    }
    //=======================================================================
    private void OnChangeMana(float mana)
    {
       if(mana < priceSpell)
       {
           // Fades the button image to half alpha over 0.25 seconds, ignoring the time scale.
           pointerButtonSpell.transform.GetComponent<Image>().CrossFadeAlpha(0.5f, 0.25f, true);
       }
       else
       {
           pointerButtonSpell.transform.GetComponent<Image>().CrossFadeAlpha(1f, 0.25f, true);
       }
    }
}
