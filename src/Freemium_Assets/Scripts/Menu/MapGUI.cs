/*
 * Map-selection popup. Init creates one MapItemGUI in the scroll list for each map in Map.Maps
 * that has a matching prefab, then adds a cash info widget and a full-screen backdrop. It places
 * the controls relative to the screen centre, registers the OK-button list and points the
 * select_map tutorial at the desert item. The order in Init matters: PositionThis and
 * InitOkButtons read userCashInfoGUI, and InitOkButtons and the tutorial use the items InitMaps
 * created. Refresh and RefreshUserCashInfoGUI let other code update the labels, and Back closes
 * the popup and reopens the garage.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapGUI : GUIPopup {
    public SpriteText lbl_title;
    public UIButton btn_back;
    public UIScrollList scr_list;
    public List<MapItemGUI> p_mapItemGUIs;
    public UserCashInfoGUI userCashInfoGUIPrefab;
    public PackedSprite ps_koszPrefab;

    /// <summary>
    /// Live item instances in Map.Maps order; InitOkButtons appends their buttons after the back
    /// and IAP buttons.
    /// </summary>
    private List<MapItemGUI> mapItemGUIs = new List<MapItemGUI>();
    private UserCashInfoGUI userCashInfoGUI;

    public void Init() {
        InitLabels();
		InitButtons();
        InitMaps();
        InitUserCashInfoGUI();
        InitKosz();
        PositionThis();
        BlackGUIBehind();

        InitOkButtons();
        InitBackButton(OnBack);

        TutorialSystem.Show(Tutorial.eID.select_map,
                            this,
                            new List<GameObject>{GetMapItemGUI(Map.eMapId.desert).GetTutorialGameObject()},
                            true);
    }

    private void InitLabels() {
        lbl_title.SetText(Smile.FONT_COLOR_MENU_TITLE + Localization.Localize("MAPGUI_title").ToUpper());
        btn_back.spriteText.SetText(Localization.Localize("BUTTON_garage"));
    }

    private void InitButtons() {
        btn_back.SetInputDelegate(OnBtn_Back_Input);
	}

    private void InitOkButtons() {
        btn_back.OnPressInput = OnBack;

        // Index 0 is back and index 1 is the IAP button (null when there is no cash widget), so
        // the items start at index 2; with no previous selection, index 2, the first map, is
        // selected.
        List<UIButton> okBtns = new List<UIButton>{ btn_back, userCashInfoGUI!=null ? userCashInfoGUI.btn_iap : null};
        foreach(MapItemGUI g in mapItemGUIs)
            okBtns.Add(g.btn_bgr);
        InitOkButtons(okBtns, _selectedOkButton>=0 ? _selectedOkButton : 2);
    }

    private void InitMaps() {
        scr_list.ClearList(true);
        mapItemGUIs.Clear();

       // Null maps and maps without a prefab of the same MapId are skipped, so the list can hold
       // fewer items than Map.Maps.
       foreach (Map m in Map.Maps) {
            if (m != null) {
                MapItemGUI prefab = GetMapItemGUIPrefab(m.MapId);
                if (prefab != null) {
                    MapItemGUI mapItemGUI = Instantiate(prefab) as MapItemGUI;
                    mapItemGUI.Init();                    
                    scr_list.AddItem(mapItemGUI.GetComponent<UIListItemContainer>());
                    mapItemGUIs.Add(mapItemGUI);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first prefab whose MapId matches, or null when none does.
    /// </summary>
    private MapItemGUI GetMapItemGUIPrefab(Map.eMapId mapId) {
        foreach(MapItemGUI m in p_mapItemGUIs) {
            if (m != null  && m.MapId == mapId)
                return m;
        }
        return null;
    }


    private MapItemGUI GetMapItemGUI(Map.eMapId mapId) {
        foreach (MapItemGUI m in  mapItemGUIs) {
            if (m != null  && m.MapId == mapId)
                return m;
        }
        return null;
    }

    public void Refresh() {
        foreach (MapItemGUI g in mapItemGUIs) {
            if (g != null) {
                g.Refresh();
            }
        }
    }

    private void InitUserCashInfoGUI() {
        userCashInfoGUI = Instantiate(userCashInfoGUIPrefab) as UserCashInfoGUI;
        userCashInfoGUI.transform.parent = transform;
        // PositionThis overwrites this position later in Init.
        userCashInfoGUI.transform.localPosition = new Vector3(450, 320, -1);

        userCashInfoGUI.Init();
    }

    public void RefreshUserCashInfoGUI() {
        if(userCashInfoGUI!=null)
            userCashInfoGUI.Refresh();
    }

    public UserCashInfoGUI GetUserCashInfoGUI() {
        return userCashInfoGUI;
    }

    private void InitKosz() {
        PackedSprite spr = Instantiate(ps_koszPrefab) as PackedSprite;
        spr.transform.parent = transform;
        spr.transform.localPosition = new Vector3(0, 0, -2);
        // Sized 2 units larger than the screen in each dimension so it covers the whole view.
        spr.SetSize(GfxSettings.Instance().GetScreenWidth()+2,GfxSettings.Instance().GetScreenHeight()+2);
    }

    private void PositionThis() {
        float hWidth = GfxSettings.Instance().GetScreenWidth()/2f;
        float hHeight = GfxSettings.Instance().GetScreenHeight()/2f;

        btn_back.transform.localPosition = new Vector3(-hWidth+195, -hHeight+70, -1);
        lbl_title.transform.localPosition = new Vector3(-hWidth+50, hHeight-50, -5);
        userCashInfoGUI.transform.localPosition = new Vector3(hWidth-180, hHeight-50, -1);
    }

	private void OnBtn_Back_Input(ref POINTER_INFO ptr) {
		switch (ptr.evt) {
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if(!((UIButton)ptr.targetObj).IsReleaseEnabled) return;
				OnBack();
				break;
		}
	}

	private void OnBack() {
		SoundManager.Instance.PlayMenuButtonSound();
		CGame.popupLayer.CloseMapGUI();
		CGame.menuLayer.ShowGarageGUI(false);
	}
}
