/*
 * Inventory panel that shows an item's description under the pointer and uses health items when
 * they are clicked. Every frame it raycasts the UI layer through Utilits.Raycast. When the top hit
 * is tagged Item, it places the hint panel near the mouse. On a left press over a HitPoints item,
 * it sets the player's unit hit points to its stats HitPoints value and destroys the item object.
 * AddItem places a prefab instance in the first empty slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class UIHeroInventory : Accessible<UIHeroInventory>
{
    private           const
    int                                            MAX_CAPACITY = 6;
    [Header("Reference")]
    [SerializeField]  private GameObject           prefabItem;
    [SerializeField]  private Text                 pointerHint;
    [SerializeField]  private List<RectTransform>  pointerItemContainer;           
    //======================================================================
    private void Update()
    {
        if(Input.GetKeyUp(KeyCode.Alpha1))
        {
            print("1 key");
        }
        List<RaycastResult> results = Utilits.Raycast(EventSystem.current, LayerMask.NameToLayer("UI"));
        // When the top hit is not an Item, the hint keeps its earlier state; it is hidden only
        // when nothing is hit.
        if(results.Count > 0)
        {
            if(results[0].gameObject.CompareTag("Item"))
            {
                pointerHint.transform.parent.gameObject.SetActive(true);
                // Places the hint's parent 200 units left of and 50 units above the mouse
                // position.
                pointerHint.transform.parent.position = new Vector2(Input.mousePosition.x - 200, Input.mousePosition.y + 50);
                pointerHint.text = results[0].gameObject.GetComponent<Item>().itemDiscription;
            }

        }
        else
        {
            pointerHint.transform.parent.gameObject.SetActive(false);
        }
        if(Input.GetMouseButtonDown(0))
        {
            List<RaycastResult> finalRes = Utilits.Raycast(EventSystem.current, LayerMask.NameToLayer("UI"));
            if(finalRes.Count > 0)
            {
                if(finalRes[0].gameObject.CompareTag("Item"))
                {
                    // Only HitPoints items react to a click; other item types are left alone.
                    if(finalRes[0].gameObject.GetComponent<Item>().itemType == ItemType.HitPoints)
                    {
                        // GetOwnUnits gives a single Unit here, and that unit's hit points are
                        // set.
                        Unit                           unit = Accessible<UnitManager>.current.GetOwnUnits();
                        unit.SetHitpoints(unit.stats.currentStatsData.HitPoints);
                        Destroy(finalRes[0].gameObject);
                    }
                }

            }

        }
    }
    //======================================================================
    public void AddItem()
    {
        
      // Adds only when there are no more containers than MAX_CAPACITY, and then puts one item
      // into the first empty container.
      if(pointerItemContainer.Count <= MAX_CAPACITY)
      {
        for(int i = 0; i < pointerItemContainer.Count; i++)
        {
           
            // A slot counts as empty when its RectTransform has no children.
            if(pointerItemContainer[i].childCount <= 0)
            {
                        // The new item becomes a child of the slot, and the break limits each call
                        // to one item. If every slot is full, nothing is added.
                        Instantiate(prefabItem, pointerItemContainer[i].transform);
                        break;
            }  
        }
      }
      else
      {
          print("Inventory is not empty!");
      }


    }
    //======================================================================
    public void RemoveItem()
    {

    }
    //======================================================================
    public bool FindItem(string name)
    {
      return false;
    }
    //======================================================================

}
