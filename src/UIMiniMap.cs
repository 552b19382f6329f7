/*
 * On the frame the left button goes down over a UI element on the Minimap layer, converts the
 * mouse's screen position to a world point through cam.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIMiniMap : MonoBehaviour
{
    public RectTransform       pointerMinimap;
    public Terrain             pointerTerrain;
    public Camera              cam;
    //==============================================================
    private void Start()
    {

    }
    //==============================================================
    private void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            List<RaycastResult> results = Utilits.Raycast(EventSystem.current, LayerMask.NameToLayer("Minimap"));
            if(results.Count > 0)
            {
                Vector2 pos   = Input.mousePosition;
                Vector3 final = cam.ScreenToWorldPoint(pos);

            }
        }
    }

}
